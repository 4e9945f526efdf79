/*
 * Speeds up a child horse through /trainfarm/speedUp and applies the response in order. The
 * returned horse moves from childHorseDict into raceHorseDict. The user field for the reported
 * currency is set to the returned balance. The user is pushed through UserControl.UserUpdate, and
 * onSuccess then receives the new HorseData. The currency is written before UserUpdate so the
 * pushed user already holds the new balance.
 */
using System;
using System.Collections.Generic;
using Data;
using GameDefine;
using SimpleJSON;
using UnityEngine;

namespace API.Horse
{
    public class SpeedUpChild : APIBase
    {
        public Action<HorseData> onSuccess;

        public SpeedUpChild(int horseID, Action<HorseData> in_onSuccess)
        {
            onSuccess = in_onSuccess;
            AddParam("horseID", horseID);
        }

        protected override string GetApiPath()
        {
            return "/trainfarm/speedUp";
        }

        /// <summary>
        /// 處理 API 回傳的結果
        /// </summary>
        protected override void OnAPICallback(string apiResult)
        {
            JSONNode responseNode = JSON.Parse(apiResult);

            HorseData h = new HorseData(responseNode["horse"].ToString());
            //回傳的colt是預期終於變成race的child
            Game.RuntimeData.childHorseDict.Remove(h.ID);
            // Remove does nothing when the ID is absent, but Add throws if the ID is already a
            // race horse, so the callback stops before any currency change.
            Game.RuntimeData.raceHorseDict.Add(h.ID, h);

            int consumeCost = responseNode["cost"].AsInt;
            int currentCurrency = responseNode["current"].AsInt;
            int currency = responseNode["currency"].AsInt;
            // A currency code other than these three changes no field, yet UserUpdate still runs.
            switch ((CurrencyType)currency)
            {
                case CurrencyType.gold:
                    Game.RuntimeData.user.gold = currentCurrency;
                    break;
                case CurrencyType.cash:
                    Game.RuntimeData.user.cash = currentCurrency;
                    break;
                case CurrencyType.token:
                    Game.RuntimeData.user.token = currentCurrency;
                    break;
            }

            UserControl.UserUpdate(Game.RuntimeData.user);

            onSuccess(h);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
