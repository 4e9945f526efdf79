/*
 * Static helpers that turn game enums and IDs into what the UI and race setup need. GetRC_Type
 * builds an enum member name from course, track and distance, then parses it. The item helpers
 * look IDs up in Game.Database dictionaries and return Clone() results, optionally with a
 * quantity, or with a display name and sprite. The currency helpers map currency types to
 * translated names and to the same sprite constants the item helper uses. PlayHorseSFX picks one
 * of seven snort clips at random.
 */
using System;
using UnityEngine;
using Data;

/// <summary>
/// 負責 HorseRacingClub 專案內的東西
/// 一些 Common 方法、屬性、資料…之類
/// </summary>
public class ZALLALOR_Common
{
    // - - - - - - - - - - - - - - - - - - - -
    /** 預設診爆圖 **/
    private const string AP_name = "Icon_Consumables_AP";
    /// <summary>
    /// Shared by the out-parameter GetItemData and GetCurrencySpriteName, so renaming a sprite here
    /// changes both.
    /// </summary>
    private const string Gold_name = "Icon_Gold";
    private const string Cash_name = "Icon_Cash";
    private const string Token_name = "Icon_Token";

    private const string Ticket_Red = "Icon_consumables_LuckyDrawTicket01";
    private const string Ticket_Yellow = "Icon_consumables_LuckyDrawTicket03";
    private const string Ticket_Green = "Icon_consumables_LuckyDrawTicket04";
    private const string Ticket_Blue = "Icon_consumables_LuckyDrawTicket02";
    private const string Ticket_Black = "Icon_consumables_LuckyDrawTicket";
    private const string Ticket_Silver = "Icon_consumables_LuckyDrawTicket06";
    private const string Ticket_Gold = "Icon_consumables_LuckyDrawTicket05";


    /// <summary>
    /// Capacity sprites, used only by the out-parameter GetItemData; Child and Breed capacity share
    /// the farm one.
    /// </summary>
    private const string HouseExtend_name = "Icon_StableExpand";
    private const string FarmExtend_name = "Icon_FarmExpand";
    private const string JockeyExtend_name = "Icon_JockeyExpand";
    // 依據不同賽場，決定比賽的類型
    // ex. 東京場 > 草地場 > 1800 公尺 ：Tokyo_Grass_1800
    // ex. 沙田場 > 草地場 > 1600 公尺 ：ST_Grass_1600
    public static RC_Type GetRC_Type(RaceCourse locale, RaceTrack track, int distance)
    {
        RC_Type type;

        string typeName = string.Empty;
        // Example: JP, Grass, 1800 builds Tokyo_Grass_1800, and HK, Dirt, 1200 builds
        // ST_Dirt_1200.
        switch (locale)
        {
            case RaceCourse.HK: typeName += "ST_"; break;
            case RaceCourse.JP: typeName += "Tokyo_"; break;
            case RaceCourse.EN: typeName += "Ascot_"; break;
            case RaceCourse.OG: typeName += "Glvck_"; break;

        }

        // except Ascot(Grass Only)
        if (locale != RaceCourse.EN)
        {
            // EN skips this switch, so EN with any track and 2400 gives Ascot_2400.
            switch (track)
            {
                case RaceTrack.Grass: typeName += "Grass_"; break;
                case RaceTrack.Dirt: typeName += "Dirt_"; break;
            }
        }

        // The int is appended as decimal text, so the distance must match the enum member's suffix
        // exactly.
        typeName += distance;

        try
        {
            // Enum.Parse here is case sensitive and throws ArgumentException for a name that is no
            // member, such as a distance with no matching entry.
            type = (RC_Type)Enum.Parse(typeof(RC_Type), typeName);
        }
        catch (Exception e)
        {
            // The failure is only logged; callers get RC_Type.NONE and must handle it.
            Debug.LogWarning(e);
            type = RC_Type.NONE;
        }

        return type;
    }

    public static string GetJockeySpriteName(JockeyBaseData baseData)
    {
        var spriteName = string.Empty;

        // Exact type comparison: a subclass of either data type matches neither branch and gets an
        // empty name, and a null baseData throws here.
        if (baseData.GetType() == typeof(GuestJockeyData))
        {
            spriteName = (baseData as GuestJockeyData).spriteName;
        }
        else if (baseData.GetType() == typeof(HostJockeyData))
        {
            // {0:000} pads to three digits: iconID 7 gives SJockey_007, 12 gives SJockey_012, and
            // 1234 stays SJockey_1234.
            spriteName = "SJockey_" + string.Format("{0:000}", (baseData as HostJockeyData).iconID);
        }

        return spriteName;
    }

    public static Texture2D GetHorseSkinTexture(string textureName)
    {
        // Resources.Load takes a path under a Resources folder without an extension and returns
        // null when no Texture2D is found there.
        return Resources.Load<Texture2D>(textureName);
    }

