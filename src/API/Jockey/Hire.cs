/*
 * Calls /jockey/hire with no parameters and builds HostJockeyData from the returned jockey. It
 * adds that jockey to hostJockeyDict, sets the reported currency to its returned balance and
 * passes the jockey to onSuccess.
 */
using Data;
using SimpleJSON;

namespace API.Jockey
{
    public class Hire : APIBase
    {
        public System.Action<HostJockeyData> onSuccess;

        public Hire(System.Action<HostJockeyData> in_onSuccess)
        {
            onSuccess = in_onSuccess;
        }

        protected override string GetApiPath()
        {
            return "/jockey/hire";
        }

        protected override void OnAPICallback(string apiResult)
        {
            JSONNode responseNode = JSON.Parse(apiResult);
            var hostJockeyData = new HostJockeyData(responseNode["jockey"].ToString());
            CurrencyType _currency = (CurrencyType)responseNode["currency"].AsInt;
            int cost = responseNode["cost"].AsInt;
            int current = responseNode["current"].AsInt;


            // Add is used rather than the indexer, so a returned ID already in hostJockeyDict
            // throws before the currency update runs.
            Game.RuntimeData.hostJockeyDict.Add(hostJockeyData.ID, hostJockeyData);

            UserControl.UpdateUserCurrency(_currency, current);
            onSuccess.Invoke(hostJockeyData);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
