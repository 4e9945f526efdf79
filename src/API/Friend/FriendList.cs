/*
 * Fetches the user's friends and passes a fresh list of Data.Friend to onSuccess, one per element
 * of the reply's friend array and in that order. An empty array gives an empty list, and no shared
 * state is touched, so each call returns its own list.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;
using SimpleJSON;

namespace API.Friend
{
	public class FriendList : APIBase
	{
		public System.Action<List<Data.Friend>> onSuccess;

		public FriendList(System.Action<List<Data.Friend>> in_onSuccess)
		{
			onSuccess = in_onSuccess;
		}
		
		protected override string GetApiPath()
        {
            return "/friend/list";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			List<Data.Friend> data = new List<Data.Friend>();

			JSONNode oriData = JSON.Parse(apiResult);
			JSONNode friendDataArray = oriData["friend"];
			for (int i = 0; i < friendDataArray.Count; i++)
			{
				Data.Friend friendData = new Data.Friend(friendDataArray[i].ToString());
				data.Add(friendData);
			}

			this.onSuccess.Invoke(data);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
