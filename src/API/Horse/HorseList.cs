/*
 * Fetches the user's tool items and horse cards from the mare list path. Each tool entry
 * contributes only its itemID, which selects a clone of the matching
 * Game.Database.consumableItemDict entry, and each horse card entry is parsed into HorseCardData.
 * Both lists go to onSuccess, and no runtime state is changed.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using Data;

namespace API.Horse
{
	public class HorseList : APIBase
	{
		public class Result
		{
			public List<ConsumableItemData> consumableItems = new List<ConsumableItemData>();
			public List<HorseCardData> breedCards = new List<HorseCardData>();
		}
		
		public System.Action<Result> onSuccess;

		public HorseList(System.Action<Result> in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }
		
		protected override string GetApiPath()
        {
            return "/horse/mare/list";
        }
		
        protected override void OnAPICallback(string apiResult)
		{
			Result result = new Result();

			JSONNode data = JSON.Parse(apiResult);

			JSONNode consumableItemList = JSON.Parse(data["tool"].ToString());
            for (int i = 0; i < consumableItemList.Count; i++)
            {
                JSONNode itemNode = JSON.Parse(consumableItemList[i].ToString());
                int itemID = itemNode["itemID"].AsInt;

                // Only itemID is read from the entry; every other field of the result comes from
                // the database template.
                result.consumableItems.Add(Game.Database.consumableItemDict[itemID].Clone());
            }

			JSONNode breedCardList = JSON.Parse(data["horseCard"].ToString());
            for (int i = 0; i < breedCardList.Count; i++)
            {
                result.breedCards.Add(new HorseCardData(breedCardList[i].ToString()));
            }

			this.onSuccess.Invoke(result);
		}
		
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject){}
	}
}
