/*
 * Calls /stall/upgrade. On success it raises houseLV by one, adds
 * Game.Config.UpgradeHouseExpandCapacity to house capacity and sets the reported currency to its
 * returned balance. It then refreshes the center panel and invokes onSuccess last.
 */
using GameDefine;
using Data;
using SimpleJSON;

namespace API.House
{
    public class Upgrade : APIBase
    {
        public System.Action onSuccess;

        public Upgrade(System.Action in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/stall/upgrade";
        }

        protected override void OnAPICallback(string apiResult)
        {
            Game.RuntimeData.user.houseLV++;
            Game.RuntimeData.user.houseCapacity += Game.Config.UpgradeHouseExpandCapacity;

            JSONNode responseNode = JSON.Parse(apiResult);
            CurrencyType _currency = (CurrencyType)responseNode["currency"].AsInt;
            int cost = responseNode["cost"].AsInt;
            int current = responseNode["current"].AsInt;

            UserControl.UpdateUserCurrency(_currency, current);
            // The refresh runs only after the level, capacity and balance have all changed, so the
            // panel shows the upgraded values.
            GameFlow.RefreshCenterPanel(true, false);
            onSuccess.Invoke();
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }

}
