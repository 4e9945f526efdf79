/*
 * Sends a friend request to the given user ID. On reply, onSuccess runs with no data, and nothing
 * is read from the body or stored locally.
 */
using UnityEngine;

namespace API.Friend
{
	public class SendRequest : APIBase
	{
		public System.Action onSuccess;

		public SendRequest(int userID, System.Action in_onSuccess)
		{
			AddParam("userID", userID);
			onSuccess = in_onSuccess;
		}
		
		protected override string GetApiPath()
        {
            return "/friend/request/send";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
