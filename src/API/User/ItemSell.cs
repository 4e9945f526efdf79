/*
 * Sells one gear item by its global ID. On success it sets the returned currency balance to the
 * server's "current" value, and removes the gear locally only if userGearDict still holds it.
 */
using System;
using SimpleJSON;
using UnityEngine;
namespace API.User
{
	/// <summary>
	/// アイテム売却.
	/// </summary>
    public class ItemSell : APIBase
    {
        
        /// <summary>
        /// 正常完了処理.
        /// </summary>
        public Action onSuccess;
        private int _gID;

        /// <summary>
        /// Initializes a new instance of the <see cref="API.User.ItemSell"/> class.
        /// </summary>
        /// <param name="gearID">売るアイテムのグローバルID.</param>
        /// <param name="in_onSuccess">正常終了時に呼ばれる.</param>
        public ItemSell(int gearID, Action in_onSuccess)
        {
            // The ID is kept for the success handler; the reply does not echo which gear was sold.
            this._gID = gearID;
            AddParam("gearID", gearID);
            this.onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/jockey/gear/sell";
        }

        protected override void OnAPICallback(string apiResult)
        {
            JSONNode parse = JSON.Parse(apiResult);

			//了承済み
			CurrencyType currency = (CurrencyType)parse ["currency"].AsInt;
			int cost = parse ["cost"].AsInt;
			int current = parse ["current"].AsInt;
			UserControl.UpdateUserCurrency (currency, current);

			Debug.Log (Game.RuntimeData.userGearDict.ContainsKey (_gID));
			// The guard means a gear missing from userGearDict still counts as a successful sale
			// and reaches onSuccess.
			if (Game.RuntimeData.userGearDict.ContainsKey (_gID)) {
				UserControl.SellGear (_gID);
			}

            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
