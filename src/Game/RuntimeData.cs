/*
 * Holds the session's client-side state as static fields: the logged-in user, owned horses, items
 * and gear, mail, shop catalogues, and the current race and bet. Item dictionaries hold cloned
 * Database entries keyed by catalogue ID. Gear is keyed by its worldID, so one catalogue item can
 * appear many times. The translation table loads lazily from TranslationAsset the first time it is
 * read. ClearAll resets everything by clearing each collection and then calling the four narrower
 * Clear methods, which can also be called alone to drop only temp, race, shop or gameplay state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;

namespace Game
{
    public class RuntimeData
    {
        /// <summary>
        /// Backing store for translationDict. An empty dictionary means it is not loaded yet, which
        /// is why ClearAll empties it to force a reload on the next read.
        /// </summary>
        private static Dictionary<string, string> _translationDict = new Dictionary<string, string>();
        public static Dictionary<string, string> translationDict
        {
            get
            {
                // Loads only while empty. If the asset has no keys, the dictionary stays empty and
                // the asset is loaded again on every read. Add throws on a duplicate key. The loop
                // indexes key and zh with the same i, so zh must have at least as many entries as
                // key.
                if (_translationDict.Count == 0)
                {
                    TranslationAsset ta = TranslationAsset.Load();
                    for (int i = 0; i < ta.key.Count; i++)
                    {
                        _translationDict.Add(ta.key[i], ta.zh[i]);
                    }
                }
                return _translationDict;
            }
        }


        /// <summary>
        /// Holds one cloned HorseCardData per owned copy, rebuilt by RenewHorseCardList from
        /// user.horseCardDict, so a card owned twice appears twice.
        /// </summary>
        public static List<HorseCardData> horseCardList = new List<HorseCardData>();

        /// <summary>
        /// Null until login and again after ClearAll. UserControl reads it through its own user
        /// property.
        /// </summary>
        public static User user = null;
        public static bool firstLogin = false;
        public static bool isDeferFirstLogin = false;
        public static int keepLogin = 0;
        public static int dailyUpdateCounter = 0;
        public static int dailyUpdateTimeStamp = -1;
	    public static List<NewItemData> dailyLoginItem = new List<NewItemData>();

        public static Dictionary<int, HorseData> raceHorseDict = new Dictionary<int, HorseData>();   //for race 1-1
        public static Dictionary<int, HorseData> breedHorseDict = new Dictionary<int, HorseData>();  //for breed 2-1/2-2
        public static Dictionary<int, HorseData> childHorseDict = new Dictionary<int, HorseData>();  //for child 1-3/1-4

        public static List<MailData> mailList = new List<MailData>();
        public static List<MailData> mailRewardList = new List<MailData>();
        public static List<AdHocData> adhocList = new List<AdHocData>();
        public static AdHocData gachaAdhoc = null;
        public static List<AdHocData> eventAdhocList = new List<AdHocData>();
        public static AdHocData shopAdhoc = null;
        public static List<RaceEventBase> endEventList = new List<RaceEventBase>();
        public static Dictionary<int, AchievementData> achievementDict = new Dictionary<int, AchievementData>();

        public static List<AnnouncementData> announcementList = new List<AnnouncementData>();

        //rework20151123
        public static Dictionary<int, JockeySilkData> jockeySilkDict = new Dictionary<int, JockeySilkData>();
        public static Dictionary<int, HostJockeyData> hostJockeyDict = new Dictionary<int, HostJockeyData>();
        public static Dictionary<int, GuestJockeyData> guestJockeyDict = new Dictionary<int, GuestJockeyData>();
        /// <summary>
        /// Owned food keyed by food ID. Each value is a Database clone whose count field mirrors
        /// user.foodDict, and UserControl.EditFood keeps the two in step.
        /// </summary>
        public static Dictionary<int, FoodData> userfoodDict = new Dictionary<int, FoodData>();
        /// <summary>
        /// Consumables and accessories follow the same pattern as userfoodDict, kept in step by
        /// EditConsumableItem and EditAccessory.
        /// </summary>
        public static Dictionary<int, ConsumableItemData> userConsumableItemDict = new Dictionary<int, ConsumableItemData>();
        public static Dictionary<int, ConsumableItemData> userAccessoryDict = new Dictionary<int, ConsumableItemData>();
        //改修20160121
        public static Dictionary<int, ConsumableItemData> userGearDict = new Dictionary<int, ConsumableItemData>();
        //Gear worldID / Jockey ID
        public static Dictionary<int, int> userGearUsedDict = new Dictionary<int, int>();
        /// <summary>
        /// Pending gift items; only ClearTempData empties it here.
        /// </summary>
        public static List<NewItemData> giftList = new List<NewItemData>();
        public static int newHorseSkillID = -1;
        public static bool newJockeySkill = false;
        public static bool isJockeyLvUp = false;
        public static bool isOwnerLvUp = false;


        //Shop
        public static List<ShopItemData> shopDataList_AP = new List<ShopItemData>();
        public static List<ShopItemData> shopDataList_Token = new List<ShopItemData>();
        public static List<ShopItemData> shopDataList_Extend = new List<ShopItemData>();
        public static List<ShopItemData> shopDataList_Consumable = new List<ShopItemData>();
        public static List<ShopItemData> shopDataList_Food = new List<ShopItemData>();
        public static List<ShopPackageData> shopPackageList = new List<ShopPackageData>();
        public static List<GachaData> gachaList = new List<GachaData>();
        public static List<IAPData> iapGoldList = new List<IAPData>();

        /// <summary>
        /// 赛场
        /// </summary>
        public static bool haveToRenewRaceList = true;
        public static WeatherType weather = WeatherType.NONE;
        public static List<int> betList = new List<int>();  //bet
        public static float betRatio = 0;           //ratio
        public static int betAmmount = 0;           //amount
        public static bool raceIsEvent = false;     //race or event
        public static RaceEventType raceEventType = RaceEventType.NONE;     //eventType
        public static RaceEventEP raceEventEP = null;
        public static RaceEventCoop raceEventCoop = null;
        public static RaceEventTeam_2p raceEventTeam_2p = null;
        public static RaceEventTeam_4p raceEventTeam_4p = null;

        public static float myBestRecord = 0;
        public static string raceWorldRecordHorse = string.Empty;
        public static float raceWorldRecord = 0;
        public static AttendHorse currentEntry = null;
        /// <summary>
        /// Race entrants keyed by int, emptied by ClearGamePlayData together with the other
        /// current-race state.
        /// </summary>
        public static Dictionary<int, AttendHorse> attendHouseDict = new Dictionary<int, AttendHorse>();
        public static RaceData currentRace = null;
        public static Dictionary<int, RaceRecord> raceRecordDict = new Dictionary<int, RaceRecord>();
        public static RacePrize racePrize = null;

        /// <summary>
        /// 龙虎榜
        /// </summary>
        public static string myBestRecordHorse = string.Empty;
        public static string raceWorldRecordOwner = string.Empty;

        /// <summary>
        /// Rebuilds horseCardList from scratch. IDs missing from Database.horseCardDict are
        /// skipped, and every other ID adds as many clones as its owned count. For example, {5: 2,
        /// 7: 1} gives three cards. Requires user to be set.
        /// </summary>
        public static void RenewHorseCardList()
        {
            horseCardList.Clear();
            foreach (KeyValuePair<int, int> item in user.horseCardDict)
            {
                if (Database.horseCardDict.ContainsKey(item.Key))
                {
                    for (int i = 0; i < item.Value; i++)
                    {
                        var card = Database.horseCardDict[item.Key].Clone();
                        horseCardList.Add(card);
                    }
                }
            }
        }

        /// <summary>
        /// Collapses owned gear, where each worldID is a separate entry, into one entry per
        /// catalogue ID whose count is the number of pieces sharing that ID. The count is written
        /// onto a gear object that is stored in userGearDict, not onto a copy. An empty
        /// userGearDict returns an empty list.
        /// </summary>
        public static List<ConsumableItemData> AllGearListWithCount()
        {
            // Sorting by subType, then ID, groups equal IDs together so they can be counted in one
            // pass.
            List<ConsumableItemData> results = userGearDict.Values.OrderBy(gear => gear.subType).ThenBy(gear => gear.ID).ToList();
            List<ConsumableItemData> resultList = new List<ConsumableItemData>();
            int id = -1;
            int count = 0;
            if (results.Count > 0)
            {
                id = results[0].ID;
                // Runs one step past the end, so i == results.Count acts as a sentinel that
                // flushes the last run. Trace for IDs [3, 3, 8]: at i=0 and i=1 count reaches 2;
                // at i=2 the ID 8 differs, so results[1] is emitted with count 2 and counting
                // restarts; at i=3 results[2] is emitted with count 1.
                for (int i = 0; i < results.Count + 1; i++)
                {
                    if ((i == results.Count) || (id != results[i].ID))
                    {
                        // The last element of the finished run stands for the whole group. i is
                        // never 0 here, because id starts as results[0].ID and the first step
                        // never flushes.
                        var item = results[i - 1];
                        item.count = count;
                        resultList.Add(item);
                        if (i < results.Count)
                        {
                            id = results[i].ID;
                            // Reset to 0 rather than 1 because the count++ below counts the
                            // element that starts the new run.
                            count = 0;
                        }
                    }
                    count++;
                }
            }
            return resultList;
        }

        /// <summary>
        /// Clears every collection in place rather than replacing it, so code still holding a
        /// reference to one of these lists sees it empty.
        /// </summary>
        public static void ClearAll()
        {
            _translationDict.Clear();
            horseCardList.Clear();

            user = null;
            firstLogin = false;
            isDeferFirstLogin = false;
            keepLogin = 0;
            dailyUpdateCounter = -1;
            dailyUpdateTimeStamp = -1;
            dailyLoginItem.Clear();
            raceHorseDict.Clear();
            breedHorseDict.Clear();
            childHorseDict.Clear();
            mailList.Clear();
            mailRewardList.Clear();
            adhocList.Clear();
            gachaAdhoc = null;
            eventAdhocList.Clear();
            shopAdhoc = null;
            endEventList.Clear();
            achievementDict.Clear();
            announcementList.Clear();
            jockeySilkDict.Clear();
            guestJockeyDict.Clear();
            hostJockeyDict.Clear();
            userfoodDict.Clear();
            userConsumableItemDict.Clear();
            userAccessoryDict.Clear();
            userGearDict.Clear();
            userGearUsedDict.Clear();

            // These calls touch disjoint fields, so their order does not affect the result.
            ClearTempData();
            ClearRaceTempData();
            ClearShopData();
            ClearGamePlayData();
        }

        /// <summary>
        /// Drops only the pending gift items.
        /// </summary>
        public static void ClearTempData()
        {
            giftList.Clear();
        }

        /// <summary>
        /// Resets the post-race notice flags for new skills and level-ups. newHorseSkillID -1 means
        /// no new skill.
        /// </summary>
        public static void ClearRaceTempData()
        {
            newHorseSkillID = -1;
            newJockeySkill = false;
            isJockeyLvUp = false;
            isOwnerLvUp = false;
        }

        /// <summary>
        /// Empties all eight shop, package, gacha and in-app purchase lists.
        /// </summary>
        public static void ClearShopData()
        {
            shopDataList_AP.Clear();
            shopDataList_Token.Clear();
            shopDataList_Extend.Clear();
            shopDataList_Consumable.Clear();
            shopDataList_Food.Clear();
            shopPackageList.Clear();
            gachaList.Clear();
            iapGoldList.Clear();
        }

        /// <summary>
        /// Returns race and bet state to defaults. haveToRenewRaceList goes back to true, while
        /// every other field here goes to false, NONE, null, zero or empty.
        /// </summary>
        public static void ClearGamePlayData()
        {
            haveToRenewRaceList = true;
            weather = WeatherType.NONE;
            betList.Clear();
            betRatio = 0;
            betAmmount = 0;
            raceIsEvent = false;
            raceEventType = RaceEventType.NONE;
            raceEventEP = null;
            raceEventCoop = null;
            raceEventTeam_2p = null;
            raceEventTeam_4p = null;
            myBestRecord = 0;
            raceWorldRecordHorse = string.Empty;
            raceWorldRecord = 0;
            currentEntry = null;
            attendHouseDict.Clear();
            currentRace = null;
            raceRecordDict.Clear();
            racePrize = null;
        }
    }
}
