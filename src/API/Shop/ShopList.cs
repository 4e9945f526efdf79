/*
 * Fetches the shop catalogue and rebuilds the six runtime shop lists from the reply's "shop"
 * object. All lists are cleared first, each category array is then converted element by element,
 * and onSuccess runs last. Server errors get only the base class handling.
 */
using System;
using SimpleJSON;
using Data;
namespace API.Shop
{
	/// <summary>
	/// 商品一覧取得.
	/// </summary>
    public class ShopList : APIBase
    {
		/// <summary>
		/// 正常完了処理.
		/// </summary>
		public Action onSuccess;
		/// <summary>
		/// Initializes a new instance of the <see cref="API.Shop.ShopList"/> class.
		/// </summary>
		/// <param name="in_onSuccess">正常終了時に呼ばれる.</param>
        public ShopList(Action in_onSuccess)
        {
			this.onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/shop/list";
        }

        protected override void OnAPICallback(string apiResult)
        {
			// JSONパース
			JSONNode jsonNodes = JSON.Parse(apiResult);
			JSONNode data;

			// ショップデータ取得
			data = jsonNodes["shop"];
			// The lists are cleared before filling, so a repeated call replaces the catalogue
			// instead of appending to it.
			Game.RuntimeData.shopDataList_AP.Clear ();
			Game.RuntimeData.shopDataList_Token.Clear ();
			Game.RuntimeData.shopDataList_Extend.Clear ();
			Game.RuntimeData.shopDataList_Consumable.Clear ();
			Game.RuntimeData.shopDataList_Food.Clear ();
			Game.RuntimeData.shopPackageList.Clear ();


			/// AP
			JSONNode shopAPData = data ["AP"];
			for (int i = 0; i < shopAPData.Count; ++i) {
				// Each array element is serialised back to a JSON string with ToString and parsed
				// again by the ShopItemData constructor; an empty array leaves its list empty.
				Game.RuntimeData.shopDataList_AP.Add (new ShopItemData(shopAPData[i].ToString()) );
			}

			/// Token
			JSONNode shopTokenData = data ["Token"];
			for (int i = 0; i < shopTokenData.Count; ++i) {
				Game.RuntimeData.shopDataList_Token.Add (new ShopItemData (shopTokenData[i].ToString ()));
			}

			// Extend
			JSONNode shopExtendData = data ["Extend"];
			for (int i = 0; i < shopExtendData.Count; ++i) {
				Game.RuntimeData.shopDataList_Extend.Add (new ShopItemData (shopExtendData[i].ToString ()));
			}

			// Consumable
			JSONNode shopConsumableData = data ["Consuable"];
			for (int i = 0; i < shopConsumableData.Count; ++i) {
				Game.RuntimeData.shopDataList_Consumable.Add (new ShopItemData (shopConsumableData[i].ToString ()));
			}

			// Food
			JSONNode shopFoodData = data ["Food"];
			for (int i = 0; i < shopFoodData.Count; ++i) {
				Game.RuntimeData.shopDataList_Food.Add (new ShopItemData (shopFoodData[i].ToString ()));
			}

			// Package
			JSONNode shopPackageData = data ["Package"];
			for (int i = 0; i < shopPackageData.Count; ++i) {
				// Package entries become ShopPackageData, not ShopItemData.
				Game.RuntimeData.shopPackageList.Add (new ShopPackageData (shopPackageData[i].ToString ()));
			}

			// Runs only after all six lists are filled. It is invoked directly, so the constructor
			// argument must not be null.
			onSuccess ();
		}

        /// <summary>
        /// No local handling of server errors.
        /// </summary>
        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
		}
    }
}
