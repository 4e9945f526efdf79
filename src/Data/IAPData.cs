/*
 * Describes an in-app purchase product read by position from a JSON array: ID, name, platform,
 * store product ID, price, quantity and sprite name. platformType casts the stored number to
 * Platform with no range check.
 */
using UnityEngine;
using SimpleJSON;
using Data;

namespace Data
{
    public class IAPData
    {
        public int ID;
        public string productName;
        public int platform;
        public string thirdPartyProductID;
        public int price;
        public int quantity;
        public string spriteName;

        public IAPData() { }

        public IAPData(string jsonStr)
        {
            JSONNode rootNode = JSON.Parse(jsonStr);

            ID = rootNode[0].AsInt;
            productName = (string)rootNode[1];
            platform = rootNode[2].AsInt;
            thirdPartyProductID = (string)rootNode[3];
            price = rootNode[4].AsInt;
            quantity = rootNode[5].AsInt;
            spriteName = (string)rootNode[6];
        }

        public Platform platformType { get { return (Platform)platform; } }
    }
}
