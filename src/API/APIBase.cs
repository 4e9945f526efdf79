/*
 * Base for single server calls. A subclass names its endpoint in GetApiPath, adds parameters
 * through AddParam in its constructor, and the caller then calls Request. Request sends the
 * accumulated parameters as a POST and branches on the response status. A SUCCESS status with a
 * server error code of zero or less goes to OnAPICallback with the raw JSON; a positive code goes
 * to OnAPICallbackException. Every other handled status shows a translated dialog whose only
 * button restarts the game, and no subclass callback runs.
 */
using HTTP;
using UnityEngine;
using System.Security.Cryptography;
namespace API
{
	/// <summary>
	/// API通信の操作を行う基底クラス.
	/// </summary>
	public abstract class APIBase
	{
		/// <summary>
		/// Built on first read of apiURL and then reused, so every AddParam call and every Request
		/// on one instance share a single ApiURL.
		/// </summary>
		private ApiURL _apiURL;

		/// <summary>
		/// 正常終了時の処理.
		/// 返り値に通信結果のJSON文字列が入る.
		/// </summary>
		/// <param name="apiResult">通信結果のJSON文字列.</param>
		protected abstract void OnAPICallback (string apiResult);

		/// <summary>
		/// 異常終了時の処理.
		/// </summary>
		/// <param name="errorCode">エラーコード.</param>
		/// <param name="message">エラーメッセージ.</param>
		/// <param name="errorObject">エラー時ステータス.</param>
		protected abstract void OnAPICallbackException (int errorCode, string message = "", object errorObject = null);

		/// <summary>
		/// Gets the API path.
		/// </summary>
		/// <returns>The API path.</returns>
		protected abstract string GetApiPath ();

        /// <summary>
        /// Should wait ressponse.
        /// </summary>
        protected bool shouldWaitRessponse = true;

		/// <summary>
		/// Subclass constructors call AddParam, which reads apiURL and so calls the overridden
		/// GetApiPath before the subclass constructor body finishes; every shown override returns a
		/// constant string, so none depends on subclass fields.
		/// </summary>
		protected APIBase ()
		{
		}

		/// <summary>
		/// URLを管理する<see cref="HTTP.ApiURL"/>のプロパティ.
		/// </summary>
		protected ApiURL apiURL {
			get {
				// GetApiPath is called once per instance, here, and the method is forced to POST
				// whatever ApiURL defaults to.
				if (_apiURL == null) {
					_apiURL = new ApiURL (GetApiPath ());
					_apiURL.method = ApiURL.Method.POST;
				}
				return _apiURL;
			}
		}

		/// <summary>
		/// APIにリクエストパラメータを渡すメソッド.
		/// </summary>
		/// <param name="key">string型でリクエストパラメータのKeyを指定する.</param>
		/// <param name="value">object型でリクエストパラメータのValueを指定する.</param>
		protected void AddParam(string key, object value)
		{
			// Parameters accumulate on the cached URL, so calling Request again resends the same
			// set.
			apiURL.AddParams (key, value);
		}

		/// <summary>
		/// API通信を使用する際に呼ばれるメソッド.
		/// </summary>
		/// <param name="haveWaitingDialog">通信が正常に完了しない際、
		/// 通信中ダイアログを表示しておくかどうか.</param>
		public virtual void Request (bool haveWaitingDialog = true, bool autoHandleError = true) {
			// autoHandleError only affects the server-error branch; haveWaitingDialog and
			// shouldWaitRessponse are passed through to ApiRequest.Send unchanged.
			ApiRequest.Send(
				apiURL,
				(apiResponse) => {
					switch (apiResponse.apiStatus){
					case ApiStatus.ERROR:
						//HTTPの通信がエラーだった場合
						ActionFail(apiResponse.apiResult);
						break;
					case ApiStatus.SUCCESS:
						//HTTPの通信が正常に完了した場合
						ApiJsonClass.Response.ErrorResult result = new ApiJsonClass.Response.ErrorResult (apiResponse.apiResult);
						// The success body is parsed once as ErrorResult only to read errorCode.
						// For example, code 0 reaches OnAPICallback, while code 4 reaches
						// OnAPICallbackException(4), which BindAcc casts to Error.wrong.
						if (result.errorCode <= 0) {
							//正常に完了（サーバーのメソッドが正しく実行された場合）
							OnAPICallback (apiResponse.apiResult);
						} else {
							//通信自体は成功したが、サーバーのメソッドが異常終了した場合
							Debugger.Log ("[API Error]" + ToString () + " || Code: " + result.errorCode + " || Message: " + result.errorMessage);
							// The error dialog is shown before the subclass callback, and the
							// callback runs whether or not the dialog was shown.
							if (autoHandleError) {
								DialogController.Show (DialogTemplete.GetAPIExceptionDialogSetting (result.errorCode, result.errorMessage));
							}
							// errorObject is always null on this path.
							OnAPICallbackException (result.errorCode
								, result.errorMessage
								, null
							);
						}
						break;
					case ApiStatus.PARAMS_ERROR:
						//通信でパラメータの送受で不正が見つかった場合
						ParamMissing(apiResponse.apiResult);
						break;
					case ApiStatus.NOT_SYNC:
						//起動中のアプリとサーバーまたはマスタの整合性が取れてない場合
						NotSync();
						break;
					case ApiStatus.SESSION_ERROR:
						//セッションの利用可能期間が過ぎた場合
						SessionFail();
						break;
					case ApiStatus.API_NOT_FINISH:
						//短時間の間に複数回APIをコールしている不正が疑われる場合
						ApiNotFinish();
						break;
					case ApiStatus.JSON_FAIL:
						//パースするデータが壊れている場合
						JSONFail(apiResponse.apiResult);
						break;
					}
				},
				haveWaitingDialog,
				shouldWaitRessponse
			);
		}

