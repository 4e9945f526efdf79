/*
 * Defines jockey records on a shared base whose GetRatio and GetMaxRatio return 0 until
 * overridden. GuestJockeyData parses a '|' separated line and scales its stats against a fixed 5.
 * HostJockeyData parses keyed JSON and scales current and cap values against
 * Game.Config.Max_Jockey_Status. HorseCardData and JockeySilkData parse positional JSON arrays,
 * and HorseCardData also derives ranks directly from its stats.
 */
using UnityEngine;
using SimpleJSON;

namespace Data
{
    [System.Serializable]
    public class JockeyBaseData
    {
        public int ID;
        public string name;

        public JockeyBaseData() { }

        /// <summary>
        /// type, the five skill stats, and run, distance and track are filled by each subclass's
        /// own parser.
        /// </summary>
        public int type;

        public int response;
        public int rope;
        public int positioning;
        public int whip;
        public int concentration;

        public int run;
        public int distance;
        public int track;

        /// <summary>
        /// Returns a stat as a fraction of its maximum; the base gives 0 for every status.
        /// </summary>
        public virtual float GetRatio(JockeyStatus jStatus)
        {
            return 0;
        }

        public virtual float GetMaxRatio(JockeyStatus jStatus)
        {
            return 0;
        }
    }

    [System.Serializable]
    public class GuestJockeyData : JockeyBaseData
    {
        public int rank;
        public int stamina;
        public int cost;
        public string skill;
        public string spriteName;

        public int level;

        public GuestJockeyData() { }

        public GuestJockeyData(string str, int in_count = 0)
        {
            int value = 0;
            string[] parseStr = str.Split(new char[] { '|' });

            // Sixteen fields in order: ID, rank, type, name, response, rope, positioning, whip,
            // concentration, stamina, run, distance, track, cost, skill, spriteName. Numeric
            // fields other than ID fall back to -1, and a string with fewer fields throws.
            ID = int.Parse(parseStr[0]);
            rank = int.TryParse(parseStr[1], out value) ? value: -1;
            type = int.TryParse(parseStr[2], out value) ? value : -1;
            name = parseStr[3];
            response = int.TryParse(parseStr[4], out value) ? value : -1;
            rope = int.TryParse(parseStr[5], out value) ? value : -1;
            positioning = int.TryParse(parseStr[6], out value) ? value : -1;
            whip = int.TryParse(parseStr[7], out value) ? value : -1;
            concentration = int.TryParse(parseStr[8], out value) ? value : -1;
            stamina = int.TryParse(parseStr[9], out value) ? value : -1;
            run = int.TryParse(parseStr[10], out value) ? value : -1;
            distance = int.TryParse(parseStr[11], out value) ? value : -1;
            track = int.TryParse(parseStr[12], out value) ? value : -1;
            cost = int.TryParse(parseStr[13], out value) ? value : -1;
            skill = parseStr[14];
            spriteName = parseStr[15];
        }

