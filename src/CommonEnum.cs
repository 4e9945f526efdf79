global using Rank = Data.Rank;
using UnityEngine;
/// <summary>
/// Holds no members.
/// </summary>
public class CommonEnum {
	
}

// Enums of the game. Values marked "server" are the numbers the game server sends and receives.

namespace GameDefine {
}

namespace Data.Enum {
	public enum ConsumableItemType {
		HealthPotion = 9,	// = ConsumableType.jockey
	}
}

namespace Data {
	/// <summary>
	/// Server ranks; the names are shown to the player. Also reachable as plain Rank (global alias above).
	/// </summary>
	public enum Rank {
		C = 1,
		B = 2,
		A = 3,
		S = 4,
		SS = 5,
		SSS = 6,
	}
}

/// <summary>
/// Int constants passed as a talker id to DialogController.ShowTalk.
/// </summary>
public static class SPRITE_ID {
	public const int Portrail_HH = 0;
}

/// <summary>
/// Shares AudioController.AudioMapping with SFX_ID, so no value equals an SFX_ID value; -1 is "no track".
/// Each short name is the same value as its full name.
/// </summary>
public enum BGM_ID {
	BGM_None = 0,
	BGM_Main_Theme = 1,
	Main_Theme = BGM_Main_Theme,
	BGM_Breeding = 2,
	Breeding = BGM_Breeding,
	BGM_Auction = 3,
	Auction = BGM_Auction,
	BGM_Race_Scene = 4,
	Race_Scene = BGM_Race_Scene,
	GP_Horses_Running = 5,
	Horses_Running = GP_Horses_Running,
	GP_Weather_Rain = 6,
	Weather_Rain = GP_Weather_Rain,
	GP_Crowd_Mid_Loop = 7,
	Crowd_Mid_Loop = GP_Crowd_Mid_Loop,
}

/// <summary>
/// Shares AudioController.AudioMapping with BGM_ID. NONE is never mapped; each second spelling is the same value.
/// </summary>
public enum SFX_ID {
	NONE = 0,
	Breeding_Training = 101,
	GP_Crowd_Start = 102,
	Get_Skill2 = GP_Crowd_Start,
	GP_StartGate = 103,
	Race_Start = GP_StartGate,
	HorseSnort_01 = 104,
	HorseSnort_02 = 105,
	HorseSnort_04 = 106,
	HorseSnort_05 = 107,
	HorseSnort_06 = 108,
	HorseSnort_07 = 109,
	HorseSnort_08 = 110,
	Sec_Notice = 111,
	Second_Notice = Sec_Notice,
	UI_Click = 112,
	UI_Close = 113,
	UI_Dialog_False = 114,
	UI_ItemGet = 115,
	UI_ItemNrmOff = 116,
	UI_ItemOn = 117,
	UI_ItemTargetOff = 118,
	UI_LuckyDraw_BallDrop = 119,
	UI_LuckyDraw_BallDropFinish = 120,
	UI_LuckyDrawGet = 121,
	UI_LuckyDraw_Get = UI_LuckyDrawGet,
	UI_LuckyDrawRoll = 122,
	UI_LuckyDraw_Roll = UI_LuckyDrawRoll,
	UI_LuckyDrawRoll_01 = 123,
	UI_LuckyDraw_Roll_01 = UI_LuckyDrawRoll_01,
	UI_Mail_Get = 124,
	UI_Purchase = 125,
	UI_StartButton = 126,
	GP_SkillGot = 127,
	UI_Breeding_01 = 128,
	UI_Breeding_02 = 129,
	UI_Breeding_03 = 130,
	UI_LevelUp = 131,
	GP_RaceStart = 132,
	UI_PerfectTraining = 133,
	GP_RaceFinish = 134,
}

/// <summary>
/// Spaced by 100: CourseCameraController keys its cameras by (int)group + subID.
/// </summary>
public enum CameraGroup {
	NONE = 0,
	StartEvent = 100,
	FinishEvent = 200,
	TrackShotEvent = 300,
	SideCamera = 400,
	FollowCamera = 500,
	SnipeCamera = 600,
	SnipeCamera2 = 700,
	NearestSnipeCamera = 800,
	End = 900,
}

