/*
 * Matches a horse, jockey and tool into a race through /race/match. It stores the weather and the
 * attending horses in runtime data and spends one of the tool item locally. It then passes the
 * attending horses to onSuccess before clearing temporary race data.
 */
using System.Collections.Generic;
using GameDefine;
using Data;
using SimpleJSON;

using UnityEngine;

namespace API.Race
{
    public class Api_RaceMatch : APIBase
    {
        public System.Action<Dictionary<int, AttendHorse>> onSuccess;
		/// <summary>
		/// A tool of 0 skips the item step; any other value is looked up in userConsumableItemDict.
		/// </summary>
		public int _tool;
        public Api_RaceMatch(int horseID, int raceID, int jockeyID, int tool, System.Action<Dictionary<int, AttendHorse>> in_onSuccess)
        {
			_tool = tool;
            onSuccess = in_onSuccess;
            AddParam("raceID", raceID);
            AddParam("horseID", horseID);
            AddParam("jockeyID", jockeyID);
            AddParam("tool", tool);
        }

        protected override string GetApiPath()
        {
            return "/race/match";
        }

        protected override void OnAPICallback(string apiResult)
        {
            JSONNode responseNode = JSON.Parse(apiResult);
            JSONNode horses = responseNode["attendHorse"];

            Game.RuntimeData.weather = (WeatherType)responseNode["weather"].AsInt;

            Dictionary<int, AttendHorse> attendHouseDict = new Dictionary<int, AttendHorse>();
            for (int key = 0; key < horses.Count; key++)
            {
                AttendHorse _attendhorse = new AttendHorse(horses[key].ToString());
                // Add throws if two horses share a horseAttendIndex.
                attendHouseDict.Add(_attendhorse.horseAttendIndex, _attendhorse);
            }

            Game.RuntimeData.attendHouseDict = attendHouseDict;

			// The count drops by one only if the tool is owned, for example 3 becomes 2; an
			// unowned tool changes nothing.
			if (_tool != 0)
				if (Game.RuntimeData.userConsumableItemDict.ContainsKey(_tool)) {
					UserControl.EditConsumableItem(_tool, Game.RuntimeData.userConsumableItemDict[_tool].count - 1);
				}

			onSuccess.Invoke(attendHouseDict);
            // This runs after onSuccess, so the handler still sees everything stored above.
            Game.RuntimeData.ClearRaceTempData();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
