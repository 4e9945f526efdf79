/*
 * Describes an auctioned horse with its rank, currency, cost and limit flag; the nested product
 * object is serialized back to text and parsed by HorseData.
 */
using UnityEngine;
using SimpleJSON;

namespace Data
{
    public class AuctionProductData
    {
        public HorseData horseData;
        public int rank;
        public int currency;
        public int cost;
        public bool limit;

        public AuctionProductData() { }

        public AuctionProductData(string apiJson)
        {
            JSONNode rootNode = JSON.Parse(apiJson);

            horseData = new HorseData(rootNode["product"].ToString());
            rank = rootNode["itemRank"].AsInt;
            currency = rootNode["currency"].AsInt;
            cost = rootNode["cost"].AsInt;
            limit = rootNode["limit"].AsBool;
        }
    }
}
