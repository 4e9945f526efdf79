/*
 * Accepts the friend request identified by a message ID and passes the new friend, built from the
 * reply's friend object, to onSuccess. No local friend list is updated here; the caller receives
 * the Data.Friend and handles it.
 */
using UnityEngine;
using Data;
using SimpleJSON;

namespace API.Friend
{
	public class AcceptRequest : APIBase
	{
		public System.Action<Data.Friend> onSuccess;

		public AcceptRequest(int msgID, System.Action<Data.Friend> in_onSuccess)
		{
			AddParam("msgID", msgID);
			onSuccess = in_onSuccess;
		}
		
		protected override string GetApiPath()
        {
            return "/friend/request/accept";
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
