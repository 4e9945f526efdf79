/*
 * Maps each PrefabID to a resource path string and resolves IDs through that table before handing
 * the path to the inherited ResourcesController Create overloads. Most paths are built from the
 * two prefix constants, while a few entries are bare names with no folder. An ID not in the table
 * yields null from both Create methods without reaching the base class. ModelController uses the
 * generic form for its horses and scene models.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extends ResourcesController so that calls by PrefabID and calls by path share the Create name;
/// the string overloads come from the base class.
/// </summary>
public class ZALLALOR_ResourcesController : ResourcesController
{
    /// <summary>
    /// Folder prefix for most entries; changing it moves every path built from it, including the
    /// course prefix below.
    /// </summary>
    private const string prefabPath = "Prefabs/";
    /// <summary>
    /// Course prefabs sit one level under prefabPath; Course_Gate uses this prefix too.
    /// </summary>
    private const string coursePrefabPath = "Prefabs/Course/";

    /// <summary>
    /// The collection initializer adds keys one at a time, so a repeated PrefabID throws
    /// ArgumentException during static initialization and leaves the class unusable through
    /// TypeInitializationException. Values may repeat: Vfx_SuccessUp and Vfx_TrainningPerfect point
    /// at the same path. Entries without a prefix, such as Label or the Breeding effects, are
    /// passed to the base class as bare names.
    /// </summary>
    public static readonly Dictionary<PrefabID, string> PrefabMapping = new Dictionary<PrefabID, string>()
    {
        { PrefabID.UserIcon,                                prefabPath + "UserIcon" },

        /// course
        { PrefabID.Course_Gate,                              coursePrefabPath + "Gate"},
        { PrefabID.Horse_Hp,                                 prefabPath + "Horse_Hp"},
        { PrefabID.Horse_Race,                               prefabPath + "Horse_Race"},
        { PrefabID.Horse_Child,                              prefabPath + "Horse_Child"},
        { PrefabID.Label,                                    "Label"},
        { PrefabID.UILabel,                                  prefabPath + "UI/UILabel"},
        { PrefabID.UIScrollText,                             prefabPath + "UI/UIScrollText"},
        { PrefabID.UIScrollArea,                             prefabPath + "UI/UIScrollArea"},
        { PrefabID.DetailPopup,                              prefabPath + "DetailPopup"},
        { PrefabID.HorseInfoCard,                            prefabPath + "HorseInfoCard"},
        { PrefabID.HorseInfoCard_Add,                        prefabPath + "HorseInfoCard_Add"},
        { PrefabID.HorseInfoCard_Shadow,                     prefabPath + "HorseInfoCard_Shadow"},
        { PrefabID.HorseInfoCard_Breed,                      prefabPath + "HorseInfoCard_Breed"},
        { PrefabID.ItemCard,                                 prefabPath + "ItemCard"},
        { PrefabID.ItemCard_Detail,                          prefabPath + "ItemCard_Detail"},
        { PrefabID.ItemCard_Small,                           prefabPath + "ItemCard_Small"},
        { PrefabID.ItemPopup,                                prefabPath + "ItemPopup"},
        { PrefabID.Mail,                                     prefabPath + "Mail"},
        { PrefabID.MailContent,                              prefabPath + "MailContent"},
        { PrefabID.JockeyCard,                               prefabPath + "JockeyCard"},
        { PrefabID.JockeyHex,                                prefabPath + "JockeyHex"},
        { PrefabID.JockeySlot,                               prefabPath + "JockeySlot"},
        { PrefabID.RaceOption,                               prefabPath + "RaceOption"},
        { PrefabID.TrophyOption,                             prefabPath + "TrophyOption"},
        { PrefabID.MessageOption,                            prefabPath + "MessageOption"},
        { PrefabID.FriendOption,                             prefabPath + "FriendOption"},
        { PrefabID.FormOption,                               prefabPath + "FormOption"},
        { PrefabID.AchievementOption,                        prefabPath + "AchievementOption"},
        { PrefabID.RaceStartBanner,                          prefabPath + "RaceStartBanner"},
        { PrefabID.RaceResultIcon,                           prefabPath + "RaceResult/RaceResultIcon"},
        { PrefabID.RaceResultPrize,                          prefabPath + "RaceResult/RaceResultPrize"},
        { PrefabID.RaceResultBet,                            prefabPath + "RaceResult/RaceResultBet"},
        { PrefabID.FormOption_End,                           prefabPath + "RaceResult/FormOption_End"},
        { PrefabID.FormPanel_End,                            prefabPath + "RaceResult/FormPanel_End"},
        { PrefabID.AnnouncementOption,                       prefabPath + "AnnouncementOption"},
        { PrefabID.GachaShopOption,                          prefabPath + "GachaShopOption"},
        { PrefabID.ShopItemOption,                           prefabPath + "ShopItemOption"},
        { PrefabID.ShopItemOption_MyCard,                    prefabPath + "ShopItemOption_MyCard"},
        { PrefabID.ShopTabButton,                            prefabPath + "ShopTabButton"},
        { PrefabID.HorseData_Record,                         prefabPath + "HorseData_Record"},
        { PrefabID.LineageCell,                              prefabPath + "LineageCell"},
        { PrefabID.LoadingImage,                             prefabPath + "Effects/UILoadingIcon"},
        { PrefabID.RaceProgress,                             prefabPath + "RaceProgress"},
        { PrefabID.RaceProgress_GapRod,                      prefabPath + "GapRod"},
        { PrefabID.RaceProgress_Goal,                        prefabPath + "Goal"},
        { PrefabID.Rank_Race_TabOption,                      prefabPath + "Rank_Race_TabOption"},
        { PrefabID.Rank_Prize_TabOption,                     prefabPath + "Rank_Prize_TabOption"},
        { PrefabID.Rank_Master_TabOption,                    prefabPath + "Rank_Master_TabOption"},
        { PrefabID.Rank_Event_Tap_Option,                    prefabPath + "Rank_Event_Tap_Option"},
        { PrefabID.RankOption,                               prefabPath + "RankOption"},
        { PrefabID.Finger,                                   prefabPath + "Finger"},
        { PrefabID.AllItemIcon,                              prefabPath + "AllItemIcon"},
        { PrefabID.NewItemCard,                              prefabPath + "NewItemCard"},
        { PrefabID.HorseGalaryCard,                          prefabPath + "HorseGalaryCard"},
        { PrefabID.HorseGalaryPopup,                         prefabPath + "HorseGalaryPopup"},
        { PrefabID.AdHoc,                                    prefabPath + "Adhoc"},
        { PrefabID.BlackBackground,                          prefabPath + "BlackBackground"},
        { PrefabID.EventScore,                               prefabPath + "EventScore"},
        { PrefabID.TeamEventRow_2p,                          prefabPath + "TeamEventRow_2p"},
        { PrefabID.TeamEventRow_4p,                          prefabPath + "TeamEventRow_4p"},
        { PrefabID.TeamEventWin,                             prefabPath + "TeamEventWin"},
        { PrefabID.JockeySilk_PatternOption,                 prefabPath + "JockeySilk_PatternOption"},  
        { PrefabID.JockeySilk_ColorOption,                   prefabPath + "JockeySilk_ColorOption"},  
        { PrefabID.LuckyDrawScene,                           prefabPath + "LuckyDraw/LuckyDrawScene"},
        { PrefabID.LuckyDraw_Cash,                           prefabPath + "LuckyDraw/LuckyDraw_Cash"},
        { PrefabID.LuckyDraw_Gold,                           prefabPath + "LuckyDraw/LuckyDraw_Gold"},
        { PrefabID.LuckyDraw_Token,                          prefabPath + "LuckyDraw/LuckyDraw_Token"},
        { PrefabID.LuckyDraw_Event,                          prefabPath + "LuckyDraw/LuckyDraw_Event"},

        { PrefabID.JockeySilk,                               prefabPath + "JockeySilk_Model"},   // 「騎師服」模組
        { PrefabID.AuctionScene,                             prefabPath + "Auction/AuctionScene"}, // auction scene
        { PrefabID.HouseScene,                               prefabPath + "House/HouseScene"}, // house scene
        { PrefabID.FarmScene,                                prefabPath + "Farm/FarmScene"}, // farm scene
        { PrefabID.JockeySilkScene,                          prefabPath + "JockeySilkScene"}, // jockey scene 
        { PrefabID.PlayerArrow,                              prefabPath + "PlayerArrow"}, // house/farm display arrow
        { PrefabID.RainCamera,                               prefabPath + "RainCamera"},
        { PrefabID.RC_ST_Model,                              prefabPath + "CourseModel/RC_ST_Model"},
        { PrefabID.RC_Tokyo_Model,                           prefabPath + "CourseModel/RC_Tokyo_Model"},	// 草地場 、泥地場共用
        { PrefabID.RC_Ascot_Model,                           prefabPath + "CourseModel/RC_Ascot_Model"},
        { PrefabID.RC_Glvck_Model,                           prefabPath + "CourseModel/RC_Glvck_Model"},	// 草地場 、泥地場共用

        /// Courses
        { PrefabID.RC_Tokyo_Grass,      coursePrefabPath + "Course_Tokyo_Grass"},
        { PrefabID.RC_Tokyo_Dirt,       coursePrefabPath + "Course_Tokyo_Dirt"},
        { PrefabID.RC_Ascot,            coursePrefabPath + "Course_Ascot"},
        { PrefabID.RC_ST_Grass_1600_1800,coursePrefabPath + "Course_ST_Grass_1600_1800"},
        { PrefabID.RC_ST_Grass,         coursePrefabPath + "Course_ST_Grass"},
        { PrefabID.RC_ST_Dirt,          coursePrefabPath + "Course_ST_Dirt"},
        { PrefabID.RC_Glvck_Grass,      coursePrefabPath + "Course_Glvck_Grass"},
        { PrefabID.RC_Glvck_Dirt,       coursePrefabPath + "Course_Glvck_Dirt"},
        
        // Effects pre
        { PrefabID.Vfx_LevelUp,                              "LevelUp" },         
        { PrefabID.Vfx_SuccessUp,                            "TrainningPerfect" },         
        { PrefabID.Vfx_TrainningPerfect,                     "TrainningPerfect" },         
        { PrefabID.Vfx_TrainningSkillUp,                     prefabPath + "Effects/UISkillUp" },         
        { PrefabID.Vfx_BreedFlash1,                          "Breeding_01"},
        { PrefabID.Vfx_BreedFlash2,                          "Breeding_02"},
        { PrefabID.Vfx_CardFrame_Small,                      prefabPath + "Effects/UICardDown_Small"},
        { PrefabID.Vfx_CardFrame_Big,                        prefabPath + "Effects/UICardDown_Big"},
        { PrefabID.Vfx_Tap,                                  prefabPath + "FingerTap"},
        { PrefabID.Vfx_Gacha_SS_Ball,                        "SSBalls"},
        { PrefabID.Vfx_Gacha_SSS_Ball,                       "SSSBalls"},
    };

    /// <summary>
    /// Non-generic form that returns the GameObject; an unmapped ID returns null without calling
    /// the base class.
    /// </summary>
    public static GameObject Create(PrefabID prefabID, Transform parentTo = null)
    {
        // ContainsKey followed by the indexer is two lookups; the indexer cannot throw here
        // because the key was just found.
        if (PrefabMapping.ContainsKey(prefabID))
        {
            // The argument is a string, so overload resolution picks the inherited path overload
            // rather than calling this PrefabID method again.
            return Create(PrefabMapping[prefabID], parentTo);
        }
        return null;
    }

    /// <summary>
    /// Generic form for callers that want a component on the created object, such as
    /// ModelController asking for HorseControl.
    /// </summary>
    public static T Create<T>(PrefabID prefabID, Transform parentTo = null) where T : Component
    {
        if (PrefabMapping.ContainsKey(prefabID))
        {
            // Same overload choice as the non-generic form: the string path goes to the base
            // class's Create<T>.
            return Create<T>(PrefabMapping[prefabID], parentTo);
        }
        // default(T) is null because T is constrained to Component, a reference type. GetHpHorse
        // uses the result directly, so an unmapped ID shows up there as NullReferenceException.
        return default(T);
    }


}
