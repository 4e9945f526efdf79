/*
 * Handles the server's reply to a child farm upgrade: it sets the spent currency from the reply,
 * then raises the local child farm level and capacity, redraws the center panel and runs the
 * caller's callback. The error handler is empty, so it changes nothing.
 */
using UnityEngine;
using SimpleJSON;

namespace API.Farm
{
	/// <summary>
	/// Upgrades the child farm, which uses the "/trainfarm" path.
	/// </summary>
	public class ChildFarmUpgrade : APIBase
	{
		public System.Action onSuccess;

		public ChildFarmUpgrade(System.Action in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }
		
		protected override string GetApiPath()
        {
            return "/trainfarm/upgrade";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);

			CurrencyType typeID = (CurrencyType)data["currency"].AsInt;
			int cost = data["cost"].AsInt;
			int current = data["current"].AsInt;
		
			// The server's "current" value becomes the currency amount; "cost" is not subtracted
			// locally.
			UserControl.UpdateUserCurrency(typeID, current);

			Game.RuntimeData.user.childFarmLV++;
			// Each level adds 3 capacity: 6 becomes 9 after one upgrade.
			Game.RuntimeData.user.childFarmCapacity += Game.Config.UpgradeChildFarmExpandCapacity;

			GameFlow.RefreshCenterPanel(false,false);

			this.onSuccess.Invoke();
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
