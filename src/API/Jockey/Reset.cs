/*
 * Sends a jockey ID to /jockey/retrain and replaces the cached jockey with the returned one. It
 * sets the reported currency to its returned balance and passes the new jockey to onSuccess.
 */
using GameDefine;
using Data;
using SimpleJSON;

namespace API.Jockey
{
    public class Reset : APIBase
    {
        public System.Action<HostJockeyData> onSuccess;

        public Reset(int jockeyID, System.Action<HostJockeyData> in_onSuccess)
        {
            onSuccess = in_onSuccess;
            AddParam("jockeyID", jockeyID);
        }

        protected override string GetApiPath()
        {
            return "/jockey/retrain";
        }

        protected override void OnAPICallback(string apiResult)
        {
            JSONNode responseNode = JSON.Parse(apiResult);
            var hostJockeyData = new HostJockeyData(responseNode["jockey"].ToString());
            CurrencyType _currency = (CurrencyType)responseNode["currency"].AsInt;
            int cost = responseNode["cost"].AsInt;
            int current = responseNode["current"].AsInt;


            // Indexer assignment replaces an existing entry or adds a missing one. The key is the
            // returned ID, not the requested one.
            Game.RuntimeData.hostJockeyDict[hostJockeyData.ID] = hostJockeyData;

            UserControl.UpdateUserCurrency(_currency, current);
            onSuccess.Invoke(hostJockeyData);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
