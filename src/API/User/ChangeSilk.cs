using System;
namespace API.User
{
	/// <summary>
	/// シルク変更.
	/// </summary>
    public class ChangeSilk : APIBase
    {
		/// <summary>
		/// 正常完了処理.
		/// </summary>
		public Action onSuccess;
		private int _pID;
		private int _mcID;
		private int _scID;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="silkPatternID">The pattern ID of Silk that want to change it.</param>
		/// <param name="silkMainColorID">The main color ID of Silk that want to change it.</param>
		/// <param name="silkSubColorID">The sub color ID of Silk that want to change it.</param>
		/// <param name="in_onSuccess">正常終了時に呼ばれる.</param>
		public ChangeSilk(int silkPatternID, int silkMainColorID, int silkSubColorID , Action in_onSuccess)
        {
			this.onSuccess = in_onSuccess;
			this._pID = silkPatternID;
			this._mcID = silkMainColorID;
			this._scID = silkSubColorID;
            AddParam("silkPatternID", silkPatternID);
            AddParam("silkMainColorID", silkMainColorID);
            AddParam("silkSubColorID", silkSubColorID);
        }

        protected override string GetApiPath()
        {
            return "/user/silk/change";
        }

        protected override void OnAPICallback(string apiResult)
        {
			// All three IDs are applied together from the values sent, since the response carries
			// no silk data.
			Game.RuntimeData.user.silkPatternID = _pID;
			Game.RuntimeData.user.silkMainColorID = _mcID;
			Game.RuntimeData.user.silkSubColorID = _scID;

			// Unlike ChangeIcon, there is no UserUpdate call here, so only the runtime user object
			// changes.
			onSuccess ();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
