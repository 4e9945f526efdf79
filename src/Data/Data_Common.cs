/*
 * Turns server JSON into plain objects for mail, chat messages, horses entered in a race, race
 * events and team-event leaderboard rows. Most constructors read a JSON array by position, so the
 * order of elements on the wire decides which field gets which value. AttendHorse and the
 * TeamRace, TeamJockey and TeamMVP rows read by key instead. Race events share typeID and
 * eventTitle through RaceEventBase, and team events add the team arrays through
 * RaceEventTeam_Base. The 2-team and 4-team constructors turn each nested section back into text
 * and parse it again into the row classes.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

namespace Data {
	//env - mail
	public class MailData {
		public int ID;
		public int special;
        public int type;
		public bool isNew;
		public string title;
		public string content;
		public int rewardItemType;
		public int rewardItemID;
		public int quantity;
		public string sender;
		public int createTime;
		public int endTime;

		public MailData()
		{
		}
		
		/// <summary>
		/// Expects a 12-element array in this order: ID, special, type, isNew, title, content,
		/// reward type, reward ID, quantity, sender, createTime, endTime.
		/// </summary>
		public MailData(string jsonStr)
		{
			var N = JSON.Parse(jsonStr);
			ID = N[0].AsInt;
            special = N[1].AsInt;
            type = N[2].AsInt;
            isNew = N[3].AsBool;
            title = N[4];
			content = N[5];
			rewardItemType = N[6].AsInt;
			rewardItemID = N[7].AsInt;
			quantity = N[8].AsInt;
			sender = N[9];
			createTime = N[10].AsInt;
			endTime = N[11].AsInt;
		}

        /// <summary>
        /// Casts the stored type integer to MailType; the raw value stays available in type.
        /// </summary>
        public MailType mailType
        {
            get
            {
                return (MailType)type;
            }
        }
	}


    //env
    public class MessageData
    {
        public int senderID;
        public string sender;
		public int iconID;
        public int msgType;
        public int msgID;
        public string msgTitle;
        public string msgContent;
        public int created;

        /// <summary>
        /// Reads an 8-element array: sender ID, sender name, icon, message type, message ID, title,
        /// content and creation time.
        /// </summary>
        public MessageData(string jsonStr)
        {
            var N = JSON.Parse(jsonStr);
            senderID = N[0].AsInt;
			sender = N[1];
			iconID = N[2].AsInt;
            msgType = N[3].AsInt;
            msgID = N[4].AsInt;
            msgTitle = N[5];
            msgContent = N[6];
            created = N[7].AsInt;
        }

        /// <summary>
        /// Only msgType 1 counts as a request; every other value gives false.
        /// </summary>
        public bool isRequest
        {
            get
            {
                return msgType == 1;
            }
        }

    }

	//team & horse
	public class AttendHorse {
		public int horseAttendIndex;
		public int runType;
		public string userName;
		public float overall;
		public int ID;
		public string horseName;
		public int sex;
		public string jockeyName;
		public float betRatio;
		public int color;
        public Dictionary<HorseAccessoryType, int> accessoryDict = new Dictionary<HorseAccessoryType, int>();
		public int lastSeason;
		public int silkMainColorID;
		public int silkSubColorID;
		public int silkPatternID;
		public float totalRaceTime;
		public int pop;

		/// <summary>
		/// Reads by key, and the keys differ from the field names: "hRank" fills overall and
		/// "horseID" fills ID, for example. totalRaceTime and pop aren't read here and keep their
		/// defaults.
		/// </summary>
		public AttendHorse(string jsonStr)
		{
			var N = JSON.Parse(jsonStr);
			horseAttendIndex = N["attendHorseIndex"].AsInt;
			runType = N["rRunType"].AsInt;
			userName = N["uName"];
			overall = N["hRank"].AsFloat;
			ID = N["horseID"].AsInt;
			horseName = N["hName"];
			sex = N["hSex"].AsInt; 
			jockeyName = N["jName"];
			betRatio = N["betRatio"].AsFloat;
			color = N["hColor"].AsInt;
            // AsObject yields null when hAccessory isn't a JSON object, which skips the loop and
            // leaves accessoryDict empty.
            var hAccessory = N["hAccessory"].AsObject;
            if (hAccessory != null)
            {
                foreach (var line in hAccessory.GetDictionary())
                {
                    // Keys and values both go through int.Parse, which throws on non-numeric text.
                    // For example, key "2" with value "15" becomes the entry (HorseAccessoryType)2
                    // → 15.
                    accessoryDict.Add((HorseAccessoryType)(int.Parse(line.Key)), int.Parse(line.Value));
                }
            }
			lastSeason = N["lastSeason"].AsInt;
			silkMainColorID = N["silkMainCID"].AsInt;
			silkSubColorID = N["silkSubCID"].AsInt;
			silkPatternID = N["silkPID"].AsInt;
		}
	}

	//race
	public class RaceEventBase {
		/// <summary>
		/// Raw event kind as sent by the server; eventType exposes it as RaceEventType.
		/// </summary>
		public int typeID;
		public string eventTitle;

		public RaceEventBase()
		{
		}

		public RaceEventType eventType{
			get{
				return (RaceEventType)typeID;
			}
		}
	}
	public class RaceEventEP : RaceEventBase {
		public int EP;
		public int totalEP;

		/// <summary>
		/// Array layout: type, title, EP, totalEP.
		/// </summary>
		public RaceEventEP(string jsonStr){
			var N = JSON.Parse(jsonStr);
			typeID = N[0].AsInt;
			eventTitle = N[1];
			EP = N[2].AsInt;
			totalEP = N[3].AsInt;
		}
	}
	public class RaceEventCoop : RaceEventBase {
		public int targetScore;
		public int currentScore;
		public string mvpName;
		public int mvpScore;
		public int myScore;

		/// <summary>
		/// Array layout: type, title, target score, current score, MVP name, MVP score, own score.
		/// </summary>
		public RaceEventCoop(string jsonStr){
			var N = JSON.Parse(jsonStr);
			typeID = N[0].AsInt;
			eventTitle = N[1];
			targetScore = N[2].AsInt;
			currentScore = N[3].AsInt;
			mvpName = N[4];
			mvpScore = N[5].AsInt;
			myScore = N[6].AsInt;
		}
	}
	/// <summary>
	/// Team arrays are indexed from 0, while myTeam counts teams from 1. The properties below
	/// therefore subtract one, and they treat myTeam 0 or less as no team.
	/// </summary>
	public class RaceEventTeam_Base : RaceEventBase {
		public string[] teamName;
		public string[] targetName;
		public int[] teamEP;
		public int myTeam;
		public int myEP;
		public int epGain;

		public RaceEventTeam_Base ()
		{
		}

		public string myTeamName {
			get {
				// Example: myTeam 2 returns teamName[1], and myTeam 0 returns an empty string. A
				// myTeam larger than the array length throws IndexOutOfRangeException.
				return myTeam > 0 ? teamName[myTeam-1] : string.Empty;
			}
		}
		public int myTeamEP {
			get {
				// Uses the same 1-based lookup as myTeamName and gives 0 when the player has no
				// team.
				return myTeam > 0 ? teamEP[myTeam-1] : 0;
			}
		}
	}
	public class RaceEventTeam_2p : RaceEventTeam_Base {
		/// <summary>
		/// All three dictionaries are keyed by team number 1 and 2, not by array index.
		/// </summary>
		public Dictionary<int, List<RaceEventTeamData.TeamMVP>> teamMVPDict = new Dictionary<int, List<RaceEventTeamData.TeamMVP>>();
		public Dictionary<int, RaceEventTeamData.TeamJockey> teamJockeyDict = new Dictionary<int,RaceEventTeamData.TeamJockey>();
		public Dictionary<int, List<RaceEventTeamData.TeamRace>> teamRaceDict = new Dictionary<int,  List<RaceEventTeamData.TeamRace>>();
		/// <summary>
		/// Starts as a zero-length array so that winTeam is never null when the winner element is
		/// absent.
		/// </summary>
		public int[] winTeam = new int[0];
		
		/// <summary>
		/// Array layout: 0 type, 1 title, 2 team names, 3 target names, 4 team EP, 5 MVP lists, 6
		/// jockeys, 7 race lists, 8 my team, 9 my EP, 10 EP gained, and an optional 11 with the
		/// winning teams.
		/// </summary>
		public RaceEventTeam_2p(string jsonStr){
			var N = JSON.Parse(jsonStr);
			typeID = N[0].AsInt;
			eventTitle = N[1];
			teamName = N[2].ToStringArray();
			targetName = N[3].ToStringArray();
			teamEP = N[4].ToIntArray();
			// The section is turned back into text and parsed again so it can be read as an
			// object. mvp[0] becomes team 1 and mvp[1] becomes team 2.
			var mvp = JSON.Parse(N[5].ToString()).AsObject;
			var mvptmp1 = mvp[0].AsObject;
			var mvptmp11 = new List<RaceEventTeamData.TeamMVP>();
			// Each entry is serialized to text and handed to TeamMVP, which parses it by key.
			for (int i = 0; i < mvptmp1.Count; i++) {
				mvptmp11.Add(new RaceEventTeamData.TeamMVP(mvptmp1[i].ToString()));
			}
			teamMVPDict.Add(1, mvptmp11);
			var mvptmp2 = mvp[1].AsObject;
			var mvptmp21 = new List<RaceEventTeamData.TeamMVP>();
			for (int i = 0; i < mvptmp2.Count; i++) {
				mvptmp21.Add(new RaceEventTeamData.TeamMVP(mvptmp2[i].ToString()));
			}
			teamMVPDict.Add(2, mvptmp21);

			var json = JSON.Parse(N[6].ToString()).AsObject;
			// Jockey entries are looked up by the string keys "1" and "2" rather than by position.
			teamJockeyDict.Add(1, new RaceEventTeamData.TeamJockey(json["1"].ToString()));
			teamJockeyDict.Add(2, new RaceEventTeamData.TeamJockey(json["2"].ToString()));
			var teamRace = JSON.Parse(N[7].ToString()).AsObject;
			var teamRacetmp1 = teamRace[0].AsObject;
			var teamRacetmp11 = new List<RaceEventTeamData.TeamRace>();
			for (int i = 0; i < teamRacetmp1.Count; i++) {
				teamRacetmp11.Add(new RaceEventTeamData.TeamRace(teamRacetmp1[i].ToString()));
			}
			teamRaceDict.Add(1, teamRacetmp11);
			var teamRacetmp2 = teamRace[1].AsObject;
			var teamRacetmp21 = new List<RaceEventTeamData.TeamRace>();
			for (int i = 0; i < teamRacetmp2.Count; i++) {
				teamRacetmp21.Add(new RaceEventTeamData.TeamRace(teamRacetmp2[i].ToString()));
			}
			teamRaceDict.Add(2, teamRacetmp21);
			myTeam = N[8].AsInt;
			myEP = N[9].AsInt;
			epGain = N[10].AsInt;
			// Element 11 is optional; when the array has only 11 elements, winTeam keeps its empty
			// default.
			if (N.Count > 11) {
				winTeam = N[11].ToIntArray();
			}
		}
	}
	public class RaceEventTeam_4p : RaceEventTeam_Base {
		/// <summary>
		/// row1 to row6 come from elements 5 through 10, in order.
		/// </summary>
		public int[] row1;
		public int[] row2;
		public int[] row3;
		public int[] row4;
		public int[] row5;
		public int[] row6;
		public Dictionary<int, List<RaceEventTeamData.TeamMVP>> teamMVPDict = new Dictionary<int, List<RaceEventTeamData.TeamMVP>>();
		public int[] winTeam = new int[0];
		
		/// <summary>
		/// Follows the same pattern as the 2-team event, shifted by the six rows. Element 11 holds
		/// four MVP lists keyed 1 to 4, elements 12 to 14 hold my team, my EP and EP gained, and
		/// element 15 optionally holds the winning teams.
		/// </summary>
		public RaceEventTeam_4p(string jsonStr){
			var N = JSON.Parse(jsonStr);
			typeID = N[0].AsInt;
			eventTitle = N[1];
			teamName = N[2].ToStringArray();
			targetName = N[3].ToStringArray();
			teamEP = N[4].ToIntArray();
			row1 = N[5].ToIntArray();
			row2 = N[6].ToIntArray();
			row3 = N[7].ToIntArray();
			row4 = N[8].ToIntArray();
			row5 = N[9].ToIntArray();
			row6 = N[10].ToIntArray();
			var mvp = JSON.Parse(N[11].ToString()).AsObject;
			var mvptmp1 = mvp[0].AsObject;
			var mvptmp11 = new List<RaceEventTeamData.TeamMVP>();
			for (int i = 0; i < mvptmp1.Count; i++) {
				mvptmp11.Add(new RaceEventTeamData.TeamMVP(mvptmp1[i].ToString()));
			}
			teamMVPDict.Add(1, mvptmp11);
			var mvptmp2 = mvp[1].AsObject;
			var mvptmp21 = new List<RaceEventTeamData.TeamMVP>();
			for (int i = 0; i < mvptmp2.Count; i++) {
				mvptmp21.Add(new RaceEventTeamData.TeamMVP(mvptmp2[i].ToString()));
			}
			teamMVPDict.Add(2, mvptmp21);
			var mvptmp3 = mvp[2].AsObject;
			var mvptmp31 = new List<RaceEventTeamData.TeamMVP>();
			for (int i = 0; i < mvptmp3.Count; i++) {
				mvptmp31.Add(new RaceEventTeamData.TeamMVP(mvptmp3[i].ToString()));
			}
			teamMVPDict.Add(3, mvptmp31);
			var mvptmp4 = mvp[3].AsObject;
			var mvptmp41 = new List<RaceEventTeamData.TeamMVP>();
			for (int i = 0; i < mvptmp4.Count; i++) {
				mvptmp41.Add(new RaceEventTeamData.TeamMVP(mvptmp4[i].ToString()));
			}
			teamMVPDict.Add(4, mvptmp41);
			
			myTeam = N[12].AsInt;
			myEP = N[13].AsInt;
			epGain = N[14].AsInt;
			// When the array has exactly 15 elements, winTeam stays empty.
			if (N.Count > 15) {
				winTeam = N[15].ToIntArray();
			}
		}
	}
}

namespace Data.RaceEventTeamData {
	public class TeamRace {
		public string ownerName;
		public string horseName;
		public float time;
		/// <summary>
		/// Reads a fastest-race row by key: owner name, horse name and the best time from
		/// "fastest".
		/// </summary>
		public TeamRace(string jsonStr){
			var N = JSON.Parse(jsonStr);
			ownerName = N["uName"];
			horseName = N["hName"];
			time = N["fastest"].AsFloat;
		}
		public override string ToString(){
			// A time of zero or less yields a single space instead of the owner, horse and time
			// text.
			if (time <= 0) {
				return " ";
			}
			return ownerName + " " + horseName + " " + Common.TimeTextMs(time);
		}
	}
	public class TeamJockey {
		public string ownerName;
		public string jockeyName;
		public int totalWin;
		public TeamJockey(string jsonStr){
			var N = JSON.Parse(jsonStr);
			ownerName = N["uName"];
			jockeyName = N["jName"];
			totalWin = N["totalWin"].AsInt;
		}
		public override string ToString(){
			// Zero or negative wins yield a single space; otherwise the text is owner, jockey and
			// win count followed by a translated suffix.
			if (totalWin <= 0) {
				return " ";
			}
			return ownerName + " " + jockeyName + " " + totalWin.ToString() + Translate.T("keyword.round");
		}
	}
	public class TeamMVP {
		public string ownerName;
		public int ep;
		public TeamMVP(string jsonStr){
			var N = JSON.Parse(jsonStr);
			ownerName = N["uName"];
			ep = N["ep"].AsInt;
		}
		public override string ToString(){
			// Uses the same placeholder rule: EP of zero or less gives a single space.
			if (ep <= 0) {
				return " ";
			}
			return ownerName + " " + ep.ToString() + Translate.T("keyword.teamPointLetter");
		}
	}
}
