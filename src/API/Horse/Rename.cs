/*
 * Renames a horse. On reply, it copies the returned name into the matching childHorseDict entry,
 * marks that entry renamed and passes the reply's horse to onSuccess. Only child horses are
 * updated, so the horse's ID must already be a key in childHorseDict.
 */
using UnityEngine;
using SimpleJSON;
using Data;

namespace API.Horse
{
	public class Rename : APIBase
	{
		public System.Action<HorseData> onSuccess;

		public Rename(System.Action<HorseData> in_onSuccess, int horseID, string newName)
		{
			onSuccess = in_onSuccess;
            AddParam("horseID", horseID);
            AddParam("name", newName);
		}
		
		protected override string GetApiPath()
        {
            return "/horse/rename";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);
			HorseData horseData = new HorseData(data["horse"].ToString());
            // Only name and isRenamed change on the stored object; its other fields keep their
            // local values.
            Game.RuntimeData.childHorseDict[horseData.ID].name = horseData.name;
            Game.RuntimeData.childHorseDict[horseData.ID].isRenamed = true;

			this.onSuccess.Invoke(horseData);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
