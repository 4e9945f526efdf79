/*
 * Sends no parameters and, on reply, invokes onSuccess without reading the body, supplying only
 * the three overrides that every class here implements.
 */
using UnityEngine;
using SimpleJSON;

namespace API.Horse
{
	public class API_Template : APIBase
	{
		public System.Action onSuccess;

		public API_Template(System.Action in_onSuccess)
		{
			onSuccess = in_onSuccess;
		}
		
		protected override string GetApiPath()
        {
			return string.Empty;
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
