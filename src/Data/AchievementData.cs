/*
 * Holds one achievement reward entry, created empty or from a pipe-separated line whose first two
 * fields give ID and name; Clone returns a shallow copy, and itemType reads rewardItemtype as an
 * ItemType.
 */
using UnityEngine;
using SimpleJSON;
using System;
namespace Data
{
    [System.Serializable]
    public class AchievementData
    {
        public int ID;
        public string name;
        public int rewardItemtype;
        public int itemID;
        public int itemQty;

        public AchievementData()
        {
        }

        public AchievementData(string str)
        {
            string[] tempString = str.Split(new char[] { '|' });
            // int.Parse throws a FormatException if the first field isn't an integer, and a line
            // without a pipe makes tempString[1] throw.
            ID = int.Parse(tempString[0]);
            name = tempString[1];
        }

        public AchievementData Clone()
        {
            return (AchievementData)this.MemberwiseClone();
        }

        public ItemType itemType
        {
            get
            {
                return (ItemType)rewardItemtype;
            }
        }
    }
}
