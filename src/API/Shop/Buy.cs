/*
 * Buys a shop item through /shop/purchase and sets the reported currency to its returned balance.
 * It grants every entry of the response's items array in a single UpdateUserItem call, then
 * invokes onSuccess.
 */
using GameDefine;
using Data;
using System.Collections.Generic;
using SimpleJSON;

namespace API.Shop
{
    public class Buy : APIBase
    {
        public System.Action onSuccess;

        public Buy(int itemID, System.Action in_onSuccess)
        {
            AddParam("itemID", itemID);
            onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/shop/purchase";
        }

        protected override void OnAPICallback(string apiResult) {
            JSONNode responseNode = JSON.Parse(apiResult);
            CurrencyType _currency = (CurrencyType)responseNode["currency"].AsInt;
            int cost = responseNode["cost"].AsInt;
            // current is the balance after payment and is applied as is, not reduced by cost.
            int current = responseNode["current"].AsInt;

            UserControl.UpdateUserCurrency(_currency, current);

            List<NewItemData> itemList = new List<NewItemData>();
            JSONNode itemNode = responseNode["items"];
            // An empty items array still calls UpdateUserItem, with an empty list.
            for (int i = 0; i < itemNode.Count; i++)
            {
                itemList.Add(new NewItemData(itemNode[i].ToString()));
            }
            UserControl.UpdateUserItem(itemList);
            onSuccess.Invoke();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