/// <summary>
/// Server item type; train is 7 (Store_View).
/// </summary>
public enum ConsumableType {
	flur = 1,
	inherit = 2,
	sex = 3,
	track = 4,
	racespan = 5,
	skillfactor = 6,
	train = 7,
	race = 8,
	jockey = 9,
	gear = 10,
	accessory = 11,
}

public enum Direction {
	Up = 0,
	Down = 1,
	Left = 2,
	Right = 3,
}

public enum DirectionAxis {
	Horizontal = 0,
	Horizon = Horizontal,
	Vertical = 1,
}

/// <summary>
/// Server.
/// </summary>
public enum DistanceType {
	SHORT = 1,
	MEDIUM = 2,
	LONG = 3,
	SHORT_MEDIUM = 4,
	MEDIUM_LONG = 5,
	ALL = 6,
}

public enum EventDialogType {
	NONE = 0,
	EP = 1,
	Coop = 2,
	Team = 3,
	Team_Get = 4,
}

/// <summary>
/// Server.
/// </summary>
public enum GachaType {
	horseCard = 1,
	gear = 2,
	accessory = 3,
	food = 4,
	inherit = 5,
	train = 6,
	fur = 7,
	special = 8,
	gachaEvent = 9,
}

/// <summary>
/// Server.
/// </summary>
public enum GrowthType {
	EARLY = 1,
	NORMAL = 2,
	LATE = 3,
}

/// <summary>
/// Server; also the keys of a horse's accessory object.
/// </summary>
public enum HorseAccessoryType {
	Head = 1,
	Nose = 2,
	Foot = 3,
}

/// <summary>
/// Server.
/// </summary>
public enum HorseCondition {
	VLOW = 1,
	LOW = 2,
	NORMAL = 3,
	HIGH = 4,
	VHIGH = 5,
}

/// <summary>
/// Server horse status, compared as 1, 2 and 3 in the views.
/// </summary>
public enum HorseLifeStatus {
	CanTrain = 1,
	CanFeed = 2,
	CanRace = 3,
}

public enum HorseStatus {
	overall = 0,
	speed = 1,
	stamina = 2,
	start = 3,
	turn = 4,
	gut = 5,
	boost = 6,
}

/// <summary>
/// Server.
/// </summary>
public enum HorseType {
	Child = 1,
	Race = 2,
	Retire = 3,
}

public enum InputType {
	none = 0,
	tap = 1,
	swipe = 2,
	longTap = 3,
}

/// <summary>
/// The names are translation keys ("keyword.itemEffect." + name).
/// </summary>
public enum ItemEffectType {
	speed = 0,
	stamina = 1,
	start = 2,
	turn = 3,
	gut = 4,
	boost = 5,
	condition = 6,
	tired = 7,
}

/// <summary>
/// Server.
/// </summary>
public enum ItemType {
	food = 1,
	consumable = 2,
	accessory = 3,
	gear = 4,
	horseCard = 5,
	gold = 6,
	cash = 7,
	AP = 8,
	token = 9,
	blackticket = 10,
	redticket = 11,
	blueticket = 12,
	yellowticket = 13,
	greenticket = 14,
	goldticket = 15,
	silverticket = 16,
	House_Capacity = 17,
	Breed_Capacity = 18,
	Child_Capacity = 19,
	Jockey_Capacity = 20,
}

public enum JockeyStatus {
	response = 0,
	rope = 1,
	positioning = 2,
	whip = 3,
	concentration = 4,
}

/// <summary>
/// Server.
/// </summary>
public enum MailType {
	text = 1,
	item = 2,
}

public enum ModelType {
	LuckyDraw = 0,
	Auction = 1,
	House = 2,
	Farm = 3,
	JockeySilk = 4,
}

/// <summary>
/// Server platform code of a purchase row.
/// </summary>
public enum Platform {
	Android = 2,
}

public enum PopupEffectType {
	TrainSuccess = 0,
	TrainComplete = TrainSuccess,
	TrainPerfect = 1,
	UpTrainComplete = TrainPerfect,
	OwnerLvUp = 2,
	JockeyLvUp = 3,
}

