/*
 * Fetches friend messages from the reply's messages array and passes them to onSuccess as a new
 * list of MessageData in array order. An empty array yields an empty list, and nothing in
 * RuntimeData is changed.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;
using SimpleJSON;

namespace API.Friend
{
	public class MessageList : APIBase
	{
		public System.Action<List<MessageData>> onSuccess;

		public MessageList(System.Action<List<MessageData>> in_onSuccess)
		{
			onSuccess = in_onSuccess;
		}
		
		protected override string GetApiPath()
        {
            return "/friend/message/list";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			List<MessageData> data = new List<MessageData>();

			JSONNode oriData = JSON.Parse(apiResult);
			JSONNode msgDataArray = oriData["messages"];
			for (int i = 0; i < msgDataArray.Count; i++)
			{
				MessageData msgData = new MessageData(msgDataArray[i].ToString());
				data.Add(msgData);
			}

			this.onSuccess.Invoke(data);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
