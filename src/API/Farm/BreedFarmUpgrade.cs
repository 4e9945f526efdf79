/*
 * Upgrades the breeding farm. On reply, it sets the returned currency balance, raises farmLV by
 * one and adds Game.Config.UpgradeBreedFarmExpandCapacity to farmCapacity. It then refreshes the
 * center panel and invokes onSuccess.
 */
using UnityEngine;
using SimpleJSON;

namespace API.Farm
{
	public class BreedFarmUpgrade : APIBase
	{
		public System.Action onSuccess;

		public BreedFarmUpgrade(System.Action in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }
		
		protected override string GetApiPath()
        {
            return "/breedfarm/upgrade";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);

			CurrencyType typeID = (CurrencyType)data["currency"].AsInt;
			int cost = data["cost"].AsInt;
			int current = data["current"].AsInt;
		
			UserControl.UpdateUserCurrency(typeID, current);

			// Level and capacity change locally rather than coming from the reply, so they match
			// the server only if each success is applied once.
			Game.RuntimeData.user.farmLV++;
			Game.RuntimeData.user.farmCapacity += Game.Config.UpgradeBreedFarmExpandCapacity;

			// The refresh runs after both fields change, so it reads the new level and capacity.
			GameFlow.RefreshCenterPanel(false,false);

			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
