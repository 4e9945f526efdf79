/*
 * Changes the accessory on a racing horse. On reply, it replaces the stored horse's accessoryDict
 * with the one the server returned and leaves the rest of the stored horse as it is. The reply's
 * horse then goes to onSuccess.
 */
using UnityEngine;
using SimpleJSON;
using Data;

namespace API.Horse
{
	public class UseAccessory : APIBase
	{
		public System.Action<HorseData> onSuccess;
		private int _horseID;
		private int _accessoryID;

		public UseAccessory(int horseID, int accessoryID, System.Action<HorseData> in_onSuccess)
        {
			_horseID = horseID;
			_accessoryID = accessoryID;
			onSuccess = in_onSuccess;

            AddParam("horseID", horseID);
            AddParam("accessoryID", accessoryID);
        }
		
		protected override string GetApiPath()
        {
			return "/horse/accessory/modify";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);
			HorseData horseData = new HorseData(data["horse"].ToString());

			// The whole dictionary is swapped in, so accessories removed on the server also
			// disappear locally. The horse must be in raceHorseDict under the requested ID.
			Game.RuntimeData.raceHorseDict[_horseID].accessoryDict = horseData.accessoryDict;

			this.onSuccess.Invoke(horseData);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
