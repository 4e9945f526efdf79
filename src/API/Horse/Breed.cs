/*
 * Breeds a sire and a dam using a horse card and optional tool items. On reply, it adds the new
 * foal to childHorseDict, takes one of the card and one of each tool from the user's counts,
 * raises breedUsed on both parents and records new achievements. It also grants any action gift,
 * then passes the foal to onSuccess. Unlike most classes here, server errors are forwarded to
 * onException as an APIError.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using Data;

namespace API.Horse
{
	public class Breed : APIBase
	{
		public System.Action<HorseData> onSuccess;
		public System.Action<APIError> onException;
		private int sireID;
		private int damID;
		private int cardID;
		private int[] toolsArray;
		private string tools;


		public Breed(int sireID, int damID, int cardID, int[] tools, System.Action<HorseData> in_onSuccess, System.Action<APIError> in_onException)
        {
            this.onSuccess = in_onSuccess;
            this.onException = in_onException;
            this.sireID = sireID;
            this.damID = damID;
            this.cardID = cardID;
            this.toolsArray = tools;
            // The tool IDs go out as one parameter built by Common.JoinIntArray with a comma,
            // while toolsArray keeps the ints for the per-tool deduction after success.
            this.tools = Common.JoinIntArray(tools, ',');

            AddParam("sireID", this.sireID);
            AddParam("damID", this.damID);
            AddParam("cardID", this.cardID);
            AddParam("tools", this.tools);
        }
		
		protected override string GetApiPath()
        {
			return "/horse/mare/breed";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			JSONNode data = JSON.Parse(apiResult);
			HorseData horseData = new HorseData(data["horse"].ToString());
            Game.RuntimeData.childHorseDict.Add(horseData.ID, horseData);

            // The card count drops by one only when the user holds that card; otherwise nothing is
            // deducted.
            if (Game.RuntimeData.user.horseCardDict.ContainsKey(cardID))
            {
                UserControl.EditHorseCard(cardID, Game.RuntimeData.user.horseCardDict[cardID] - 1);
            }

            
            // Each parent is checked separately, so one missing from breedHorseDict is skipped
            // while the other still has its use counted.
            if (Game.RuntimeData.breedHorseDict.ContainsKey(sireID))
            {
                Game.RuntimeData.breedHorseDict[sireID].breedUsed++;
            }
            if (Game.RuntimeData.breedHorseDict.ContainsKey(damID))
            {
                Game.RuntimeData.breedHorseDict[damID].breedUsed++;
            }
            // One of each listed tool is deducted, and IDs that the user doesn't hold are skipped.
            foreach (int i in toolsArray)
            {
                if (Game.RuntimeData.user.consumableItemDict.ContainsKey(i))
                {
                    UserControl.EditConsumableItem(i, Game.RuntimeData.user.consumableItemDict[i] - 1);
                }
            }

            //new achievement
            int[] newAchievementInts = data["newAchievement"].ToIntArray();
            foreach (int value in newAchievementInts)
            {
				// Zero entries are skipped; every other achievement ID is added with status false.
				if (value!=0)
				{
					Game.RuntimeData.user.achievementStatus.Add(value, false);
				}
            }

			//gift
			if (data["actionGift"]!=null)
			{
				// When present, the action gift is both applied to the user's items and kept in
				// giftList.
				NewItemData newItemData = new NewItemData(data["actionGift"].ToString());
				UserControl.UpdateUserItem(new List<NewItemData>(){newItemData});
				Game.RuntimeData.giftList.Add(newItemData);
			}

			this.onSuccess.Invoke(horseData);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
		{
			// The numeric error code is cast directly to APIError before it reaches the caller.
			onException((APIError)errorCode);
		}
	}
}
