/*
 * Looks up a player by user ID and hands the reply's friend object, built into a Data.Friend, to
 * onSuccess. It keeps no local state; NameSearch does the same lookup by name.
 */
using UnityEngine;
using Data;
using SimpleJSON;

namespace API.Friend
{
	public class Search : APIBase
	{
		public System.Action<Data.Friend> onSuccess;

		public Search(int userID, System.Action<Data.Friend> in_onSuccess)
		{
			AddParam("userID", userID);
			onSuccess = in_onSuccess;
		}
		
		protected override string GetApiPath()
        {
            return "/friend/search";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			Data.Friend data = null;

			JSONNode oriData = JSON.Parse(apiResult);
			JSONNode friendDataString = oriData["friend"];
			data = new Data.Friend(friendDataString.ToString());

			this.onSuccess.Invoke(data);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
