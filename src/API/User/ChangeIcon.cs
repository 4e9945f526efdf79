using System;
namespace API.User
{
	/// <summary>
	/// アイコン変更.
	/// </summary>
    public class ChangeIcon : APIBase
    {
        /// <summary>
        /// 正常完了処理.
        /// </summary>
        public Action onSuccess;
        private int _iconID;

        /// <summary>
        /// Initializes a new instance of the <see cref="API.User.ChangeIcon"/> class.
        /// </summary>
        /// <param name="iconID">Icon I.</param>
        /// <param name="in_onSuccess">正常終了時に呼ばれる.</param>
        public ChangeIcon(int iconID, Action in_onSuccess)
        {
            this._iconID = iconID;
            this.onSuccess = in_onSuccess;
            AddParam("iconID", iconID);
        }

        protected override string GetApiPath()
        {
            return "/user/icon/change";
        }

        /// <summary>
        /// Local state changes only after the server accepts the request; the stored ID is written
        /// and then persisted through UserUpdate before the caller is notified.
        /// </summary>
        protected override void OnAPICallback(string apiResult)
        {
            // 更新する.
            Game.RuntimeData.user.iconID = _iconID;
            UserControl.UserUpdate(Game.RuntimeData.user);
            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
