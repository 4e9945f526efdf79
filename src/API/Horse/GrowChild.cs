/*
 * Moves a grown child horse into racing. On reply, the horse is removed from childHorseDict and
 * added to raceHorseDict with the reply's updated data, then passed to onSuccess.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using Data;

namespace API.Horse
{
	public class GrowChild : APIBase
	{
		public System.Action<HorseData> onSuccess;

		public GrowChild(int horseID, System.Action<HorseData> in_onSuccess)
        {
            onSuccess = in_onSuccess;
            AddParam("horseID", horseID);
        }
		
		protected override string GetApiPath()
        {
			return "/trainfarm/active";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);
			HorseData horseData = new HorseData(data["horse"].ToString());
            // Both steps use the reply's ID, so the same key leaves the child dictionary and
            // enters the race dictionary.
            Game.RuntimeData.childHorseDict.Remove(horseData.ID);
            Game.RuntimeData.raceHorseDict.Add(horseData.ID, horseData);

			this.onSuccess.Invoke(horseData);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
