/*
 * Feeds a quantity of one food to a horse. On reply, it deducts that quantity from the user's
 * stock of that food, records new achievements and grants any action gift, then passes the reply's
 * horse to onSuccess. The horse dictionaries are not updated here.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using Data;

namespace API.Horse
{
	public class Feed : APIBase
	{
		public System.Action<HorseData> onSuccess;
		private int _foodId;
		private int _quantity;

		public Feed(int horseID, int foodID, int quantity, System.Action<HorseData> in_onSuccess)
        {
            onSuccess = in_onSuccess;
			_foodId = foodID;
			_quantity=quantity;

            AddParam("horseID", horseID);
            AddParam("foodID", foodID);
            AddParam("quantity", quantity);
        }
		
		protected override string GetApiPath()
        {
			return "/horse/active/feed";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			// Food ID 1 is left undeducted. Any other food loses the fed quantity before the reply
			// is parsed; for example, a count of 10 fed 3 becomes 7.
			if (_foodId!=1)
			{
				UserControl.EditFood(_foodId, Game.RuntimeData.userfoodDict[_foodId].count-_quantity);
			}
			JSONNode data = JSON.Parse(apiResult);
			HorseData horseData = new HorseData(data["horse"].ToString());

			int[] newAchievementInts = data["newAchievement"].ToIntArray();
            foreach (int value in newAchievementInts)
            {
				// Zero entries are skipped; each other ID is added with status false.
				if (value!=0)
				{
					Game.RuntimeData.user.achievementStatus.Add(value, false);
				}
            }

			//gift
			if (data["actionGift"]!=null)
			{
				// The gift is applied through UpdateUserItem and also recorded in giftList.
				NewItemData newItemData = new NewItemData(data["actionGift"].ToString());
				UserControl.UpdateUserItem(new List<NewItemData>(){newItemData});
				Game.RuntimeData.giftList.Add(newItemData);
			}

			this.onSuccess.Invoke(horseData);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
