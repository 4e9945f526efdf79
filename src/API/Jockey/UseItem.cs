/*
 * Uses a consumable item on a jockey through /jockey/item/use. It sets that item's count to the
 * returned remainder, replaces the cached jockey with the returned one and passes the jockey to
 * onSuccess.
 */
using Data;
using SimpleJSON;

namespace API.Jockey
{
    public class UseItem : APIBase
    {
        public System.Action<HostJockeyData> onSuccess;
        int _jID;
        int _itemID;

        public UseItem(int jockeyID, int itemID, System.Action<HostJockeyData> in_onSuccess)
        {
            _jID = jockeyID;
            _itemID = itemID;
            onSuccess = in_onSuccess;
            AddParam("jockeyID", jockeyID);
            AddParam("itemID", itemID);
        }

        protected override string GetApiPath()
        {
            return "/jockey/item/use";
        }

        protected override void OnAPICallback(string apiResult)
        {
            JSONNode responseNode = JSON.Parse(apiResult);
            int remain = responseNode["remain"].AsInt;
            var hostJockeyData = new HostJockeyData(responseNode["jockey"].ToString());

            // remain is the count left after use and is set directly rather than decremented; for
            // example, remain 2 leaves the item at 2.
            UserControl.EditConsumableItem(_itemID, remain);
            // The key is the ID from the response; indexer assignment adds the jockey if it was
            // not cached.
            Game.RuntimeData.hostJockeyDict[hostJockeyData.ID] = hostJockeyData;
            onSuccess(hostJockeyData);
        }

        protected override void OnAPICallbackException(int errorCode, string message, object errorObject)
        {
        }
    }
}
