/*
 * Calls /stall/extend with no parameters. On success it grows house capacity by
 * Game.Config.houseExCapacity, sets the reported currency to its returned balance and then invokes
 * onSuccess.
 */
using GameDefine;
using Data;
using SimpleJSON;

namespace API.House
{
    public class Extend : APIBase
    {
        public System.Action onSuccess;

        public Extend(System.Action in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/stall/extend";
        }

        protected override void OnAPICallback(string apiResult)
        {
            // The step comes from Game.Config, not from the response; for example, capacity 10
            // with houseExCapacity 5 becomes 15.
            Game.RuntimeData.user.houseCapacity += Game.Config.houseExCapacity;

            JSONNode responseNode = JSON.Parse(apiResult);
            CurrencyType _currency = (CurrencyType)responseNode["currency"].AsInt;
            int cost = responseNode["cost"].AsInt;
            int current = responseNode["current"].AsInt;

            UserControl.UpdateUserCurrency(_currency, current);
            onSuccess.Invoke();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
