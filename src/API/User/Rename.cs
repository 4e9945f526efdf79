using System;
using SimpleJSON;
namespace API.User
{
	public class Rename : APIBase
	{
		/// <summary>
		/// 正常完了処理.
		/// </summary>
		public Action onSuccess;
		private string _name;

		/// <summary>
		/// Initializes a new instance of the <see cref="API.User.Rename"/> class.
		/// </summary>
		/// <param name="name">変更する名前.</param>
		/// <param name="in_onSuccess">正常終了時に呼ばれる.</param>
		public Rename(string name, Action in_onSuccess)
		{
			this.onSuccess = in_onSuccess;
			this._name = name;
			AddParam("name", name);
		}

		protected override string GetApiPath()
		{
			return "/user/rename";
		}

		/// <summary>
		/// The name sent in the request is applied locally, then the reply's balance, persisted through UserUpdate.
		/// </summary>
		protected override void OnAPICallback(string apiResult)
		{
			// 更新する.
			Game.RuntimeData.user.name = this._name;
			JSONNode responseNode = JSON.Parse(apiResult);
			UserControl.UpdateUserCurrency((CurrencyType)responseNode["currency"].AsInt, responseNode["current"].AsInt);
			onSuccess ();
		}

		protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
		{
		}
	}
}