        /// <summary>
        /// Divides the stat by 5, so rope 3 gives 0.6. Statuses without a case give 0, and a -1
        /// from a failed parse gives -0.2.
        /// </summary>
        public override float GetRatio(JockeyStatus jStatus)
        {
            float returnValue = 0;
            float max = 5;
            switch (jStatus)
            {
                case JockeyStatus.rope:
                    returnValue = (float)rope / max;
                    break;
                case JockeyStatus.positioning:
                    returnValue = (float)positioning / max;
                    break;
                case JockeyStatus.concentration:
                    returnValue = (float)concentration / max;
                    break;
                case JockeyStatus.whip:
                    returnValue = (float)whip / max;
                    break;
                case JockeyStatus.response:
                    returnValue = (float)response / max;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Always 1, so a guest's maximum fraction is the full range for every status.
        /// </summary>
        public override float GetMaxRatio(JockeyStatus jStatus)
        {
            return 1f;
        }

        /// <summary>
        /// Shallow copy; every field is a value or a string, so the copy can be changed
        /// independently.
        /// </summary>
        public GuestJockeyData Clone()
        {
            return (GuestJockeyData)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Horse card read from a positional JSON array, with lineage IDs and names, race span and
    /// inherit value; count is not set by the constructor.
    /// </summary>
    public class HorseCardData : HorseBaseData
    {
        public int worldID;
        public int rank;
        public int sireID;
        public string sire;
        public int damID;
        public string dam;
        public int raceSpan;
        public int inherit;
        public int count;

        public HorseCardData() { }

        public HorseCardData(string jsonStr)
        {
			JSONNode rootNode = JSON.Parse (jsonStr);

            // Positions 0 to 20 in order: ID, worldID, name, rank, sex, sireID, sire, damID, dam,
            // color, track, skillFactA, skillFactB, raceSpan, speed, stamina, start, turn, boost,
            // gut, inherit. Note that boost comes before gut.
            ID = rootNode[0].AsInt;
            worldID = rootNode[1].AsInt;
            name = (string)rootNode[2];
			rank = rootNode[3].AsInt;
			hSex = rootNode[4].AsInt;
            sireID = rootNode[5].AsInt;
            sire = (string)rootNode[6];
            damID = rootNode[7].AsInt;
            dam = (string)rootNode[8];
            color = rootNode[9].AsInt;
			track = rootNode[10].AsInt;
			skillFactA = rootNode[11].AsInt;
			skillFactB = rootNode[12].AsInt;
            raceSpan = rootNode[13].AsInt;
			// Stats are read with AsInt, so card stats are whole numbers even though the base
			// fields are float.
			speed = rootNode[14].AsInt;
			stamina = rootNode[15].AsInt;
			start  = rootNode[16].AsInt;
			turn = rootNode[17].AsInt;
			boost = rootNode[18].AsInt;
			gut = rootNode[19].AsInt;
            inherit = rootNode[20].AsInt;
        }

        /// <summary>
        /// Floors the stat and casts it to Rank whatever the card's type, so a stat of 3 gives the
        /// Rank member numbered 3; the overall status returns the rank field instead.
        /// </summary>
        public override Rank GetRank(HorseStatus status)
        {
            float value = 0;

            switch (status)
            {
                case HorseStatus.speed:
                    value = speed;
                    break;
                case HorseStatus.stamina:
                    value = stamina;
                    break;
                case HorseStatus.boost:
                    value = boost;
                    break;
                case HorseStatus.gut:
                    value = gut;
                    break;
                case HorseStatus.turn:
                    value = turn;
                    break;
                case HorseStatus.start:
                    value = start;
                    break;
            }

            if (status != HorseStatus.overall)
            {
                int rankValue = Mathf.FloorToInt(value);
                return (Rank)rankValue;
            }
            else
            {
                return (Rank)rank;
            }
        }

        /// <summary>
        /// Shallow copy; all fields are values or strings, so changing the copy leaves the source
        /// unchanged.
        /// </summary>
        public HorseCardData Clone()
        {
            return (HorseCardData)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Player-owned jockey with current and maximum values for each skill stat, plus stamina,
    /// experience, skills and a race record, all parsed from keyed JSON.
    /// </summary>
    public class HostJockeyData : JockeyBaseData
    {
        public bool isRenamed;
        public int iconID;
        public int exp;

        public int maxResponse;
        public int maxRope;
        public int maxPositioning;
        public int maxWhip;
        public int maxConcentration;

        public int stamina;
        public int maxStamina;

        public int[] skillList;

        public RecordData raceRecord;
        public int totalRaceTime;

        public HostJockeyData() { }

        public HostJockeyData(string jsonStr)
        {
            JSONNode rootNode = JSON.Parse(jsonStr);

            ID = rootNode["jockeyID"].AsInt;
            name = (string)rootNode["jName"];
            // A jRename of 0 sets isRenamed to false; any other value sets it to true.
            isRenamed = rootNode["jRename"].AsInt == 0 ? false : true;
            type = rootNode["jType"].AsInt;
            iconID = rootNode["jIcon"].AsInt;
            exp = rootNode["jExp"].AsInt;
            response = rootNode["jResponse"].AsInt;
            maxResponse = rootNode["jMaxR"].AsInt;
            rope = rootNode["jRopeControl"].AsInt;
            maxRope = rootNode["jMaxRC"].AsInt;
            positioning = rootNode["jPositioning"].AsInt;
            maxPositioning = rootNode["jMaxP"].AsInt;
            whip = rootNode["jWhipping"].AsInt;
            maxWhip = rootNode["jMaxW"].AsInt;
            concentration = rootNode["jConcentration"].AsInt;
            maxConcentration = rootNode["jMaxC"].AsInt;
            stamina = rootNode["jCurrentStamina"].AsInt;
            maxStamina = rootNode["jMaxStamina"].AsInt;
            // run is read from the jTacties key.
            run = rootNode["jTacties"].AsInt;
            distance = rootNode["jDistance"].AsInt;
            track = rootNode["jTrack"].AsInt;
            skillList = rootNode["jSkill"].ToIntArray();

            // Unlike HorseData, raceRecord is always constructed here, from whatever text
            // jRaceRecord serializes to.
            raceRecord = new RecordData(rootNode["jRaceRecord"].ToString());
            totalRaceTime = rootNode["jTotalRaceTime"].AsInt;
        }

        /// <summary>
        /// Recomputed from exp on each read through GameLogic.GetJockeyLV; the ratio it also
        /// returns is discarded.
        /// </summary>
        public int lv { get { float ratio = 0; return GameLogic.GetJockeyLV(exp, out ratio); } }

        /// <summary>
        /// The current stat is cast to float before dividing by Game.Config.Max_Jockey_Status, so
        /// the fraction is kept: rope 30 against a maximum of 100 gives 0.3. Other statuses give 0.
        /// </summary>
        public override float GetRatio(JockeyStatus jStatus)
        {
            float returnValue = 0;
            switch (jStatus)
            {
                case JockeyStatus.rope:
                    returnValue = (float)rope / Game.Config.Max_Jockey_Status;
                    break;
                case JockeyStatus.positioning:
                    returnValue = (float)positioning / Game.Config.Max_Jockey_Status;
                    break;
                case JockeyStatus.concentration:
                    returnValue = (float)concentration / Game.Config.Max_Jockey_Status;
                    break;
                case JockeyStatus.whip:
                    returnValue = (float)whip / Game.Config.Max_Jockey_Status;
                    break;
                case JockeyStatus.response:
                    returnValue = (float)response / Game.Config.Max_Jockey_Status;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Applies the same divisor as GetRatio to the cap fields, so current and maximum fractions
        /// line up: rope 30 with maxRope 50 gives 0.3 and 0.5.
        /// </summary>
        public override float GetMaxRatio(JockeyStatus jStatus)
        {
            float returnValue = 0;
            switch (jStatus)
            {
                case JockeyStatus.rope:
                    returnValue = (float)maxRope / Game.Config.Max_Jockey_Status;
                    break;
                case JockeyStatus.positioning:
                    returnValue = (float)maxPositioning / Game.Config.Max_Jockey_Status;
                    break;
                case JockeyStatus.concentration:
                    returnValue = (float)maxConcentration / Game.Config.Max_Jockey_Status;
                    break;
                case JockeyStatus.whip:
                    returnValue = (float)maxWhip / Game.Config.Max_Jockey_Status;
                    break;
                case JockeyStatus.response:
                    returnValue = (float)maxResponse / Game.Config.Max_Jockey_Status;
                    break;
            }

            return returnValue;
        }
    }

    /// <summary>
    /// Silk offer read by position from a JSON array: ID, name, rank, currency, cost.
    /// </summary>
    public class JockeySilkData
    {
        public int ID;
        public string name;
        public int rank;
        public int currency;
        public int cost;

        public JockeySilkData() { }

        public JockeySilkData(string jsonStr)
        {
            JSONNode rootNode = JSON.Parse(jsonStr);
            ID = rootNode[0].AsInt;
            name = (string)rootNode[1];
            rank = rootNode[2].AsInt;
            currency = rootNode[3].AsInt;
            cost = rootNode[4].AsInt;
        }

        /// <summary>
        /// True only when currency is positive; 0 or a negative value means the silk cannot be
        /// bought.
        /// </summary>
        public bool canBuy()
        {
            return (currency > 0);
        }

        public CurrencyType currencyType { get { return (CurrencyType)currency; } }
    }
}