		/// <summary>
		/// The raw apiResult text is shown as the dialog content.
		/// </summary>
		private void ActionFail(string text)
		{
			DialogSetting dialogSetting = new DialogSetting ();
			dialogSetting.title = Translate.T ("error.apireject.title");
			dialogSetting.content = text;
			dialogSetting.AddButton (Translate.T ("keyword.restart"), () => {
				//再起動
				GameFlow.RestartGame ();
			});
			DialogController.Show (dialogSetting);
		}

		/// <summary>
		/// The dialog gets a title and the restart button but no content.
		/// </summary>
		private void ParamMissing(string text)
		{
			DialogSetting dialogSetting = new DialogSetting ();
			dialogSetting.title = Translate.T ("error.parammissing.title");
			dialogSetting.AddButton (Translate.T ("keyword.restart"), () => {
				//再起動
				GameFlow.RestartGame ();
			});
			DialogController.Show (dialogSetting);
		}

		private void JSONFail(string text)
		{
			DialogSetting dialogSetting = new DialogSetting ();
			dialogSetting.title = Translate.T ("error.json.title");
			dialogSetting.content = text;
			dialogSetting.AddButton (Translate.T ("keyword.restart"), () => {
				//再起動
				GameFlow.RestartGame ();
			});
			DialogController.Show (dialogSetting);
		}

		private void SessionFail()
		{
			// The stored session is cleared before the dialog is shown: an AccountData with an
			// empty session is saved and the session PlayerPrefs key is deleted. The clear
			// therefore holds even if the player never presses restart.
			var acc = new AccountData ();
			acc.session = string.Empty;
			PlayerPrefs.DeleteKey (AccountData.session_PPKey);
			acc.SaveToPPs ();
			DialogSetting dialogSetting = new DialogSetting ();
			dialogSetting.title = Translate.T ("error.session.title");
			dialogSetting.content = Translate.T ("error.session.message");
			dialogSetting.AddButton (Translate.T ("keyword.restart"), () => {
				//再起動
				GameFlow.RestartGame ();
			});
			DialogController.Show (dialogSetting);
		}

		/// <summary>
		/// Nots the sync.
		/// </summary>
		protected void NotSync()
		{
			// This handler is protected, unlike the others, so subclasses can show the same
			// out-of-sync dialog themselves.
			DialogSetting dialogSetting = new DialogSetting ();
			dialogSetting.title = Translate.T ("error.notsync.title");
			dialogSetting.content = Translate.T ("error.notsync.message");
			dialogSetting.AddButton (Translate.T ("keyword.restart"), () => {
				//再起動
				GameFlow.RestartGame ();
			});
			DialogController.Show (dialogSetting);
		}

		private void ApiNotFinish()
		{
			DialogSetting dialogSetting = new DialogSetting ();
			dialogSetting.title = Translate.T ("error.callingtoofast.title");
			dialogSetting.content = Translate.T ("error.callingtoofast.message");
			dialogSetting.AddButton (Translate.T ("keyword.restart"), () => {
				//再起動
				GameFlow.RestartGame ();
			});
			DialogController.Show (dialogSetting);
		}
	}
}
