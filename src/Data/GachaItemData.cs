/*
 * Represents one lucky-draw reward read from a five-element JSON array, resolved against
 * Game.Database. GetData picks the item dictionary that matches the reward's type and returns a
 * copy whose count is set to the reward quantity. GetHorseCardData looks the ID up among horse
 * cards instead. Both return null when the ID is not in the table they use.
 */
using UnityEngine;
using SimpleJSON;
using Data;

namespace Data
{
    public class GachaItemData
    {
        public int ID;
        public int type;
        public int rank;
        public int quantity;    //갯수
        public int worldID;

        public GachaItemData(string jsonStr)
        {
            JSONNode rootNode = JSON.Parse(jsonStr);

            // Positions are fixed: 0 ID, 1 type, 2 rank, 3 quantity, 4 worldID.
            ID = rootNode[0].AsInt;
            type = rootNode[1].AsInt;
            rank = rootNode[2].AsInt;
            quantity = rootNode[3].AsInt;
            worldID = rootNode[4].AsInt;
        }

        public ItemType itemType { get { return (ItemType)type; } }

        public ItemBaseData GetData()
        {
            ItemBaseData returnData = null;

            // Any type other than gear, accessory, food or consumable matches no case and returns
            // null.
            switch (itemType)
            {
                case ItemType.gear:

                    if (Game.Database.gearDict.ContainsKey(ID))
                    {
                        // Cloning first means setting count changes only the copy, never the
                        // shared database entry.
                        ConsumableItemData gearData = Game.Database.gearDict[ID].Clone();
                        gearData.count = quantity;

                        returnData = gearData;
                    }
                    break;
                case ItemType.accessory:
                    if (Game.Database.accessoryDict.ContainsKey(ID))
                    {
                        ConsumableItemData accessoryData = Game.Database.accessoryDict[ID].Clone();
                        accessoryData.count = quantity;

                        returnData = accessoryData;
                    }
                    break;
                case ItemType.food:
                    if (Game.Database.foodDict.ContainsKey(ID))
                    {
                        FoodData foodData = Game.Database.foodDict[ID].Clone();
                        foodData.count = quantity;

                        returnData = foodData;
                    }
                    break;
                case ItemType.consumable:
                    if (Game.Database.consumableItemDict.ContainsKey(ID))
                    {
                        ConsumableItemData consumableData = Game.Database.consumableItemDict[ID].Clone();
                        consumableData.count = quantity;

                        returnData = consumableData;
                    }
                    break;
            }

            return returnData;
        }

        public HorseCardData GetHorseCardData()
        {
            // Ignores itemType: any ID present in horseCardDict yields a copy.
            return Game.Database.horseCardDict.ContainsKey(ID) ? Game.Database.horseCardDict[ID].Clone() : null;
        }

        public override string ToString()
        {
            return "ID: " + ID + ",type: " + type + ",rank: " + rank + ",quantity: " + quantity + ",worldID: " + worldID;
        }
    }
}
