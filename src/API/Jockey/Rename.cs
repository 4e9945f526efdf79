/*
 * Renames a jockey through /jockey/rename. On success it writes the requested name into the cached
 * jockey and passes that name to onSuccess.
 */
using Data;
using SimpleJSON;

namespace API.Jockey
{
	public class Rename: APIBase
	{
		public System.Action<string> onSuccess;
        private int jID;
		private string name;
		
		public Rename(System.Action<string> in_onSuccess, int jockeyID, string newName)
		{
			onSuccess = in_onSuccess;
            jID = jockeyID;
            name = newName;
			
            AddParam("jockeyID", jockeyID);
			AddParam("name", newName);			
		}
		
		protected override string GetApiPath() {
			return "/jockey/rename";
		}
		
		protected override void OnAPICallback(string apiResult) {						
            // The response is not read; the name that was sent is the one applied. jID must be in
            // hostJockeyDict, or the indexer throws.
            Game.RuntimeData.hostJockeyDict[jID].name = name;
			
			onSuccess(name);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject) {
		}
	}
}
