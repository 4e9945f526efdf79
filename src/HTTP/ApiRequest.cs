/*
 * Sends one HTTP call per request by creating a GameObject that carries an ApiRequest and running
 * a coroutine on it. Send creates the object and can show the loading dialog; _SendAsync builds a
 * WWW for GET or POST and polls it until it finishes, fails or passes HTTP_TIMEOUT. It then calls
 * onResponse with a parsed ApiResponse, shows a restart dialog on error, or shows a retry dialog
 * on timeout. The static requestCount numbers the objects across all requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace HTTP
{
	public class ApiRequest : MonoBehaviour
	{
		private static int requestCount = 0;

		[Serializable]
		public class Param
		{
			public string key = string.Empty;
			public string value = string.Empty;

		}
		 
		public ApiURL thisApiURL;
		private int requestId;
		public float responseTime = 0;

		public string requestCallBack = String.Empty;

		/// <summary>
		/// Each request gets its own GameObject named with a running number; for example the third
		/// request created is HTTP.Request#2.
		/// </summary>
		private static ApiRequest Create()
		{
			GameObject thisObj = new GameObject();

			ApiRequest thisClass = thisObj.AddComponent<ApiRequest>();
			thisClass.requestId = requestCount++;
			thisClass.name = "HTTP.Request#" + thisClass.requestId;
			return thisClass;
		}
		public static void Send(ApiURL url, Action<ApiResponse> onResponse, bool haveDialog = true, bool shouldWaitRessponse = true )
		{
			ApiRequest request = Create();
			request._Send(url, onResponse, haveDialog, shouldWaitRessponse);
		}
		private void _Send(ApiURL url, Action<ApiResponse> onResponse, bool haveDialog, bool shouldWaitRessponse)
		{
			if (haveDialog == true) {
				DialogController.ShowLoading ();
				StartCoroutine (_SendAsync (url, onResponse, shouldWaitRessponse, haveDialog));
			} else {
				StartCoroutine (_SendAsync (url, onResponse, shouldWaitRessponse, haveDialog));
			}
		}
		/// <summary>
		/// When shouldWaitRessponse is false the coroutine stops right after starting the WWW, so
		/// onResponse is never invoked.
		/// </summary>
		private IEnumerator _SendAsync(ApiURL url, Action<ApiResponse> onResponse, bool shouldWaitRessponse, bool haveDialog)
		{


			this.thisApiURL = url;

			yield return null;

			WWW www = null;

			DateTime startTime = DateTime.Now;


			if (url.method == ApiURL.Method.GET) {

				www = new WWW (url.fullUrl + url.paramsString);

	
			}
			else if (url.method == ApiURL.Method.POST) {

				// paramsForm builds a new WWWForm on each access, so these headers and the data
				// below come from two separate forms built from the same parameters.
				Dictionary<string, string> headers = url.paramsForm.headers;

				// The extra headers are added only when Content-Type is absent, so all five are
				// added together or none are.
				if (!headers.ContainsKey ("Content-Type")) {
					headers.Add ("Content-Type", "application/x-www-form-urlencoded");
					headers.Add ("Expect", "100-Continue");
					headers.Add ("Expires", "0");
					headers.Add ("Cache-Control", "no-cache");
					headers.Add ("Pragma", "no-cache");
				}
				www = new WWW (url.fullUrl, url.paramsForm.data, headers);

			}

			Debugger.Log ("[" + this.gameObject.name + "] API Request: " + url.fullUrl, url.paramsTrace);
			
			if(shouldWaitRessponse == true)
			{
				// Polls every 0.2 s; responseTime is in seconds, so 1500 ms elapsed gives 1.5, and
				// the loop stops at 120 s even if the download is still running.
				while(www.isDone == false && www.error == null && responseTime < Game.Config.HTTP_TIMEOUT) 
				{
					responseTime = (float) (DateTime.Now - startTime).TotalMilliseconds / 1000f;
					yield return new WaitForSeconds(0.2f);
				}

				List<String> responseHeaders = new List<String>();
				foreach( KeyValuePair<string,string> kvp in www.responseHeaders )
					responseHeaders.Add(kvp.Key + ": " + kvp.Value );

				Debugger.Log( "[WWW HEADER] API Request: Callback return"  , 
					          string.Join( "\n", responseHeaders.ToArray(  ) ) );
                

				if (www.isDone == true && www.error == null) {
					
					Debugger.Log ("[" + this.gameObject.name + "] API Request: Callback return", www.text);

					if (haveDialog)
						DialogController.CloseLoadingDialog ();
                    // The raw body is kept in requestCallBack before the parsed response is handed
                    // to the caller.
                    requestCallBack = www.text;
					onResponse (new ApiResponse (www.text));
					www.Dispose ();
				}else if(www.error != null){

					if (haveDialog)
						DialogController.CloseLoadingDialog ();
                    requestCallBack = www.error.ToString();
					RequestError (www.responseHeaders);
					www.Dispose ();
				}
				else
				{

					if (haveDialog)
						DialogController.CloseLoadingDialog ();

					List<String> headers = new List<String>();
					foreach( KeyValuePair<string,string> entry in url.paramsForm.headers )
						headers.Add( entry.Key + ": " + entry.Value );

					Debugger.Log( "WWW HEADER", 
						string.Join( "\n", headers.ToArray() ) );
					// Reached only when the loop ended by timeout, with neither isDone nor an
					// error set.
					RequestTimeout(url, onResponse);

				}
			}
		}

		private void RequestTimeout(ApiURL url, Action<ApiResponse> onResponse){
            Debugger.Log("[RequestTimeout]");
            DialogSetting dialogSetting = new DialogSetting();

			dialogSetting.title = Translate.T("error.request.title");
			dialogSetting.content = Translate.T("error.request.message");
			dialogSetting.AddButton(Translate.T("keyword.retry"), delegate{
				// Retries through Send, which creates a new request object and shows the loading
				// dialog whatever haveDialog was the first time.
				Send(url, onResponse, true);
			});

			DialogController.Show(dialogSetting);
		}

		private void RequestError(Dictionary<string,string> headers){
            foreach( KeyValuePair<string,string> entry in headers )
                Debugger.Log( entry.Key + ": " + entry.Value );
			// A STATUS header, when present, goes on its own line ahead of the error text, and the
			// combined string is passed through Translate.T once more.
			var requestState = headers.ContainsKey("STATUS") ? headers["STATUS"] + "\n" : string.Empty;

            DialogSetting dialogSetting = new DialogSetting();

            dialogSetting.title = Translate.T("@error.system01.title");
            dialogSetting.content = Translate.T(requestState + Translate.T("error.system.message"));

            // The only button restarts the game, so an error never reaches the caller's
            // onResponse.
            dialogSetting.AddButton(Translate.T("keyword.restart"), delegate {
                GameFlow.RestartGame();
            });

            DialogController.Show(dialogSetting);

		}

		
	}
}
