/*
 * Rejects the friend request carried by the given message ID. The reply body is not read, and
 * onSuccess is invoked with no data.
 */
using UnityEngine;

namespace API.Friend
{
	public class RejectRequest : APIBase
	{
		public System.Action onSuccess;

		public RejectRequest(int msgID, System.Action in_onSuccess)
		{
			AddParam("msgID", msgID);
			onSuccess = in_onSuccess;
		}
		
		protected override string GetApiPath()
        {
            return "/friend/request/reject";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
