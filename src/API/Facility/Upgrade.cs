/*
 * Upgrades the facility for the given training type, which is sent as its integer value. On reply,
 * it sets the user's balance of the returned currency to the server's current amount and then
 * invokes onSuccess.
 */
using UnityEngine;
using SimpleJSON;

namespace API.Facility
{
	public class Upgrade : APIBase
	{
		public System.Action onSuccess;

		public Upgrade(TrainType trainType, System.Action in_onSuccess)
        {
            onSuccess = in_onSuccess;
            AddParam("facilityType", (int)trainType);
        }
		
		protected override string GetApiPath()
        {
            return "/facility/upgrade";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);

			// The currency arrives as an integer and is cast to CurrencyType to choose which
			// balance to update.
			CurrencyType typeID = (CurrencyType)data["currency"].AsInt;
			int cost = data["cost"].AsInt;
			int current = data["current"].AsInt;
		
			UserControl.UpdateUserCurrency(typeID, current);
			
			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