    public static ItemBaseData GetItemData(ItemType itemType, int ID, int qty = -1)
    {
        // Stays null for an ID missing from its dictionary, or for an item type with no case
        // below, such as currencies or horse cards.
        ItemBaseData itemBaseData = null;
        switch (itemType)
        {
            case ItemType.gear:
                if (Game.Database.gearDict.ContainsKey(ID))
                {
                    // The count is written on the Clone() result, not on the dictionary entry.
                    var data = Game.Database.gearDict[ID].Clone();
                    itemBaseData = data;
                    // -1, the default, keeps whatever count the Clone() result carries; gear ID 5
                    // with qty 3 returns that item with count 3.
                    if (qty != -1)
                    {
                        data.count = qty;
                    }
                }
                break;

            case ItemType.accessory:
                if (Game.Database.accessoryDict.ContainsKey(ID))
                {
                    var data = Game.Database.accessoryDict[ID].Clone();
                    itemBaseData = data;
                    if (qty != -1)
                    {
                        data.count = qty;
                    }
                }
                break;

            case ItemType.food:
                if (Game.Database.foodDict.ContainsKey(ID))
                {
                    var data = Game.Database.foodDict[ID].Clone();
                    itemBaseData = data;
                    if (qty != -1)
                    {
                        data.count = qty;
                    }
                }
                break;
            case ItemType.consumable:
                if (Game.Database.consumableItemDict.ContainsKey(ID))
                {
                    var data = Game.Database.consumableItemDict[ID].Clone();
                    itemBaseData = data;
                    if (qty != -1)
                    {
                        data.count = qty;
                    }
                }
                break;
            case ItemType.AP:
                // AP items are read from the same consumable dictionary as the consumable type, so
                // an AP ID must exist there.
                if (Game.Database.consumableItemDict.ContainsKey(ID))
                {
                    var data = Game.Database.consumableItemDict[ID].Clone();
                    itemBaseData = data;
                    if (qty != -1)
                    {
                        data.count = qty;
                    }
                }
                break;

        }
        return itemBaseData;
    }

    public static Data.HorseCardData GetHorseCardData(int ID)
    {
        if (Game.Database.horseCardDict.ContainsKey(ID))
        {
            // Returns null for an unknown ID, so callers must check.
            return Game.Database.horseCardDict[ID].Clone();

        }

        return null;
    }

    /// <summary>
    /// Returns the cloned data only for database-backed types. Capacity, currency and ticket types
    /// return null and fill only the out strings, and an unknown ID leaves both strings empty.
    /// </summary>
    public static object GetItemData(ItemType itemType, int ID, out string itemName, out string spriteName)
    {
        // Both out values start empty so that every path, including an unmatched type, assigns
        // them as C# requires.
        itemName = string.Empty;
        spriteName = string.Empty;
        object o = null;
        switch (itemType)
        {
            case ItemType.gear:
                if (Game.Database.gearDict.ContainsKey(ID))
                {
                    var data = Game.Database.gearDict[ID].Clone();
                    o = data;
                    itemName = data.name;
                    spriteName = data.spriteName;
                }
                break;

            case ItemType.accessory:
                if (Game.Database.accessoryDict.ContainsKey(ID))
                {
                    var data = Game.Database.accessoryDict[ID].Clone();
                    o = data;
					itemName = data.name;
					spriteName = data.spriteName;
				}
				break;

            case ItemType.food:
                if (Game.Database.foodDict.ContainsKey(ID))
                {
                    var data = Game.Database.foodDict[ID].Clone();
                    o = data;
                    itemName = data.name;
                    spriteName = data.spriteName;
                }
                break;
            case ItemType.consumable:
                if (Game.Database.consumableItemDict.ContainsKey(ID))
                {
                    var data = Game.Database.consumableItemDict[ID].Clone();
                    o = data;
                    itemName = data.name;
                    spriteName = data.spriteName;
                }
                break;
            case ItemType.AP:
                if (Game.Database.consumableItemDict.ContainsKey(ID))
                {
                    var data = Game.Database.consumableItemDict[ID].Clone();
                    o = data;
                    itemName = data.name;
                    spriteName = data.spriteName;
                }
                break;

            case ItemType.horseCard:
                if (Game.Database.horseCardDict.ContainsKey(ID))
                {
                    var data = Game.Database.horseCardDict[ID].Clone();
                    o = data;
                    // Casting rank to Rank prints the member name, a dash, then the card name; a
                    // rank with no Rank member prints as its number.
                    itemName = ((Rank)data.rank) + "-" + data.name;
                    // furDict is indexed directly, so a card whose color is missing there throws
                    // KeyNotFoundException.
                    spriteName = Game.Database.furDict[data.color].horseIconSpriteName;
                }
                break;
            // Capacity types get a sprite but no name; Child and Breed capacity fall through to
            // the same farm sprite.
            case ItemType.House_Capacity:
                spriteName = HouseExtend_name;
                break;
            case ItemType.Child_Capacity:
            case ItemType.Breed_Capacity:
                spriteName = FarmExtend_name;
                break;
            case ItemType.Jockey_Capacity:
                spriteName = JockeyExtend_name;
                break;

            case ItemType.gold:
                // Currency and ticket cases use the same translation keys as GetCurrencyName.
                itemName = Translate.T("keyword.gold");
                spriteName = Gold_name;
                break;

            case ItemType.cash:
                itemName = Translate.T("keyword.cash");
                spriteName = Cash_name;
                break;

            case ItemType.token:
                itemName = Translate.T("keyword.token");
                spriteName = Token_name;
                break;

            case ItemType.blackticket:
                itemName = Translate.T("keyword.blackTicket");
                spriteName = Ticket_Black;
                break;
            case ItemType.redticket:
                itemName = Translate.T("keyword.redTicket");
                spriteName = Ticket_Red;
                break;
            case ItemType.blueticket:
                itemName = Translate.T("keyword.blueTicket");
                spriteName = Ticket_Blue;
                break;
            case ItemType.yellowticket:
                itemName = Translate.T("keyword.yellowTicket");
                spriteName = Ticket_Yellow;
                break;
            case ItemType.greenticket:
                itemName = Translate.T("keyword.greenTicket");
                spriteName = Ticket_Green;
                break;
            case ItemType.goldticket:
                itemName = Translate.T("keyword.goldTicket");
                spriteName = Ticket_Gold;
                break;
            case ItemType.silverticket:
                itemName = Translate.T("keyword.silverTicket");
                spriteName = Ticket_Silver;
                break;
        }
        return o;
    }

