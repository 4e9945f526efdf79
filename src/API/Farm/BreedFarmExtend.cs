/*
 * Extends the breeding farm. On reply, it sets the returned currency balance, raises farmCapacity
 * by the fixed Game.Config.breedFarmExCapacity step and invokes onSuccess.
 */
using UnityEngine;
using SimpleJSON;

namespace API.Farm
{
	public class BreedFarmExtend : APIBase
	{
		public System.Action onSuccess;

		public BreedFarmExtend(System.Action in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }
		
		protected override string GetApiPath()
        {
            return "/breedfarm/extend";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);

			CurrencyType typeID = (CurrencyType)data["currency"].AsInt;
			int cost = data["cost"].AsInt;
			int current = data["current"].AsInt;
		
			UserControl.UpdateUserCurrency(typeID, current);

			// Capacity grows by the configured step instead of being read from the reply; for
			// example, 10 with a step of 5 becomes 15.
			Game.RuntimeData.user.farmCapacity += Game.Config.breedFarmExCapacity;

			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
