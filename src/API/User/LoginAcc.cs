/*
 * Logs in by account name and password and returns the device credentials tied to that account.
 * The reply's "loginData" is copied into a new AccountData passed to onSuccess; nothing is saved
 * here. Error codes reach onFail as raw ints.
 */
using System;
using SimpleJSON;
using Data;
namespace API.User
{
    /// <summary>
    /// アカウントログイン.
    /// </summary>
    public class LoginAcc : APIBase
    {
		public Action<AccountData> onSuccess;
		public Action<int> onFail;
        
		public LoginAcc(string accName, string accPwd, Action<AccountData> in_onSuccess, Action<int> in_onFail)
        {
            onSuccess = in_onSuccess;
            onFail = in_onFail;
            AddParam("account", accName);
            AddParam("password", accPwd);
        }

        protected override string GetApiPath()
        {
            return "/user/ac/login";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // "loginData" is serialised back to text and parsed again before its fields are read.
            string response = JSON.Parse(apiResult)["loginData"].ToString();
            JSONNode jsonNodes = JSON.Parse(response);
			// Only uid, secret, account name and password are filled; saving is left to the
			// callback.
			AccountData user = new AccountData();
			user.uid = (string)jsonNodes["uid"];
			user.secret = (string)jsonNodes["secret"];
			user.accName = (string)jsonNodes["uAccount"];
			user.accPwd = (string)jsonNodes["uPassword"];
			onSuccess(user);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            onFail(errorCode);
        }

    }
}
