/*
 * Calls /jockey/extend. On success it sets the reported currency to its returned balance, raises
 * jockeyCapacity by Game.Config.jockeyExCapacity and invokes onSuccess.
 */
using GameDefine;
using Data;
using SimpleJSON;

namespace API.Jockey
{
    public class JockeyExtend : APIBase
    {
        public System.Action onSuccess;

        public JockeyExtend(System.Action in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/jockey/extend";
        }

        protected override void OnAPICallback(string apiResult)
        {
            JSONNode responseNode = JSON.Parse(apiResult);
            CurrencyType _currency = (CurrencyType)responseNode["currency"].AsInt;
            int cost = responseNode["cost"].AsInt;
            int current = responseNode["current"].AsInt;

            UserControl.UpdateUserCurrency(_currency, current);
            // The step comes from config, not from the response; for example, capacity 3 with
            // jockeyExCapacity 1 becomes 4.
            Game.RuntimeData.user.jockeyCapacity += Game.Config.jockeyExCapacity;
            onSuccess.Invoke();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
