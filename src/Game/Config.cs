/*
 * Holds the game's settings as statics: compile-time limits, asset paths, and server-driven values
 * that start at zero or null until UpdateConfig fills them from a JSON string. UpdateConfig also
 * replaces apiServerAddress, which ApiURL.fullUrl reads, so requests sent before it runs use the
 * built-in default address. HTTP_TIMEOUT caps how long ApiRequest polls for a response.
 */
using HTTP;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class Config
	{

        /// <summary>
        /// In seconds; ApiRequest compares it with elapsed milliseconds divided by 1000.
        /// </summary>
        public const float HTTP_TIMEOUT = 120f;

		public static Vector2 GameTargetScreenSize = new Vector2( 1280, 720 );

		/// <summary>
		/// Default only; UpdateConfig overwrites it with the JSON's apiServerIP, and
		/// lastApiServerIP records the same value.
		/// </summary>
		public static string apiServerAddress             = "http://api.racing-server.example";
        public const string translationURL = "translations.example/GoogleSheet/translate.php";
		/// <summary>
		/// Length limits come in min/max pairs for each kind of name or password; the message and
		/// jockey name entries have only a maximum.
		/// </summary>
		public const int Min_UserName_Length         = 2;
		public const int Max_UserName_Length         = 8;

		public const int Min_AccName_Length          = 4;
		public const int Max_AccName_Length          = 10;

		public const int Min_AccPwd_Length           = 4;
		public const int Max_AccPwd_Length           = 10;

        public const int Max_MessageTitle_Length      = 20;
        public const int Max_MessageContent_Length        = 100;

		public const int Min_HorseName_Length        = 2;
		public const int Max_HorseName_Length        = 5;

        public const int Max_JockeyName_Length            = 6;

		public const float Max_horseStatus           = 120f;
		public const float Clamp_horseStatus         = 20f;

		public const int Max_inherit                 = 90;
		public const int Max_racespan                = 120;

		public const float Max_tired                 = 100f;

		public const int Max_BreedTime               = 15;

		public const int Max_Jockey                  = 13;
		public const int Max_Jockey_Stamina          = 15;
		public const float Max_Jockey_Status         = 120f;

		public const float Max_Bet                   = 5000f;
		public const int Max_BetPrize                = 99999;

		public const int Max_GamePlayHorse           = 16;

		public const int UpgradeHouseExpandCapacity       = 5;
		public const int UpgradeBreedFarmExpandCapacity   = 5;
		public const int UpgradeChildFarmExpandCapacity   = 3;

		public const  int TrainCostAP                = 1;

        /// <summary>
        /// Color32 channels run 0 to 255, and with alpha 255 all three colors are fully opaque.
        /// </summary>
        public static readonly Color32 Color_Male = new Color32(52, 197, 232, 255);
		public static readonly Color32 Color_Female = new Color32(255, 50, 135, 255);
		public static readonly Color32 Color_RunType = new Color32(144, 255, 0, 255);


        /// <summary>
        /// Twelve fixed pairs with ascending keys; an indexer lookup must use one of these keys
        /// exactly, for example 150 gives 55, while a key such as 100 is absent and throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<int,int> myCardExchangeTable = new Dictionary<int, int>(){
            {50,18},
            {150,55},
            {300,115},
            {350,135},
            {400,155},
            {450,180},
            {500,200},
            {1000,410},
            {1150,480},
            {2000,850},
            {3000,1320},
            {5000,2450}
        };

        /// <summary>
        /// Rich-text lines with a color tag around each role, separated by \r\n, with no break
        /// after the last line.
        /// </summary>
        public const string developerList =
            "<color=#AAAAAA>Art Director</color>     Alex Rowan\r\n" +
            "<color=#AAAAAA>Client Programmer</color>     Blake Turner\r\n" +
            "<color=#AAAAAA>Server Programmer</color>     Casey Morgan\r\n" +
            "<color=#AAAAAA>Game Designer</color>     Dana Ellis\r\n" +
            "<color=#AAAAAA>3D Artist</color>     Evan Price\r\n" +
            "<color=#AAAAAA>Backend Support</color>    Frankie Hale\r\n" +
            "<color=#AAAAAA>Sound Artist</color>     Gray Sutton";

		/// <summary>
		/// The path properties are expression-bodied, so each access rebuilds the string from
		/// projectFolderPath; the Name constants are the bare asset names without folder or
		/// extension.
		/// </summary>
		public static class PathInfo{

			public const string projectFolderPath    = "Assets/+Project+/";
			public static  string translationAssetPath => projectFolderPath + "Game/Translation/Resources/TranslationAsset" + ".asset";
			public const string translationAssetName = "TranslationAsset";

			public static  string horseResourceAssetPath => projectFolderPath + "Game/HorseControl/Resourses/HorseAsset" + ".asset";
			public const string horseResourceAssetName = "HorseAsset";

			public static  string databasePath => projectFolderPath + "Game/Database/Resources/Database"   + ".asset";
			public const string databaseName = "Database";
		}


		public static string gameName;
		public static string privacyPolicyUrl;
		public static string termOfServiceUrl;


		/// <summary>
		/// These keep their defaults, 0 or null for strings, until UpdateConfig has run.
		/// </summary>
		public static int maxAP                     = 0;
		public static int APRecoverTime             = 0;

		public static int Cost_ChangeName           = 0;
		public static int Cost_HireJockey           = 0;
		public static int Cost_ResetJockey          = 0;


		public static int baseJockeyCapacity        = 0;
		public static int baseJockeyGear            = 0;

		public static int maxJockeyEx               = 0;
		public static int Cost_ExtendJockeySpace    = 0;

		public static int jockeyExCapacity          = 0;
		public static int jockeyExGear              = 0;

		public static int houseExCost               = 0;
		public static int maxHouseEx                = 0;
		public static int houseExCapacity           = 0;
		public static int childFarmExCost           = 0;
		public static int maxChildFarmEx            = 0;
		public static int childFarmExCapacity       = 0;
		public static int breedFarmExCost           = 0;
		public static int maxBreedFarmEx            = 0;
		public static int breedFarmExCapacity       = 0;

		public static int sellBreedCost             = 0;
		public static int sellChildCost             = 0;
		public static int sellGearCost              = 0;
		public static int speedUpChildCost          = 0;

		public static int maxMsg                    = 0;
		public static int maxFriend                 = 0;
		public static int maxFriendRequest          = 0;


		public static string racelistUrl;
		public static string rankingUrl;

		/// <summary>
		/// Parses the build version string on every read; a value that is not a plain integer makes
		/// int.Parse throw FormatException.
		/// </summary>
		public static int versionCode {
			get{
                return int.Parse(BuildAsset.Load().buildVersion);
                 
			}
		}

		public static string  lastApiServerIP = string.Empty;

		/// <summary>
		/// Returns Android whatever device the game runs on.
		/// </summary>
		public static Platform Platform {
			get {
                return global::Platform.Android;
			}
		}

		/// <summary>
		/// Parses the whole config JSON and copies each field into the statics. Several JSON keys
		/// differ from the field names: the stall keys fill the house fields, and the train keys
		/// fill the child-farm, sell-child and speed-up-child fields, so renaming a key or a field
		/// means updating this mapping too.
		/// </summary>
		public static void UpdateConfig(string jsonStr){

			JSONNode json = JSONNode.Parse( jsonStr );

			gameName         = (string)json [ "gameName" ];
			privacyPolicyUrl = (string)json [ "privacyPolicy" ];
			termOfServiceUrl = (string)json [ "termOfService" ];

			// From here on ApiURL.fullUrl builds every request on this address.
			apiServerAddress = (string)json [ "apiServerIP" ];

			maxAP              = json["maxAP"].AsInt;
			APRecoverTime      = json[ "APRecoverTime" ].AsInt;

			Cost_ChangeName    = json["renameCost"].AsInt;
			Cost_HireJockey    = json[ "jockeyHireCost" ].AsInt;
			Cost_ResetJockey   = json[ "jockeyRebuildCost" ].AsInt;

			baseJockeyCapacity = json[ "baseJockeyCapacity" ].AsInt;
			baseJockeyGear     = json[ "baseJockeyGear" ].AsInt;

			maxJockeyEx        = json[ "maxJockeyEx" ].AsInt;

			Cost_ExtendJockeySpace = json[ "jockeyExCost" ].AsInt;

			jockeyExCapacity       = json[ "jockeyExCapacity" ].AsInt;
			jockeyExGear           = json[ "jockeyExGear" ].AsInt;

			houseExCost      = json[ "stallExCost" ].AsInt;
			maxHouseEx       = json[ "maxStallsEx" ].AsInt;
			houseExCapacity  = json[ "stallsExCapacity" ].AsInt;

			childFarmExCost      = json[ "trainFarmExCost" ].AsInt;
			maxChildFarmEx       = json[ "maxTrainFarmEx" ].AsInt;
			childFarmExCapacity  = json[ "trainFarmExCapacity" ].AsInt;

			breedFarmExCost      = json[ "breedFarmExCost" ].AsInt;
			maxBreedFarmEx       = json[ "maxBreedFarmEx" ].AsInt;
			breedFarmExCapacity  = json[ "breedFarmExCapacity" ].AsInt;

			sellBreedCost       = json[ "sellBreedCost" ].AsInt;
			sellChildCost       = json[ "sellTrainCost" ].AsInt;
			sellGearCost        = json[ "sellGearCost" ].AsInt;
			speedUpChildCost    = json[ "speedUpTrainCost" ].AsInt;

			maxMsg              = json[ "maxMsg" ].AsInt;
			maxFriend           = json[ "maxFriend" ].AsInt;
			maxFriendRequest    = json[ "maxFriendRequest" ].AsInt;

			racelistUrl         = (string)json[ "racelistUrl" ];
			rankingUrl          = (string)json[ "rankingUrl" ];

			// Keeps the address taken from the last applied config next to apiServerAddress.
			lastApiServerIP = apiServerAddress;


		}
	}
}