/// <summary>
/// Every key of ZALLALOR_ResourcesController.PrefabMapping, in its order.
/// </summary>
public enum PrefabID {
	UserIcon,
	Course_Gate,
	Horse_Hp,
	Horse_Race,
	Horse_Child,
	Label,
	UILabel,
	UIScrollText,
	UIScrollArea,
	DetailPopup,
	HorseInfoCard,
	HorseInfoCard_Add,
	HorseInfoCard_Shadow,
	HorseInfoCard_Breed,
	ItemCard,
	ItemCard_Detail,
	ItemCard_Small,
	ItemPopup,
	Mail,
	MailContent,
	JockeyCard,
	JockeyHex,
	JockeySlot,
	RaceOption,
	TrophyOption,
	MessageOption,
	FriendOption,
	FormOption,
	AchievementOption,
	RaceStartBanner,
	RaceResultIcon,
	RaceResultPrize,
	RaceResultBet,
	FormOption_End,
	FormPanel_End,
	AnnouncementOption,
	GachaShopOption,
	ShopItemOption,
	ShopItemOption_MyCard,
	ShopTabButton,
	HorseData_Record,
	LineageCell,
	LoadingImage,
	RaceProgress,
	RaceProgress_GapRod,
	RaceProgress_Goal,
	Rank_Race_TabOption,
	Rank_Prize_TabOption,
	Rank_Master_TabOption,
	Rank_Event_Tap_Option,
	RankOption,
	Finger,
	AllItemIcon,
	NewItemCard,
	HorseGalaryCard,
	HorseGalaryPopup,
	AdHoc,
	BlackBackground,
	EventScore,
	TeamEventRow_2p,
	TeamEventRow_4p,
	TeamEventWin,
	JockeySilk_PatternOption,
	JockeySilk_ColorOption,
	LuckyDrawScene,
	LuckyDraw_Cash,
	LuckyDraw_Gold,
	LuckyDraw_Token,
	LuckyDraw_Event,
	JockeySilk,
	AuctionScene,
	HouseScene,
	FarmScene,
	JockeySilkScene,
	PlayerArrow,
	RainCamera,
	RC_ST_Model,
	RC_Tokyo_Model,
	RC_Ascot_Model,
	RC_Glvck_Model,
	RC_Tokyo_Grass,
	RC_Tokyo_Dirt,
	RC_Ascot,
	RC_ST_Grass_1600_1800,
	RC_ST_Grass,
	RC_ST_Dirt,
	RC_Glvck_Grass,
	RC_Glvck_Dirt,
	Vfx_LevelUp,
	Vfx_SuccessUp,
	Vfx_TrainningPerfect,
	Vfx_TrainningSkillUp,
	Vfx_BreedFlash1,
	Vfx_BreedFlash2,
	Vfx_CardFrame_Small,
	Vfx_CardFrame_Big,
	Vfx_Tap,
	Vfx_Gacha_SS_Ball,
	Vfx_Gacha_SSS_Ball,
}

/// <summary>
/// Server.
/// </summary>
public enum RaceCourse {
	HK = 0,
	EN = 1,
	JP = 2,
	OG = 3,
}

/// <summary>
/// Server.
/// </summary>
public enum RaceDifficulty {
	C = 1,
	B = 2,
	A = 3,
	S = 4,
	SS = 5,
	SSS = 6,
}

/// <summary>
/// Server; NONE is no event.
/// </summary>
public enum RaceEventType {
	NONE = 0,
	EP = 1,
	COOP = 2,
	Team_2P = 3,
	Team_4P = 4,
}

/// <summary>
/// Server; Grass is 1 (RaceHeading).
/// </summary>
public enum RaceTrack {
	Grass = 1,
	Dirt = 2,
}

/// <summary>
/// Server; 8 is the master race (Race_View).
/// </summary>
public enum RaceType {
	G1 = 1,
	G2 = 2,
	G3 = 3,
	New = 4,
	Open = 5,
}

