/*
 * Sends a message with a title and content to the user with the given ID, using the userID, title
 * and content parameters. onSuccess is invoked once the server replies, without reading the body.
 */
using UnityEngine;

namespace API.Friend
{
	public class SendMessage : APIBase
	{
		public System.Action onSuccess;

		public SendMessage(int userID, string title, string content, System.Action in_onSuccess)
		{
			AddParam("userID", userID);
			AddParam("title", title);
			AddParam("content", content);
			onSuccess = in_onSuccess;
		}
		
		protected override string GetApiPath()
        {
            return "/friend/message/send";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
