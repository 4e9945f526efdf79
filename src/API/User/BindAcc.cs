/*
 * Binds the device's uid and secret to an account name and password. Positive server error codes
 * reach onException cast to Error.
 */
using System;
using SimpleJSON;
using Data;
namespace API.User
{
    /// <summary>
    /// CreateAcc + LoginAcc
    /// </summary>
    public class BindAcc : APIBase
    {
        public Action onSuccess = null;
        public Action<Error> onException;
        public bool isBindAcc;
        public BindAcc(string accName, string accPwd, Action in_onSuccess,  Action<Error> in_onException)
        {
            onSuccess = in_onSuccess;
            onException = in_onException;
            var user = new AccountData();
            // uid and secret are read from a new AccountData when the object is constructed, not
            // when Request is called.
            AddParam("uid", user.uid);
            AddParam("secret", user.secret);
            AddParam("account", accName);
            AddParam("password", accPwd);
        }

        protected override string GetApiPath()
        {
            return "/user/ac/bind";
        }

        protected override void OnAPICallback(string apiResult)
        {
            onSuccess();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
            onException((Error)errorCode);
        }

        public enum Error
        {
            /// <summary>
            /// Numbering starts at 4, so accountExist is 5 and invalid is 6; any other code becomes
            /// an unnamed Error value.
            /// </summary>
            wrong = 4,
            accountExist,
            invalid
        }
    }
}
