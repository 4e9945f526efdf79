/*
 * Places an auction bid and applies the server's reply to local state. The returned horse goes
 * into the child or breeding dictionary according to its type, and its world ID joins the gallery
 * list. The currency balance is then set, and onSuccess runs last.
 */
using UnityEngine;
using SimpleJSON;
using Data;

namespace API.Auction
{
	public class Bid : APIBase
	{
		public System.Action onSuccess;
		private HorseType _hType;
		private int _productionID;

		public Bid(HorseType horseType, int productionID, System.Action in_onSuccess)
        {
            // The horse type is sent as its integer enum value under the auctionType key.
            AddParam("auctionType", (int)horseType);
			
			AddParam("productID", productionID);

			onSuccess = in_onSuccess;
        }
		
		protected override string GetApiPath()
        {
            return "/auction/bid";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);
			HorseData horseData = new HorseData(data["horse"].ToString());

			// Horses of any type other than Child or Retire are not stored in either dictionary.
			if (horseData.horseType == HorseType.Child)
			{
				Game.RuntimeData.childHorseDict.Add(horseData.ID, horseData);				
			}
			else if (horseData.horseType == HorseType.Retire)
			{
				Game.RuntimeData.breedHorseDict.Add(horseData.ID, horseData);
			}

			GameFlow.RefreshCenterPanel(false);

			// The Contains check keeps each world ID at most once in the gallery list.
			if (!Game.RuntimeData.user.horseGalary.Contains(horseData.worldID))
			{
				Game.RuntimeData.user.horseGalary.Add(horseData.worldID);
			}

			CurrencyType typeID = (CurrencyType)data["currency"].AsInt;
			int cost = data["cost"].AsInt;
			int current = data["current"].AsInt;
		
			// The balance is set to the server's current value rather than reduced by cost
			// locally.
			UserControl.UpdateUserCurrency(typeID, current);
			
			this.onSuccess.Invoke();

		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
