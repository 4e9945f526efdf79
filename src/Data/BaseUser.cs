/*
 * Player profile filled by key from a JSON object. The constructor copies the counters, season
 * data and silk choices. Fields it doesn't read (cc, master, raceGalary, raceRecord, totalPrize)
 * keep their initial values, so raceRecord stays null unless it is assigned after construction.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.Linq;

namespace Data
{
	public class BaseUser {
		public int userID;
		public string name = string.Empty;
		public int iconID;
		public int exp;
		public int G1;
		public int G2;
		public int G3;
		public int cc;
		public int master;
		public int lastUpdated;
		public int lastSeason;
		public int [] seasonWinner;
		public List<int> silkList = new List<int>();
		public int silkMainColorID;
		public int silkSubColorID;
		public int silkPatternID;
		public List<int> raceGalary = new List<int>();
		public RecordData raceRecord;
		public int totalPrize;

		public BaseUser()
		{
		}

		public BaseUser(string jsonStr)
		{
			var N = JSON.Parse(jsonStr);
            userID = N["userID"].AsInt;
            name = N["name"];
            // Several JSON keys differ from the field names: "uIcon" fills iconID, "uSilk" fills
            // silkList and "silkPID" fills silkPatternID.
            iconID = N["uIcon"].AsInt;
            exp = N["exp"].AsInt;
            G1 = N["G1"].AsInt;
            G2 = N["G2"].AsInt;
            G3 = N["G3"].AsInt;
            lastUpdated = N["lastUpdated"].AsInt;
            lastSeason = N["lastSeason"].AsInt;
            seasonWinner = N["seasonWinner"].ToIntArray();
            // ToList builds a new List from the converted array, which replaces the empty list the
            // field started with.
            silkList = N["uSilk"].ToIntArray().ToList();
            silkMainColorID = N["silkMainCID"].AsInt;
            silkSubColorID = N["silkSubCID"].AsInt;
            silkPatternID = N["silkPID"].AsInt;
		}
	}
}
