/*
 * Parses a lucky-draw entry, taking its scalar settings from named keys. Each element of the
 * luckyDrawItem array is serialized back to text and handed to GachaItemData, so itemList keeps
 * the array's order. The currency and type properties are casts of the stored integers.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using Data;

namespace Data
{
    public class GachaData
    {
        public int ID;
        public string title;
        public int type;
        public int currency;
        public int cost;
        public int costTen;
        public int endTime;
        public int priority;
        public List<GachaItemData> itemList = new List<GachaItemData>();

        public GachaData(string jsonStr)
        {
            JSONNode root = JSON.Parse(jsonStr);

            ID = root["luckyDrawID"].AsInt;
            title = (string)root["ldTitle"];
            type = root["ldType"].AsInt;
            currency = root["ldCurrency"].AsInt;
            cost = root["ldCost"].AsInt;
            costTen = root["ldCostTen"].AsInt;
            endTime = root["endTime"].AsInt;
            priority = root["priority"].AsInt;

            JSONNode itemListNode = root["luckyDrawItem"];

            for (int i = 0; i < itemListNode.Count; i++)
            {
                itemList.Add(new GachaItemData(itemListNode[i].ToString()));
            }
        }

        /// <summary>
        /// The casts do no range check: a number with no matching enum member still produces a
        /// value of that enum type.
        /// </summary>
        public CurrencyType currencyType { get { return (CurrencyType)currency; } }
        public GachaType gachaType { get { return (GachaType)type; } }
    }
}
