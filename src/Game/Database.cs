/*
 * Keeps the game's static reference data in a ScriptableObject asset loaded from Resources and
 * exposes it through lazily built lookup dictionaries. The public lists hold the asset's data.
 * Each static dictionary property, on a read that finds its dictionary empty, reaches the asset
 * through instance and indexes the matching list by ID, gallery ID, race ID, route type or level.
 * The dictionaries are static and are left alone by Clear and by any reload of the asset, so they
 * reflect the list contents at the moment they were first filled. A fixed table maps silk color
 * IDs to colors.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;

namespace Game
{
	public class Database : ScriptableObject
	{
		private const string consumableItem = "ConsumableItem";
		private const string food = "Food";
		private const string accessoryTxt = "AccessoryTxt";
		private const string gearTxt = "GearTxt";
		private const string fur = "Fur";
		private const string jockeyTxt = "JockeyTxt";
		private const string routeTxt = "RouteTxt";
		private const string achievementTxt = "AchievementTxt";
		private const string ownerExpTableTxt = "OwnerExpTableTxt";
		private const string jockeyExpTableTxt = "JockeyExpTableTxt";
		private const string horseDistanceTxt = "HorseDistanceTxt";
		private const string randomNameTxt = "RandomNameTxt";


		/// <summary>
		/// Cached asset, set by the instance getter. It is reloaded only while it is null.
		/// </summary>
		private static Database _instance;


		/// <summary>
		/// Source lists read by the dictionary properties below. The exp tables, distance lists,
		/// facilityRequirement and randomNameList have no lookup built here.
		/// </summary>
		public List<FoodData> _foodList = new List<FoodData>();
		public List<ConsumableItemData> _consumableItemList = new List<ConsumableItemData>();
		/// <summary>
		/// _flurList is the list furDict indexes.
		/// </summary>
		public List<FurData> _flurList = new List<FurData>();
		public List<ConsumableItemData> _gearList = new List<ConsumableItemData>();
		public List<ConsumableItemData> _accessoryList = new List<ConsumableItemData>();
		public List<GuestJockeyData> _jockeyList = new List<GuestJockeyData>();
		public List<HorseCardData> _horseCardList = new List<HorseCardData>();
		public List<HorseGalaryData> _childGalaryList = new List<HorseGalaryData>();
		public List<HorseGalaryData> _breedGalaryList = new List<HorseGalaryData>();
		public List<HorseGalaryData> _horseCardGalaryList = new List<HorseGalaryData>();
		public List<RaceGalaryData> _g1GalaryList = new List<RaceGalaryData>();
		public List<RaceGalaryData> _g2GalaryList = new List<RaceGalaryData>();
		public List<RaceGalaryData> _g3GalaryList = new List<RaceGalaryData>();
		public List<RaceGalaryData> _newGalaryList = new List<RaceGalaryData>();
		public List<RaceGalaryData> _openGalaryList = new List<RaceGalaryData>();
		public List<RouteData> _routeList = new List<RouteData>();
		public List<AchievementData> _achievementList = new List<AchievementData>();
		public List<int> ownerExpTable = new List<int>();
		public List<int> jockeyExpTable = new List<int>();
		public List<float> horseRaceDistance1 = new List<float>();
		public List<float> horseRaceDistance2 = new List<float>();
		public List<float> horseRaceDistance3 = new List<float>();
		public List<float> horseRaceDistance4 = new List<float>();
		public List<float> horseRaceDistance5 = new List<float>();
		public List<float> horseRaceDistance6 = new List<float>();
		public List<UpgradeRequirement> facilityRequirement = new List<UpgradeRequirement>();
		public List<UpgradeRequirement> houseUpgradeRequirement = new List<UpgradeRequirement>();
		public List<UpgradeRequirement> breedFamrUpgradeRequirement = new List<UpgradeRequirement>();
		public List<UpgradeRequirement> childFarmUpgradeRequirement = new List<UpgradeRequirement>();
		public List<string> randomNameList = new List<string>();


		/// <summary>
		/// Static lookup caches, one per indexed list. Each is filled once by its getter, so a
		/// later change to the list is not seen once the cache holds entries.
		/// </summary>
		private static Dictionary<int, FoodData> _foodDict = new Dictionary<int, FoodData>();
		private static Dictionary<int, FurData> _furDict = new Dictionary<int, FurData>();
		private static Dictionary<int, ConsumableItemData> _consumableItemDict = new Dictionary<int, ConsumableItemData>();
		private static Dictionary<int, ConsumableItemData> _gearDict = new Dictionary<int, ConsumableItemData>();
		private static Dictionary<int, ConsumableItemData> _accessoryDict = new Dictionary<int, ConsumableItemData>();
		private static Dictionary<int, GuestJockeyData> _jockeyDict = new Dictionary<int, GuestJockeyData>();
		private static Dictionary<int, HorseCardData> _horseCardDict = new Dictionary<int, HorseCardData>();
		private static Dictionary<int, HorseGalaryData> _childGalaryDict = new Dictionary<int, HorseGalaryData>();
		private static Dictionary<int, HorseGalaryData> _breedGalaryDict = new Dictionary<int, HorseGalaryData>();
		private static Dictionary<int, HorseGalaryData> _horseCardGalaryDict = new Dictionary<int, HorseGalaryData>();
		private static Dictionary<int, RaceGalaryData> _g1GalaryDict = new Dictionary<int, RaceGalaryData>();
		private static Dictionary<int, RaceGalaryData> _g2GalaryDict = new Dictionary<int, RaceGalaryData>();
		private static Dictionary<int, RaceGalaryData> _g3GalaryDict = new Dictionary<int, RaceGalaryData>();
		private static Dictionary<int, RaceGalaryData> _newGalaryDict = new Dictionary<int, RaceGalaryData>();
		private static Dictionary<int, RaceGalaryData> _openGalaryDict = new Dictionary<int, RaceGalaryData>();
		/// <summary>
		/// Routes are keyed by their RC_Type rather than an integer.
		/// </summary>
		private static Dictionary<RC_Type, RouteData> _routeDict = new Dictionary<RC_Type, RouteData>();
		private static Dictionary<int, AchievementData> _achievemntDict = new Dictionary<int, AchievementData>();
		/// <summary>
		/// Upgrade requirements are keyed by the level stored in each entry, not by list position.
		/// </summary>
		private static Dictionary<int, UpgradeRequirement> _houseUpgradeRequirementDict = new Dictionary<int, UpgradeRequirement>();
		private static Dictionary<int, UpgradeRequirement> _breedFarmUpgradeRequirementDict = new Dictionary<int, UpgradeRequirement>();
		private static Dictionary<int, UpgradeRequirement> _childFarmUpgradeRequirementDict = new Dictionary<int, UpgradeRequirement>();
		/// <summary>
		/// Silk color IDs 1 through 15. Color32 converts implicitly to Color by dividing each
		/// channel by 255, so ID 3 becomes about (0.929, 0.110, 0.141, 1). Indexing any other ID
		/// throws KeyNotFoundException.
		/// </summary>
		public static Dictionary<int, Color> jockeySilkColorDict = new Dictionary<int, Color> {
			{
				1,
				new Color32(255, 255, 255, 255)
			},
			{
				2,
				new Color32(27, 27, 27, 255)
			},
			{
				3,
				new Color32(237, 28, 36, 255)
			},
			{
				4,
				new Color32(237, 112, 28, 255)
			},
			{
				5,
				new Color32(249, 183, 6, 255)
			},
			{
				6,
				new Color32(255, 252, 0, 255)
			},
			{
				7,
				new Color32(156, 237, 28, 255)
			},
			{
				8,
				new Color32(48, 237, 28, 255)
			},
			{
				9,
				new Color32(21, 237, 148, 255)
			},
			{
				10,
				new Color32(28, 230, 237, 255)
			},
			{
				11,
				new Color32(11, 98, 241, 255)
			},
			{
				12,
				new Color32(25, 21, 198, 255)
			},
			{
				13,
				new Color32(105, 23, 255, 255)
			},
			{
				14,
				new Color32(194, 13, 254, 255)
			},
			{
				15,
				new Color32(255, 26, 145, 255)
			}
		};

		/// <summary>
		/// Loads the asset on first access. Resources.Load returns null when no matching asset
		/// exists; then every later access tries again, and the dictionary getters throw when they
		/// dereference the null instance.
		/// </summary>
		public static Database instance
		{
			get 
			{ 
				if (_instance == null)
					_instance = Database.Load();

				return _instance;
			}
		}


		/// <summary>
		/// Builds the food cache from _foodList on a read that finds it empty. A duplicate ID makes
		/// Add throw partway, keeping the entries added so far; since Count is then above zero,
		/// later reads return that partial map. An empty list leaves the cache empty, so the loop
		/// reruns on every read.
		/// </summary>
		public static Dictionary<int, FoodData> foodDict
		{
			get
			{
				if(_foodDict.Count == 0)
				{
					foreach(FoodData fd in instance._foodList)
					{
						_foodDict.Add(fd.ID, fd);
					}
				}

				return _foodDict;
			}
		}

		/// <summary>
		/// Same lazy pattern as foodDict, over _flurList.
		/// </summary>
		public static Dictionary<int, FurData> furDict
		{
			get
			{
				if(_furDict.Count == 0)
				{
					foreach(FurData fd in instance._flurList)
					{
						_furDict.Add(fd.ID, fd);
					}
				}

				return _furDict;
			}
		}

		/// <summary>
		/// Consumables, gear and accessories share ConsumableItemData but come from separate lists
		/// into separate caches, so an ID may repeat across them.
		/// </summary>
		public static Dictionary<int, ConsumableItemData> consumableItemDict
		{
			get
			{
				if(_consumableItemDict.Count == 0)
				{
					foreach(ConsumableItemData d in instance._consumableItemList)
					{
						_consumableItemDict.Add(d.ID, d);
					}
				}

				return _consumableItemDict;
			}
		}

		/// <summary>
		/// Same pattern over _gearList, keyed by ID.
		/// </summary>
		public static Dictionary<int, ConsumableItemData> gearDict
		{
			get
			{
				if(_gearDict.Count == 0)
				{
					foreach(ConsumableItemData d in instance._gearList)
					{
						_gearDict.Add(d.ID, d);
					}
				}

				return _gearDict;
			}
		}


		/// <summary>
		/// Same pattern over _accessoryList, keyed by ID.
		/// </summary>
		public static Dictionary<int, ConsumableItemData> accessoryDict
		{
			get
			{
				if(_accessoryDict.Count == 0)
				{
					foreach(ConsumableItemData d in instance._accessoryList)
					{
						_accessoryDict.Add(d.ID, d);
					}
				}

				return _accessoryDict;
			}
		}

		/// <summary>
		/// Same pattern over _jockeyList, keyed by GuestJockeyData.ID.
		/// </summary>
		public static Dictionary<int, GuestJockeyData> jockeyDict
		{
			get
			{
				if(_jockeyDict.Count == 0)
				{
					foreach(GuestJockeyData d in instance._jockeyList)
					{
						_jockeyDict.Add(d.ID, d);
					}
				}

				return _jockeyDict;
			}
		}

		/// <summary>
		/// Same pattern over _horseCardList, keyed by ID.
		/// </summary>
		public static Dictionary<int, HorseCardData> horseCardDict
		{
			get
			{
				if(_horseCardDict.Count == 0)
				{
					foreach(HorseCardData d in instance._horseCardList)
					{
						_horseCardDict.Add(d.ID, d);
					}
				}

				return _horseCardDict;
			}
		}

		/// <summary>
		/// Gallery caches are keyed by galaryID rather than ID. A galaryID repeated within one list
		/// throws as described for foodDict.
		/// </summary>
		public static Dictionary<int, HorseGalaryData> childGalaryDict
		{
			get
			{
				if(_childGalaryDict.Count == 0)
				{
					foreach(HorseGalaryData d in instance._childGalaryList)
					{
						_childGalaryDict.Add(d.galaryID, d);
					}
				}

				return _childGalaryDict;
			}
		}

		public static Dictionary<int, HorseGalaryData> breedGalaryDict
		{
			get
			{
				if(_breedGalaryDict.Count == 0)
				{
					foreach(HorseGalaryData d in instance._breedGalaryList)
					{
						_breedGalaryDict.Add(d.galaryID, d);
					}
				}

				return _breedGalaryDict;
			}
		}

		public static Dictionary<int, HorseGalaryData> horseCardGalaryDict
		{
			get
			{
				if(_horseCardGalaryDict.Count == 0)
				{
					foreach(HorseGalaryData d in instance._horseCardGalaryList)
					{
						_horseCardGalaryDict.Add(d.galaryID, d);
					}
				}

				return _horseCardGalaryDict;
			}
		}

		/// <summary>
		/// The five race gallery caches are each keyed by raceID and built separately, so the same
		/// raceID may appear in more than one of them.
		/// </summary>
		public static Dictionary<int, RaceGalaryData> g1GalaryDict
		{
			get
			{
				if(_g1GalaryDict.Count == 0)
				{
					foreach(RaceGalaryData d in instance._g1GalaryList)
					{
						_g1GalaryDict.Add(d.raceID, d);
					}
				}

				return _g1GalaryDict;
			}
		}

		public static Dictionary<int, RaceGalaryData> g2GalaryDict
		{
			get
			{
				if(_g2GalaryDict.Count == 0)
				{
					foreach(RaceGalaryData d in instance._g2GalaryList)
					{
						_g2GalaryDict.Add(d.raceID, d);
					}
				}

				return _g2GalaryDict;
			}
		}

		public static Dictionary<int, RaceGalaryData> g3GalaryDict
		{
			get
			{
				if(_g3GalaryDict.Count == 0)
				{
					foreach(RaceGalaryData d in instance._g3GalaryList)
					{
						_g3GalaryDict.Add(d.raceID, d);
					}
				}

				return _g3GalaryDict;
			}
		}

		public static Dictionary<int, RaceGalaryData> newGalaryDict
		{
			get
			{
				if(_newGalaryDict.Count == 0)
				{
					foreach(RaceGalaryData d in instance._newGalaryList)
					{
						_newGalaryDict.Add(d.raceID, d);
					}
				}

				return _newGalaryDict;
			}
		}

		public static Dictionary<int, RaceGalaryData> openGalaryDict
		{
			get
			{
				if(_openGalaryDict.Count == 0)
				{
					foreach(RaceGalaryData d in instance._openGalaryList)
					{
						_openGalaryDict.Add(d.raceID, d);
					}
				}

				return _openGalaryDict;
			}
		}

		/// <summary>
		/// Keyed by RouteData.rc_Type. Two routes with the same type make Add throw.
		/// </summary>
		public static Dictionary<RC_Type, RouteData> routeDict
		{
			get
			{
				if(_routeDict.Count == 0)
				{
					foreach(RouteData d in instance._routeList)
					{
						_routeDict.Add(d.rc_Type, d);
					}
				}

				return _routeDict;
			}
		}

		/// <summary>
		/// _achievemntDict is filled from _achievementList by ID.
		/// </summary>
		public static Dictionary<int, AchievementData> achievementDict
		{
			get
			{
				if(_achievemntDict.Count == 0)
				{
					foreach(AchievementData d in instance._achievementList)
					{
						_achievemntDict.Add(d.ID, d);
					}
				}

				return _achievemntDict;
			}
		}

		/// <summary>
		/// Maps a level to its requirement entry. Reading a level that houseUpgradeRequirement
		/// lacks through the indexer throws KeyNotFoundException; ContainsKey or TryGetValue avoid
		/// that.
		/// </summary>
		public static Dictionary<int, UpgradeRequirement> houseUpgradeRequirementDict
		{
			get
			{
				if(_houseUpgradeRequirementDict.Count == 0)
				{
					foreach(UpgradeRequirement d in instance.houseUpgradeRequirement)
					{
						_houseUpgradeRequirementDict.Add(d.lv, d);
					}
				}

				return _houseUpgradeRequirementDict;
			}
		}

		/// <summary>
		/// Reads breedFamrUpgradeRequirement, keyed by lv as above.
		/// </summary>
		public static Dictionary<int, UpgradeRequirement> breedFarmUpgradeRequirementDict
		{
			get
			{
				if(_breedFarmUpgradeRequirementDict.Count == 0)
				{
					foreach(UpgradeRequirement d in instance.breedFamrUpgradeRequirement)
					{
						_breedFarmUpgradeRequirementDict.Add(d.lv, d);
					}
				}

				return _breedFarmUpgradeRequirementDict;
			}
		}

		/// <summary>
		/// Reads childFarmUpgradeRequirement, keyed by lv as above.
		/// </summary>
		public static Dictionary<int, UpgradeRequirement> childFarmUpgradeRequirementDict
		{
			get
			{
				if(_childFarmUpgradeRequirementDict.Count == 0)
				{
					foreach(UpgradeRequirement d in instance.childFarmUpgradeRequirement)
					{
						_childFarmUpgradeRequirementDict.Add(d.lv, d);
					}
				}

				return _childFarmUpgradeRequirementDict;
			}
		}

		/// <summary>
		/// Empties every serialized list but none of the static caches. Caches already filled keep
		/// their old entries, and ones still empty will index whatever the lists hold when next
		/// read.
		/// </summary>
		public void Clear ()
		{
			_foodList.Clear ();
			_consumableItemList.Clear ();
			_flurList.Clear ();
			_gearList.Clear ();
			_accessoryList.Clear ();
			_jockeyList.Clear ();
			_horseCardList.Clear ();
			_childGalaryList.Clear ();
			_breedGalaryList.Clear ();
			_horseCardGalaryList.Clear ();
			_g1GalaryList.Clear ();
			_g2GalaryList.Clear ();
			_g3GalaryList.Clear ();
			_newGalaryList.Clear ();
			_openGalaryList.Clear ();
			_routeList.Clear ();
			_achievementList.Clear ();
			ownerExpTable.Clear ();
			jockeyExpTable.Clear ();
			horseRaceDistance1.Clear();
			horseRaceDistance2.Clear();
			horseRaceDistance3.Clear();
			horseRaceDistance4.Clear();
			horseRaceDistance5.Clear();
			horseRaceDistance6.Clear();
			facilityRequirement.Clear();
			houseUpgradeRequirement.Clear();
			breedFamrUpgradeRequirement.Clear();
			childFarmUpgradeRequirement.Clear();
			randomNameList.Clear();
		}

		public static void Create ()
		{

		}

		/// <summary>
		/// Returns null when no asset named "Database" of this type exists in a Resources folder.
		/// The instance getter stores the result, so the lookup normally happens once.
		/// </summary>
		public static Database Load ()
		{
			return Resources.Load<Database> ("Database");
		}

		public static void Update() {
			
		}

		/// <summary>
		/// Logs the food, consumable and fur caches separated by "-----" lines. Reading them fills
		/// any cache still empty and loads the asset if needed.
		/// </summary>
		public static void Print() {
			Common.PrintDict (Database.foodDict);
			Debug.Log ("-----");
			Common.PrintDict (Database.consumableItemDict);
			Debug.Log ("-----");
			Common.PrintDict (Database.furDict);
		}
	}

}
