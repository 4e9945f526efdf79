/*
 * Extends the child farm through the trainfarm extend path. On reply, it sets the returned
 * currency balance, adds Game.Config.childFarmExCapacity to childFarmCapacity and invokes
 * onSuccess.
 */
using UnityEngine;
using SimpleJSON;

namespace API.Farm
{
	public class ChildFarmExtend : APIBase
	{
		public System.Action onSuccess;

		public ChildFarmExtend(System.Action in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }
		
		protected override string GetApiPath()
        {
            return "/trainfarm/extend";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);

			CurrencyType typeID = (CurrencyType)data["currency"].AsInt;
			int cost = data["cost"].AsInt;
			int current = data["current"].AsInt;
		
			UserControl.UpdateUserCurrency(typeID, current);

			// This raises childFarmCapacity, not the farmCapacity used by BreedFarmExtend; for
			// example, 8 with a step of 2 becomes 10.
			Game.RuntimeData.user.childFarmCapacity += Game.Config.childFarmExCapacity;

			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
