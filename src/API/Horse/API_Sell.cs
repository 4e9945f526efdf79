/*
 * Sells one horse through the /horse/sell API call. Once the call succeeds, the horse is dropped
 * from the local horse dictionaries and the balance of the currency named in the response is set.
 * The constructor sends horseID and also keeps it, because the response does not return the ID.
 * OnAPICallback removes the horse, applies the balance and invokes onSuccess last.
 */
using System.Collections.Generic;
using Data;
using SimpleJSON;
using UnityEngine;

namespace API.Horse
{
    public class API_Sell : APIBase
    {
        public System.Action onSuccess;

        private int _hID;
        public API_Sell(int horseID, System.Action in_onSuccess)
        {
            _hID = horseID;
            AddParam("horseID", horseID);
            onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/horse/sell";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // The horse is removed from the breed dictionary if it is there, otherwise from the
            // child dictionary; an ID found in neither leaves both unchanged.
            if (Game.RuntimeData.breedHorseDict.ContainsKey(_hID))
            {
                Game.RuntimeData.breedHorseDict.Remove(_hID);
            }
            else if(Game.RuntimeData.childHorseDict.ContainsKey(_hID))
            {
                Game.RuntimeData.childHorseDict.Remove(_hID);
            }

            JSONNode responseNode = JSON.Parse(apiResult);
            CurrencyType _currency = (CurrencyType)responseNode["currency"].AsInt;
            int cost = responseNode["cost"].AsInt;
            int current = responseNode["current"].AsInt;

            // current is applied as the resulting balance, not as a change to it.
            UserControl.UpdateUserCurrency(_currency, current);
            onSuccess.Invoke();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