/// <summary>
/// One per route of the Database asset; ZALLALOR_Common.GetRC_Type parses these names.
/// </summary>
public enum RC_Type {
	NONE = 0,
	ST_Grass_1200 = 1,
	ST_Grass_1600 = 2,
	ST_Grass_1800 = 3,
	ST_Grass_2000 = 4,
	ST_Dirt_1200 = 5,
	ST_Dirt_1650 = 6,
	Tokyo_Grass_1400 = 7,
	Tokyo_Grass_1800 = 8,
	Tokyo_Grass_2400 = 9,
	Tokyo_Dirt_1600 = 10,
	Ascot_1200 = 11,
	Ascot_2000 = 12,
	Ascot_2550 = 13,
	Glvck_Grass_2000 = 14,
	Glvck_Grass_2400 = 15,
	Glvck_Dirt_1800 = 16,
}

/// <summary>
/// Server; Bet_View picks (RunType)(tab + 1).
/// </summary>
public enum RunType {
	FIRST = 1,
	SECOND = 2,
	THIRD = 3,
	LAST = 4,
}

/// <summary>
/// Server.
/// </summary>
public enum Sex {
	Male = 1,
	MALE = Male,
	Female = 2,
	FEMALE = Female,
}

public enum TitleType {
	G1 = 1,
	G2 = 2,
	G3 = 3,
	New = 4,
	Open = 5,
	Champion3 = 6,
}

/// <summary>
/// Server.
/// </summary>
public enum TrackType {
	Grass = 1,
	Dirt = 2,
	All = 3,
}

/// <summary>
/// Server facility id.
/// </summary>
public enum TrainType {
	Dirt = 1,
	Grass = 2,
	Slope = 3,
	Wood = 4,
	Swim = 5,
	Rest = 6,
}

/// <summary>
/// Every view of ViewController.PrefabMapping, in its order.
/// </summary>
public enum ViewIdentifier {
	NULL = -1,
	NONE = 0,
	MainMenu_UserInfo_View = 1,
	MainMenu_Left_View = 2,
	MainMenu_Bottom_View = 3,
	MainMenu_HeaderButton_View = 4,
	MainMenu_CenterPanel_View = 5,
	Train_Bottom_View = 6,
	Farm_Bottom_View = 7,
	Jockey_Bottom_View = 8,
	HorseInfo_View = 9,
	Store_View = 10,
	Auction_View = 11,
	MailBox_View = 12,
	Breed_View = 13,
	Landing_View = 14,
	AccountLogin_View = 15,
	UpgradeFacility_View = 16,
	Train_View = 17,
	Jockey_View = 18,
	Race_View = 19,
	HorseBreedInfo_View = 20,
	UserInfo_View = 21,
	Social_View = 22,
	Bet_View = 23,
	HorseForm_View = 24,
	Achievement_View = 25,
	RaceEnd_View = 26,
	Announcement_View = 27,
	RaceRecord_View = 28,
	Setting_View = 29,
	Shop_View = 30,
	HorseLineage_View = 31,
	Gacha_View = 32,
	UserIcon_View = 33,
	PopupEffect_View = 34,
	JockeyInfo_View = 35,
	JockeyInfo_Host_View = 36,
	InputPopup_View = 37,
	WorldRank_View = 38,
	IAPPopup_View = 39,
	JockeyInfo_Guest_View = 40,
	Daily_View = 41,
	SendMessage_View = 42,
	HorseCardInfo_View = 43,
	FriendHouse_View = 44,
	SliderPopup_View = 45,
	InputPopupMulti_View = 46,
	WebView_View = 47,
	JockeySilk_View = 48,
	GachaDetail_View = 49,
	GamePlayView = 50,
	TestView = 51,
}

/// <summary>
/// Server; NONE is no weather.
/// </summary>
public enum WeatherType {
	NONE = 0,
	Sun = 1,
	Cloud = 2,
	Rain = 3,
}

public enum Anchor {
	UpperLeft,
	UpperCenter,
	UpperRight,
	MiddleLeft,
	MiddleCenter,
	MiddleRight,
	LowerLeft,
	LowerCenter,
	LowerRight,
}
