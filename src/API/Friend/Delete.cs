/*
 * Removes the friend with the given user ID on the server and invokes onSuccess without reading
 * the reply; no local state is changed here.
 */
using UnityEngine;

namespace API.Friend
{
	public class Delete : APIBase
	{
		public System.Action onSuccess;

		public Delete(int userID, System.Action in_onSuccess)
		{
			AddParam("userID", userID);
			onSuccess = in_onSuccess;
		}
		
		protected override string GetApiPath()
        {
            return "/friend/delete";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