    public static string GetCurrencyName(CurrencyType curType)
    {
        // Types without a case return the empty string.
        var name = string.Empty;
        switch (curType)
        {
            case CurrencyType.gold: name = Translate.T("keyword.gold"); break;
            case CurrencyType.cash: name = Translate.T("keyword.cash"); break;
            case CurrencyType.token: name = Translate.T("keyword.token"); break;
            case CurrencyType.ticket_black: name = Translate.T("keyword.blackTicket"); break;
            case CurrencyType.ticket_red: name = Translate.T("keyword.redTicket"); break;
            case CurrencyType.ticket_blue: name = Translate.T("keyword.blueTicket"); break;
            case CurrencyType.ticket_yellow: name = Translate.T("keyword.yellowTicket"); break;
            case CurrencyType.ticket_green: name = Translate.T("keyword.greenTicket"); break;
            case CurrencyType.ticket_gold: name = Translate.T("keyword.goldTicket"); break;
            case CurrencyType.ticket_silver: name = Translate.T("keyword.silverTicket"); break;
        }
        return name;
    }

    public static string GetCurrencySpriteName(CurrencyType curType)
    {
        var name = string.Empty;
        // Matches GetCurrencyName case for case, with sprite constants instead of translation
        // keys; unmatched types give the empty string.
        switch (curType)
        {
            case CurrencyType.gold: name = Gold_name; break;
            case CurrencyType.cash: name = Cash_name; break;
            case CurrencyType.token: name = Token_name; break;
            case CurrencyType.ticket_black: name = Ticket_Black; break;
            case CurrencyType.ticket_red: name = Ticket_Red; break;
            case CurrencyType.ticket_blue: name = Ticket_Blue; break;
            case CurrencyType.ticket_yellow: name = Ticket_Yellow; break;
            case CurrencyType.ticket_green: name = Ticket_Green; break;
            case CurrencyType.ticket_gold: name = Ticket_Gold; break;
            case CurrencyType.ticket_silver: name = Ticket_Silver; break;
        }

        return name;
    }

    // 馬的音效
    public static void PlayHorseSFX()
    {
        // The int overload of Random.Range excludes max, so rand is 1 to 7 and each of the seven
        // cases is equally likely.
        var rand = UnityEngine.Random.Range(1, 8);		// int min~max (含小於 max)
        switch (rand)
        {
			case 1: AudioController.PlaySFX(SFX_ID.HorseSnort_01); break;
            case 2: AudioController.PlaySFX(SFX_ID.HorseSnort_02); break;
			case 3: AudioController.PlaySFX(SFX_ID.HorseSnort_04); break;
            case 4: AudioController.PlaySFX(SFX_ID.HorseSnort_05); break;
            case 5: AudioController.PlaySFX(SFX_ID.HorseSnort_06); break;
            case 6: AudioController.PlaySFX(SFX_ID.HorseSnort_07); break;
            case 7: AudioController.PlaySFX(SFX_ID.HorseSnort_08); break;
        }
    }
}
