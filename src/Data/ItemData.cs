/*
 * Defines item records built from '|' separated text: consumables (GachaItemData also uses this
 * type for gear and accessories), foods and furs. Each parser splits on '|' and reads fields by
 * position. It throws if a required field is missing or a strict int.Parse fails, while most food
 * and fur numeric fields fall back to -1. Clone makes a shallow copy whose value fields, such as
 * count, can change without touching the source.
 */
using UnityEngine;
using Data;
using System.Collections.Generic;

namespace Data
{
    [System.Serializable]
    public class ConsumableItemData : ItemBaseData
    {
        public int type;
        public int subType;
        public string detail;
        public int count;
        public int worldID;
        public string spriteName;
        public string spriteName2;
        public Color color;

        public ConsumableItemData() { }
		
		public ConsumableItemData(string str)
        {
            //ID+"|"+ itemType + "|" + subType + "|" + name + "|" + Detail+ "|"+rank+"|"+spriteName
           
            string[] parseStr = str.Split(new char[] { '|' });
            // Fields 0 to 6 are required, in the order ID, type, subType, name, detail, rank,
            // spriteName; a shorter string throws IndexOutOfRangeException.
            ID = int.Parse(parseStr[0]);
            type = int.Parse(parseStr[1]);
            subType = int.Parse(parseStr[2]);
            name = parseStr[3];
            detail = parseStr[4];
            rank = int.Parse(parseStr[5]);
            spriteName = parseStr[6];
            if (parseStr.Length > 7)
            {
                spriteName2 = parseStr[7];
            }

            // Field 8 is an optional "r,g,b,a" color with 0-255 components: "255,128,0,255"
            // becomes about (1, 0.5, 0, 1) once Color32 converts to Color. Any count other than
            // four leaves color at its default.
            if (parseStr.Length > 8 && !string.IsNullOrEmpty(parseStr[8]))
            {
                string[] colorDatas = parseStr[8].Split(new char[] { ',' });

                if (colorDatas.Length == 4)
                {
                    color = new Color32((byte)int.Parse(colorDatas[0]), (byte)int.Parse(colorDatas[1]), (byte)int.Parse(colorDatas[2]), (byte)int.Parse(colorDatas[3]));
                }
            }
        }

        public ConsumableType consumableType { get { return (ConsumableType)type; } set { type = (int)value; } }

        public override string ToString()
        {
            string str = string.Empty;
            str += "id: " + ID + "|";
            str += "type: " + type + "|";
            str += "subType: " + subType + "|";
            str += "name: " + name + "|";
            str += "detail: " + detail + "|";
            str += "rank: " + rank + "|";
            str += "spriteName: " + spriteName;
            str += "spriteName2: " + spriteName2;
            str += "Color: " + color;
            return str;
        }

        public ConsumableItemData Clone()
        {
            return (ConsumableItemData)this.MemberwiseClone(); ;
        }
    }

    [System.Serializable]
    public class FoodData : ItemBaseData
    {
        public int speed;
        public int stamina;
        public int start;
        public int turn;
        public int gut;
        public int boost;
        public int condition;
        public int tiredness;

        public int count;
        public string spriteName;

        /// <summary>
        /// Cache behind effectDict, filled once on first read and never rebuilt, so later changes
        /// to the stat fields do not show in it.
        /// </summary>
        Dictionary<ItemEffectType, int> _effectDict = new Dictionary<ItemEffectType, int>();

        public FoodData() { }

        public FoodData(string str, int in_count = 0)
        {
            int value = 0;
            string[] parseStr = str.Split(new char[] { '|' });

            ID = int.Parse(parseStr[0]);
            name = parseStr[1];
            // Unparseable stat fields become -1 instead of throwing; ID at field 0 still uses
            // int.Parse and throws, and spriteName comes from field 11.
            rank = int.TryParse(parseStr[2], out value) ? value : -1;
            speed = int.TryParse(parseStr[3], out value) ? value : -1;
            stamina = int.TryParse(parseStr[4], out value) ? value : -1;
            start = int.TryParse(parseStr[5], out value) ? value : -1;
            turn = int.TryParse(parseStr[6], out value) ? value : -1;
            gut = int.TryParse(parseStr[7], out value) ? value : -1;
            boost = int.TryParse(parseStr[8], out value) ? value : -1;
            condition = int.TryParse(parseStr[9], out value) ? value : -1;
            tiredness = int.TryParse(parseStr[10], out value) ? value : -1;

            count = in_count;

            spriteName = parseStr[11];
        }

        public Dictionary<ItemEffectType, int> effectDict
        {
            get
            {
                // Building only while empty keeps repeated reads from calling Add twice with the
                // same key, which would throw.
                if (_effectDict.Count == 0)
                {
                    _effectDict.Add(ItemEffectType.speed, speed);
                    _effectDict.Add(ItemEffectType.stamina, stamina);
                    _effectDict.Add(ItemEffectType.start, start);
                    _effectDict.Add(ItemEffectType.turn, turn);
                    _effectDict.Add(ItemEffectType.gut, gut);
                    _effectDict.Add(ItemEffectType.boost, boost);
                    _effectDict.Add(ItemEffectType.condition, condition);
                    _effectDict.Add(ItemEffectType.tired, tiredness);
                }

                return _effectDict;
            }
        }

        /// <summary>
        /// Shallow copy: the clone shares _effectDict with the original, so both report whichever
        /// stat values filled it first.
        /// </summary>
        public FoodData Clone()
        {
            return (FoodData)this.MemberwiseClone();
        }

        /// <summary>
        /// Writes the fields in the constructor's order and ends with ';'; count is not written.
        /// </summary>
        public override string ToString()
        {
            return ID + "|" + name + "|" + rank + "|" + speed + "|" + stamina + "|" + start + "|" + turn + "|" + gut + "|" + boost + "|" + condition + "|" + tiredness + "|"+ spriteName + ";";
        }
    }

    [System.Serializable]
    public class FurData
    {
        public int ID;
        public bool isSpecial;
        public string name;
        public int rank;

        public int count;
        public string horseIconSpriteName;
        public string horseTextureSpriteName;

        public Color color;

        public FurData() { }

        /// <summary>
        /// Only fields 0 to 5 are read; count and color keep their defaults.
        /// </summary>
        public FurData(string str)
        {
            int value = 0;
            string[] parseStr = str.Split(new char[] { '|' });

            ID = int.Parse(parseStr[0]);
            // A parsed 1 gives false, and any other number or an unparseable field gives true;
            // ToString writes 2 for special and 1 otherwise, which reads back to the same flag.
            isSpecial = int.TryParse(parseStr[1], out value) ? value == 1 ? false : true : true;
            name = parseStr[2];
            rank = int.TryParse(parseStr[3], out value) ? value : -1;
            horseIconSpriteName = parseStr[4];
            horseTextureSpriteName = parseStr[5];
        }

        public FurData Clone()
        {
            return (FurData)this.MemberwiseClone();
        }

        public override string ToString()
        {
            return ID + "|" + (isSpecial ? "2" : "1") + "|" + name + "|" + rank + ";";
        }
    }
}
