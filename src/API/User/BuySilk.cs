/*
 * Unlocks a silk pattern. On success it sets the balance of the returned currency and adds the
 * pattern ID to the user's silkList.
 */
using System;
using SimpleJSON;
namespace API.User
{
	/// <summary>
	/// シルクアンロック.
	/// </summary>
    public class BuySilk : APIBase
    {
		/// <summary>
		/// 正常完了処理.
		/// </summary>
		public Action onSuccess;
		private int _patternID;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="silkPatternID">ロックを解除したいシルクのパターンID.</param>
		/// <param name="in_onSuccess">正常終了時に呼ばれる.</param>
		public BuySilk(int silkPatternID , Action in_onSuccess)
        {
			this.onSuccess = in_onSuccess;
			// Kept so the success handler can record the unlocked pattern, since the reply body is
			// not read for it.
			this._patternID = silkPatternID;
            AddParam("silkPatternID", silkPatternID);
        }

        protected override string GetApiPath()
        {
            return "/user/silk/unlock";
        }

        protected override void OnAPICallback(string apiResult)
        {
			JSONNode parse = JSON.Parse(apiResult);

			CurrencyType currency = (CurrencyType)parse ["currency"].AsInt;
			int cost = parse ["cost"].AsInt;
			int current = parse ["current"].AsInt;
			// The balance is set to the server's "current" value instead of subtracting "cost"
			// locally.
			UserControl.UpdateUserCurrency (currency, current);
			Game.RuntimeData.user.silkList.Add (_patternID);

			onSuccess ();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
