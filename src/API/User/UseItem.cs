/*
 * Starts a training tool. On success it sets the remaining stock of that item to the server's
 * "remain" value and records the tool and its "endTime" on the user.
 */
using System;
using SimpleJSON;
namespace API.User
{
	/// <summary>
	/// 訓練ツールの使用.
	/// </summary>
    public class UseItem : APIBase
    {
		/// <summary>
		/// Kept for the success handler, which needs it for the stock update and the active tool.
		/// </summary>
		private int _itemID;
		/// <summary>
		/// 正常完了処理.
		/// </summary>
		public Action onSuccess;

		/// <summary>
		/// Initializes a new instance of the <see cref="API.User.UseItem"/> class.
		/// </summary>
		/// <param name="itemID">使いたいツールのID.</param>
		/// <param name="in_onSuccess">正常終了時に呼ばれる.</param>
        public UseItem(int itemID, Action in_onSuccess)
        {
            this._itemID = itemID;
            this.onSuccess = in_onSuccess;
            AddParam("itemID", itemID);
        }

        protected override string GetApiPath()
        {
            return "/user/item/use";
        }

        protected override void OnAPICallback(string apiResult)
        {
			JSONNode parse = JSON.Parse(apiResult);

			// 反映
			int remain = parse["remain"].AsInt;
			int endTime = parse["endTime"].AsInt;
			// The count is overwritten with the server's remaining amount instead of being
			// decremented locally.
			UserControl.EditConsumableItem (_itemID, remain);
			Game.RuntimeData.user.trainTool = _itemID;
			Game.RuntimeData.user.toolEndTime = endTime;

			//Callback.
			onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
