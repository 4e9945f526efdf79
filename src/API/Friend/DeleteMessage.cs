/*
 * Deletes one friend message by its ID on the server. The reply body is ignored and onSuccess is
 * called with no data, so updating local message lists is left to the caller.
 */
using UnityEngine;

namespace API.Friend
{
	public class DeleteMessage : APIBase
	{
		public System.Action onSuccess;

		public DeleteMessage(int msgID, System.Action in_onSuccess)
		{
			AddParam("msgID", msgID);
			onSuccess = in_onSuccess;
		}
		
		protected override string GetApiPath()
        {
            return "/friend/message/delete";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
