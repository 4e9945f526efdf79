/*
 * Holds the signed-in player's account state and can build it from a JSON string. Besides the
 * profile fields a Friend reads, it takes uid and session, currencies and tickets, AP, building
 * levels and capacities, item inventories, galleries and achievement flags. The parameterless
 * constructor leaves the scalar fields at their defaults and the collections empty. The lv
 * property and GetFacilityLV turn stored values into levels on demand.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.Generic;
using Data;
using SimpleJSON;
using System.Linq;

namespace Data{
public class User : BaseUser
{
	public string uid;
	public string session;
	public bool isSetUp;
	public int socialType;
	public string socialID;
	public string socialName;
	public int gold;
	public int cash;
	public int token;
	public int accToken;
	public int redTicket;
	public int yellowTicket;
	public int greenTicket;
	public int blueTicket;
	public int blackTicket;
	public int silverTicket;
	public int goldTicket;
	public int AP;
	public int APTime;
	public int APEx;
	public int jockeyCapacity;
	public int houseLV;
	public int houseCapacity;
	public int farmLV;
	public int farmCapacity;
	public int childFarmLV;
	public int childFarmCapacity;
	public int lastRecordID;
	/// <summary>
	/// Keyed by TrainType, cast from the integer JSON key. The value is a stored grade, which
	/// GetFacilityLV turns into a level by adding one.
	/// </summary>
	public Dictionary<TrainType, int> facilityDict = new Dictionary<TrainType, int>();
	/// <summary>
	/// Maps item ID to count. The JSON constructor keeps only counts above zero, so a present key
	/// means at least one is owned. The same holds for the consumable, horse card and accessory
	/// maps.
	/// </summary>
	public Dictionary<int, int> foodDict = new Dictionary<int, int>();
	public Dictionary<int, int> consumableItemDict = new Dictionary<int, int>();
	public Dictionary<int, int> horseCardDict = new Dictionary<int, int>();
	public Dictionary<int, int> accessoryDict = new Dictionary<int, int>();
	public List<int> horseGalary = new List<int> ();
	/// <summary>
	/// Achievement ID to flag. Unlike the item maps, every entry from JSON is kept, false ones
	/// included.
	/// </summary>
	public Dictionary<int, bool> achievementStatus = new Dictionary<int, bool>();
	public int eventCount;
	public int trainTool;
	public int toolEndTime;

	public User(){}

	public User(string jsonStr)
	{
		// The collections are made fresh so the fills below start empty. Dictionary.Add throws if
		// a parsed key repeats.
		facilityDict = new Dictionary<TrainType, int>();
		foodDict = new Dictionary<int, int>();
		consumableItemDict = new Dictionary<int, int>();
		horseCardDict = new Dictionary<int, int>();
		accessoryDict = new Dictionary<int, int>();
		horseGalary = new List<int>();
		achievementStatus = new Dictionary<int, bool>();

		JSONNode json = JSON.Parse(jsonStr);
		userID = json["userID"].AsInt;
		name = (string)json["uName"];
		iconID = json["uIcon"].AsInt;
		exp = json["uExp"].AsInt;
		G1 = json["uG1"].AsInt;
		G2 = json["uG2"].AsInt;
		G3 = json["uG3"].AsInt;
		lastUpdated = json["lastUpdated"].AsInt;
		lastSeason = json["lastSeason"].AsInt;
		seasonWinner = json["seasonWinner"].ToIntArray();
		silkList = json["uSilk"].ToIntArray().ToList();
		silkMainColorID = json["silkMainCID"].AsInt;
		silkSubColorID = json["silkSubCID"].AsInt;
		silkPatternID = json["silkPID"].AsInt;
		uid = (string)json["uid"];
		session = (string)json["session"];
		isSetUp = json["uSetUp"].AsBool;
		socialType = json["uSocialType"].AsInt;
		socialID = (string)json["uSocialID"];
		socialName = (string)json["uSocialName"];
		gold = json["uGold"].AsInt;
		cash = json["uCash"].AsInt;
		token = json["uToken"].AsInt;
		accToken = json["uAccToken"].AsInt;
		redTicket = json["uRedT"].AsInt;
		yellowTicket = json["uYellowT"].AsInt;
		greenTicket = json["uGreenT"].AsInt;
		blueTicket = json["uBlueT"].AsInt;
		blackTicket = json["uBlackT"].AsInt;
		silverTicket = json["uSilverT"].AsInt;
		goldTicket = json["uGoldT"].AsInt;
		AP = json["uAP"].AsInt;
		APTime = json["uAPTime"].AsInt;
		APEx = json["uAPEx"].AsInt;
		jockeyCapacity = json["jockeyCapacity"].AsInt;
		// The JSON names differ from the fields: stalls fill house, breed farm fills farm, and
		// train farm fills childFarm.
		houseLV = json["uStallsLV"].AsInt;
		houseCapacity = json["stallCapacity"].AsInt;
		farmLV = json["uBreedFarmLV"].AsInt;
		farmCapacity = json["breedFarmCapacity"].AsInt;
		childFarmLV = json["uTrainFarmLV"].AsInt;
		childFarmCapacity = json["trainFarmCapacity"].AsInt;

		// When AsObject yields no object the loop is skipped. int.Parse throws on a key that is
		// not an integer.
		JSONClass facilityJc = json["uFacilities"].AsObject;
		if(facilityJc != null)
		{
			foreach(KeyValuePair<string, JSONNode> p in facilityJc.GetDictionary()) {
				facilityDict.Add((TrainType)int.Parse(p.Key), p.Value.AsInt);
			}
		}

		JSONClass foodJc = json["uFood"].AsObject;
		if(foodJc != null)
		{
			foreach(KeyValuePair<string, JSONNode> p in foodJc.GetDictionary()) {
				// Zero or negative counts are dropped: {"3":0,"5":2} leaves foodDict holding only
				// 5 → 2.
				if(p.Value.AsInt > 0)
					foodDict.Add(int.Parse(p.Key), p.Value.AsInt);
			}
		}

		JSONClass consumableItemJc = json["uConsumable"].AsObject;
		if(consumableItemJc != null)
		{
			foreach(KeyValuePair<string, JSONNode> p in consumableItemJc.GetDictionary()) {
				if(p.Value.AsInt > 0)
					consumableItemDict.Add(int.Parse(p.Key), p.Value.AsInt);
			}
		}

		JSONClass horseCardJc = json["uHorseCard"].AsObject;
		if(horseCardJc != null)
		{
			foreach(KeyValuePair<string, JSONNode> p in horseCardJc.GetDictionary()) {
				if(p.Value.AsInt > 0)
					horseCardDict.Add(int.Parse(p.Key), p.Value.AsInt);
			}
		}

		JSONClass accessoryJc = json["uAccessory"].AsObject;
		if(accessoryJc != null)
		{
			foreach(KeyValuePair<string, JSONNode> p in accessoryJc.GetDictionary()) {
				if(p.Value.AsInt > 0)
					accessoryDict.Add(int.Parse(p.Key), p.Value.AsInt);
			}
		}

		lastRecordID = json["uLastRecordID"].AsInt;
		cc = json["uCc"].AsInt;
		master = json["uMaster"].AsInt;
		eventCount = json["uEvent"].AsInt;

		// The race record node is passed to RecordData as its serialized text.
		raceRecord = new RecordData(json["uRaceRecord"].ToString());
		int[] raceGalaryArray = json["uRaceGalary"].ToIntArray();
		for (int i = 0; i < raceGalaryArray.Length; i++) {
			raceGalary.Add(raceGalaryArray[i]);
		}
		// Both galleries are appended in array order. horseGalary was created empty above, while
		// raceGalary is the inherited list.
		int[] horseGalaryArray = json["uHorseGalary"].ToIntArray();
		for (int i = 0; i < horseGalaryArray.Length; i++) {
			horseGalary.Add(horseGalaryArray[i]);
		}

		totalPrize = json["uTotalPrize"].AsInt;


		JSONClass achievementJc = json["achievement"].AsObject;
		if(achievementJc != null)
		{
			foreach(KeyValuePair<string, JSONNode> p in achievementJc.GetDictionary()) {
					achievementStatus.Add(int.Parse(p.Key), p.Value.AsBool);
			}
		}

		trainTool = json["uTrainTool"].AsInt;
		toolEndTime = json["uToolEndTime"].AsInt;
	}

	/// <summary>
	/// Recomputed from exp on every read by GameLogic.GetOwnerLV; its nextRate out value is
	/// discarded.
	/// </summary>
	public int lv{
		get{ 
			return GameLogic.GetOwnerLV(exp,out float nextRate); 
		}
	}

	/// <summary>
	/// Returns the stored grade plus one, or 1 when the type has no entry. Stored 0 and absent both
	/// give 1, and stored 2 gives 3.
	/// </summary>
	public int GetFacilityLV(TrainType type)
	{
		if(facilityDict.ContainsKey(type))
		{
			return facilityDict[type] + 1;
		}

		return 1;
	}
}
}
