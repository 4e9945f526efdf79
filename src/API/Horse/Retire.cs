/*
 * Retires a racing horse. On reply, it removes the horse from raceHorseDict by the ID sent in the
 * request and adds the reply's horse to breedHorseDict, then invokes onSuccess with no data.
 */
using UnityEngine;
using SimpleJSON;
using Data;

namespace API.Horse
{
	public class Retire : APIBase
	{
		public System.Action onSuccess;

		private int _horseID;
		public Retire(int horseID, System.Action in_onSuccess)
        {
			_horseID = horseID;
            onSuccess = in_onSuccess;
            AddParam("horseID", horseID);
        }
		
		protected override string GetApiPath()
        {
			return "/horse/active/retire";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);
			HorseData retireHorseData = new HorseData(data["horse"].ToString());

			// Removal uses the requested ID while the add uses the reply's ID.
			Game.RuntimeData.raceHorseDict.Remove(_horseID);
			Game.RuntimeData.breedHorseDict.Add(retireHorseData.ID, retireHorseData);

			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
