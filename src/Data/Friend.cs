/*
 * Builds another player's profile from a JSON string. It reads the profile fields it shares with
 * User: identity, experience, G1–G3 counts, season results, silk appearance, race record, race
 * gallery and total prize.
 */
using UnityEngine;
using Data;
using SimpleJSON;
using System.Linq;

namespace Data{
public class Friend : BaseUser
{
	public Friend(string jsonStr)
	{
		JSONNode json = JSON.Parse(jsonStr);
		userID = json["userID"].AsInt;
		iconID = json["uIcon"].AsInt;
		name = (string)json["uName"];
		exp = json["uExp"].AsInt;
		G1 = json["uG1"].AsInt;
		G2 = json["uG2"].AsInt;
		G3 = json["uG3"].AsInt;
		lastSeason = json["lastSeason"].AsInt;
		seasonWinner = json["seasonWinner"].ToIntArray();
		silkList = json["uSilk"].ToIntArray().ToList();
		silkMainColorID = json["silkMainCID"].AsInt;
		silkSubColorID = json["silkSubCID"].AsInt;
		silkPatternID = json["silkPID"].AsInt;
		cc = json["uCc"].AsInt;
		master = json["uMaster"].AsInt;
		raceRecord = new RecordData(json["uRaceRecord"].ToString());

		// Gallery IDs are appended in array order with Add. The list is not created here, so it
		// must already exist on the inherited member.
		int[] raceGalaryArray = json["uRaceGalary"].ToIntArray();
		for (int i = 0; i < raceGalaryArray.Length; i++) {
			raceGalary.Add(raceGalaryArray[i]);
		}
		totalPrize = json["uTotalPrize"].AsInt;
	}
}
}
