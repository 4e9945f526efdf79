using System;
using System.Collections.Generic;
using SimpleJSON;
namespace API.User
{
	/// <summary>
	/// ガチャ.
	/// </summary>
    public class Gacha : APIBase
    {
        /// <summary>
        /// 正常完了処理.
        /// </summary>
        public Action<List<Data.GachaItemData>> onSuccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="API.User.Gacha"/> class.
        /// </summary>
        /// <param name="luckyDrawID">Lucky draw I.</param>
        /// <param name="isPackage">If set to <c>true</c> is package.</param>
        /// <param name="in_onSuccess">正常終了時に呼ばれる.</param>
        public Gacha(int luckyDrawID, bool isPackage, Action<List<Data.GachaItemData>> in_onSuccess)
        {
			AddParam("luckyDrawID", luckyDrawID);
			AddParam("isPackage", isPackage);
			this.onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/user/luckydraw/draw";
        }

        protected override void OnAPICallback(string apiResult)
        {
			JSONNode parse = JSON.Parse(apiResult);

			// アイテム反映
			List<Data.GachaItemData> items = new List<Data.GachaItemData>();
			// AsArray on a missing or non-array "items" node may yield null, so Count would then
			// fail.
			JSONArray itemArr = parse["items"].AsArray;
			for(int i=0;i<itemArr.Count;i++){
				items.Add (new Data.GachaItemData (itemArr [i].ToString ()));
			}
			// The items are granted before the currency is applied, and the same list is passed to
			// onSuccess for display.
			UserControl.UpdateUserItem (items);

			// コスト反映
			CurrencyType currency = (CurrencyType)parse ["currency"].AsInt;
			int cost = parse ["cost"].AsInt;
			int current = parse ["current"].AsInt;
			// "current" is the new balance after the draw. "cost" is read but not applied.
			UserControl.UpdateUserCurrency (currency, current);

			// Callback.
			onSuccess(items);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
