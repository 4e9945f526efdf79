/*
 * Fetches the horses of the friend with the given user ID and passes them to onSuccess as a new
 * list of HorseData. The list holds one entry per element of the reply's horse array, in reply
 * order. Nothing is written to RuntimeData, so these horses stay apart from the user's own horse
 * dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;
using SimpleJSON;

namespace API.Friend
{
	public class FriendHorseList : APIBase
	{
		public System.Action<List<HorseData>> onSuccess;

		public FriendHorseList(int userID, System.Action<List<HorseData>> in_onSuccess)
		{
			AddParam("userID", userID);
			onSuccess = in_onSuccess;
		}
		
		protected override string GetApiPath()
        {
            return "/friend/horse/get";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			List<HorseData> data = new List<HorseData>();

			JSONNode oriData = JSON.Parse(apiResult);
			JSONNode horseDataArray = oriData["horse"];
			for (int i = 0; i < horseDataArray.Count; i++)
			{
				HorseData horseData = new HorseData(horseDataArray[i].ToString());
				data.Add(horseData);
			}

			this.onSuccess.Invoke(data);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
