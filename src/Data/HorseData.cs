/*
 * Holds a player's horse as sent by the server, extending HorseBaseData with ownership, pedigree,
 * growth, fatigue, breeding, accessory and race-record fields. The JSON constructor fills
 * everything from named keys. Along the way it unpacks a '|' separated mark string, object-valued
 * growth-chart and accessory maps, and a four-generation pedigree. The derived values and GetRank
 * treat child and race horses differently, and Clone returns a shallow copy.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

namespace Data
{
    public class HorseData : HorseBaseData
    {
        /// <summary>
        /// One point of the growth chart, built from a key/value pair of the hGrowthChart object,
        /// with both parts parsed as integers.
        /// </summary>
        public class GrowthChartData
        {
            public int point;
            public int value;

            public GrowthChartData() { }
            public GrowthChartData(int p, int v)
            {
                point = p;
                value = v;
            }
        }

        public string owner;
        public int worldID;
        public int type;
        public bool isRenamed;
        public List<int> mark = new List<int>();
        /// <summary>
        /// Jagged array with one row per generation, sized 2, 4, 8 and 16 by the constructor.
        /// </summary>
        public string[][] pedigree;
        public int growth;

        public List<GrowthChartData> growthChartList = new List<GrowthChartData>();

        public int status;
        public int condition;
        /// <summary>
        /// tiredRatio divides this by Game.Config.Max_tired as a float; 30 against a maximum of 100
        /// gives 0.3.
        /// </summary>
        public int tiredness;

        //말 피로시스템 추가
        public int raceSpan;        //레이싱 스팬 (경주에 출전한 뒤 지속되는 시간)
        public int maxRaceSpan;     //최대 리이싱 스팬
        /// <summary>
        /// CanBreed is true while breedUsed is below breedLimit: 2 of 3 allows breeding, 3 of 3
        /// does not.
        /// </summary>
        public int breedUsed;       //교배횟수(현재까지 교배 횟수)
        public int breedLimit;      //교배제한(교배 최대횟수)

        public float breedProgress;  //교배 진행도
        public Dictionary<HorseAccessoryType, int> accessoryDict = new Dictionary<HorseAccessoryType, int>();

        public int[] skill;
        public int[] title;
        public RecordData raceRecord;

        public int[] G1;
        public int[] G2;
        public int[] G3;
        public int[] newRaceRecord;
        public int[] openRaceRecord;

        public int prizeMoney;
        public string comment;

        /// <summary>
        /// Stands in for the stat formula as overall when the horse is a Child, and GetRank returns
        /// it for the overall status.
        /// </summary>
        public int overallRank;

        public int startTime;
        public int endTime;

        public HorseData() { }

        public HorseData(string jsonStr)
        {
            // Collections are recreated before parsing, so the loops below always append to empty
            // ones.
            mark = new List<int>();
            growthChartList = new List<GrowthChartData>();
            accessoryDict = new Dictionary<HorseAccessoryType, int>();

            JSONNode rootNode = JSON.Parse(jsonStr);

            ID = rootNode["horseID"].AsInt;
            worldID = rootNode["hWorldID"].AsInt;
                
            owner = (string)rootNode["hOwner"];
            type = rootNode["hType"].AsInt;
            // An hRename of 0 sets isRenamed to true; any other value sets it to false.
            isRenamed = rootNode["hRename"].AsInt == 0 ? true : false;
            name = (string)rootNode["hName"];

            hSex = rootNode["hSex"].AsInt;

            //pedigree
            pedigree = new string[4][];
            pedigree[0] = new string[2];
            pedigree[1] = new string[4];
            pedigree[2] = new string[8];
            pedigree[3] = new string[16];

            JSONNode pedigreeNode = rootNode["hPedigree"];
            // Row i of hPedigree fills generation i, and entries of one character or fewer stay
            // null in pedigree.
            for (int i = 0; i < pedigreeNode.Count; i++) {
                string[] nodepedigreeNode = pedigreeNode[i].ToStringArray();
                for (int j = 0; j < nodepedigreeNode.Length; j++)
                    if (nodepedigreeNode[j].Length > 1)
                        pedigree[i][j] = nodepedigreeNode[j];
            }

            color = rootNode["hColor"].AsInt;

            //mark
            string markStr = (string)rootNode["hMark"];
            // A missing or empty hMark gives no marks; otherwise each '|' piece is parsed, so
            // "3|7" adds 3 and 7, and a non-numeric piece makes int.Parse throw.
            string[] marks = string.IsNullOrEmpty(markStr) ? new string[0] : markStr.Split(new char[] {'|'});
            for (int i = 0; i < marks.Length; i++)
            {
                mark.Add( int.Parse( marks[i] ) );
            }
                
            growth = rootNode["hGrowth"].AsInt;

            //growth chart
            JSONClass hGrowthChartNode = rootNode["hGrowthChart"].AsObject;
            // The null check skips the chart when AsObject gives null; otherwise keys become
            // points and values become values, so {"10":"55"} adds point 10 with value 55.
            if (hGrowthChartNode != null)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, JSONNode> p in hGrowthChartNode.GetDictionary())
                {
                    growthChartList.Add(new GrowthChartData(int.Parse(p.Key), int.Parse((string)p.Value)));
                }
            }
                

            track = rootNode["hTrack"].AsInt;
            distance = rootNode["hDistance"].AsInt;
            runType = rootNode["hRunType"].AsInt;

            speed = rootNode["hSpeed"].AsFloat;
            stamina = rootNode["hStamina"].AsFloat;
            start = rootNode["hStart"].AsFloat;
            // The server keys hBend, hDetermination and hSpurt feed turn, gut and boost.
            turn = rootNode["hBend"].AsFloat;
            gut = rootNode["hDetermination"].AsFloat;
            boost = rootNode["hSpurt"].AsFloat;


            //말 피로시스템 추가
            status = rootNode["hStatus"].AsInt;
            condition = rootNode["hCondition"].AsInt;
            tiredness = rootNode["hTiredness"].AsInt;

            //--------레이스 스팬-----------
            raceSpan = rootNode["hCurrentRaceSpan"].AsInt;
            maxRaceSpan = rootNode["hRaceSpan"].AsInt;
            
            //--------교배---------------
            breedUsed = rootNode["hBreeded"].AsInt;
            breedLimit = rootNode["hBreedLimit"].AsInt;
            breedProgress = rootNode["hBreedProgress"].AsFloat;
            

            skillFact = rootNode["hSkillFact"].AsInt;
            skillFactA = rootNode["hSkillFactA"].AsInt;
            skillFactB = rootNode["hSkillFactB"].AsInt;

            skill = rootNode["hSkill"].ToIntArray();
            title = rootNode["hTitle"].ToIntArray();

            JSONClass accessoryNode = rootNode["hAccessory"].AsObject;
            if (accessoryNode != null)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, JSONNode> p in accessoryNode.GetDictionary())
                {
                    // Keys are cast to HorseAccessoryType and values parsed as integers; int.Parse
                    // throws on a non-numeric key or value.
                    accessoryDict.Add((HorseAccessoryType)int.Parse(p.Key), int.Parse((string)p.Value));
                }
            }
                

            // raceRecord stays null when this node is absent, so readers must check it.
            if (rootNode["hRaceRecord"] != null)
                raceRecord = new RecordData(rootNode["hRaceRecord"].ToString());

            G1 = rootNode["hG1"].ToIntArray();
            G2 = rootNode["hG2"].ToIntArray();
            G3 = rootNode["hG3"].ToIntArray();
            newRaceRecord = rootNode["hNew"].ToIntArray();
            openRaceRecord = rootNode["hOpen"].ToIntArray();

            prizeMoney = rootNode["hPrizeMoney"].AsInt;
            comment = (string)rootNode["hComment"];

            overallRank = rootNode["hOverall"].AsInt;

            startTime = rootNode["startTime"].AsInt;
            endTime = rootNode["endTime"].AsInt;
        }

        /// <summary>
        /// Setting horseType rewrites type. It also switches overall: a Child horse's overall is
        /// overallRank, while other horses get (speed+stamina)/4 + (start+turn+gut+boost)/8, so 80,
        /// 60 and four 40s give 35 + 20 = 55. overallRatio divides that by
        /// Game.Config.Max_horseStatus, and because it is declared with new, this version applies
        /// only through a HorseData reference.
        /// </summary>
        public HorseType horseType { get { return (HorseType)type; } set { type = (int)value; } }

        /// <summary>
        /// 피로 비율
        /// </summary>
        public float tiredRatio { get { return (float)tiredness / Game.Config.Max_tired; } }

        /// <summary>
        /// 평균
        /// </summary>
        public override float overall { get { return horseType != HorseType.Child ? (speed + stamina) / 2f / 2f + (start + turn + gut + boost) / 4f / 2f : overallRank; } }

        /// <summary>
        /// 평균 비율(overall / 120f)
        /// </summary>
        public new float overallRatio { get { return overall / Game.Config.Max_horseStatus; } }

        /// <summary>
        /// Race horses rank a stat by thresholds: up to 59 C, 73 B, 87 A, 101 S, 115 SS, above that
        /// SSS, so 74.5 gives A. Other types floor the stat and cast it to Rank, and the overall
        /// status returns overallRank for every type.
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
                if (horseType == HorseType.Race)
                {
                    if (value <= 59)
                        return Rank.C;
                    else if (value <= 73)
                        return Rank.B;
                    else if (value <= 87)
                        return Rank.A;
                    else if (value <= 101)
                        return Rank.S;
                    else if (value <= 115)
                        return Rank.SS;
                    else
                        return Rank.SSS;
                }
                else
                {
                    int rankValue = Mathf.FloorToInt(value);
                    return (Rank)rankValue;
                }
            }
            else
            {
                return (Rank)overallRank;
            }
        }

        /// <summary>
        /// Multi-line dump for logging; marks, accessories, fatigue span limits and most record
        /// arrays are not included.
        /// </summary>
        public override string ToString()
        {
            string str = string.Empty;
            str += "ID: " + ID + "\n";
            str += "owner: " + owner + "\n";
            str += "type: " + type + "\n";
            str += "name: " + name + "\n";
            str += "hSex: " + hSex + "\n";

            if (pedigree != null)
            {
                str += "pedigree: " + Common.ArrayToString(pedigree) + "\n";
            }

            str += "color: " + color + "\n";
            str += "growth: " + growth + "\n";
            str += "track: " + track + "\n";
            str += "distance " + distance + "\n";
            str += "runType: " + runType + "\n";

            str += "speed: " + speed + "\n";
            str += "stamina: " + stamina + "\n";
            str += "start: " + start + "\n";
            str += "bend: " + turn + "\n";
            str += "gut: " + gut + "\n";
            str += "boost: " + boost + "\n";

            str += "condition: " + condition + "\n";
            str += "tiredness: " + tiredness + "\n";
            str += "raceSpan: " + raceSpan + "\n";
            str += "breedLimit: " + breedLimit + "\n";

            if (skill != null)
            {
                str += "skill: " + Common.ArrayToString(skill) + "\n";
            }
            if (title != null)
            {
                str += "title: " + Common.ArrayToString(title) + "\n";
            }
            if (G1 != null)
            {
                str += "G1: " + Common.ArrayToString(G1) + "\n";
            }
            str += "prizeMoney: " + prizeMoney + "\n";
            str += "comment: " + comment + "\n";

            return str;
        }

        /// <summary>
        /// MemberwiseClone is shallow: mark, growthChartList, accessoryDict, pedigree, the int
        /// arrays and raceRecord stay shared with the original, so changing their contents affects
        /// both.
        /// </summary>
        public HorseData Clone()
        {
            return (HorseData)this.MemberwiseClone(); ;
        }

        //교배 횟수 남은 여부 (boolean)
        public bool CanBreed { get { return breedUsed < breedLimit; } }
    }
}
