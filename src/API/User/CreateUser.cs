using System;
using SimpleJSON;
namespace API.User
{
	/// <summary>
	/// ユーザー作成.
	/// </summary>
	public class CreateUser : APIBase
	{
		/// <summary>
		/// 正常完了処理.
		/// </summary>
		public Action<Result> onSuccess;
		public Action<APIError> onFail;


		/// <summary>
		/// Initializes a new instance of the <see cref="API.User.CreateUser"/> class.
		/// </summary>
		/// <param name="name">ユーザー名.</param>
		/// <param name="in_onSuccess">正常終了時に呼ばれる.</param>
		/// <param name="in_onFail">異常終了時に呼ばれる.</param>
		public CreateUser(string name, Action<Result> in_onSuccess , Action<APIError> in_onFail)
		{
			this.onSuccess = in_onSuccess;
			this.onFail = in_onFail;
			AddParam("name", name);
		}

		protected override string GetApiPath()
		{
			return "/user/newAccount";
		}

		protected override void OnAPICallback(string apiResult)
		{
			Result result = new Result ();

			// JSONパース
			JSONNode jsonNodes = JSON.Parse(apiResult);

			// シクレットの更新
			result.uid = (string)jsonNodes ["uid"];
			result.secret = (string)jsonNodes ["secret"];

			onSuccess(result);
		}
			
		protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
		{
			// The raw code is cast to APIError, and only not_enough_space (32) is named.
			onFail ((APIError)errorCode);
		}

		/// <summary>
		/// Result.
		/// </summary>
		public class Result
		{
			public string uid;
			public string secret;
		}
	}
}
