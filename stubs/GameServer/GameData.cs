// Stand-in for the game's server: the master data it shares with the client (Resources/Database.json) and the enum numbers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>
	/// Enum numbers as the client declares them (src/CommonEnum.cs).
	/// </summary>
	public static class E
	{
		// ItemType
		public const int Food = 1, Consumable = 2, Accessory = 3, Gear = 4, HorseCard = 5, Gold = 6, Cash = 7, AP = 8, Token = 9,
			BlackTicket = 10, RedTicket = 11, BlueTicket = 12, YellowTicket = 13, GreenTicket = 14, GoldTicket = 15, SilverTicket = 16,
			HouseCapacity = 17, BreedCapacity = 18, ChildCapacity = 19, JockeyCapacity = 20;
		// CurrencyType (UserControl.cs)
		public const int CurGold = 0, CurCash = 1, CurToken = 2, CurBlack = 3, CurRed = 4, CurBlue = 5, CurYellow = 6, CurGreen = 7, CurGoldT = 8, CurSilver = 9;
		// HorseType
		public const int Child = 1, Race = 2, Retire = 3;
		// Sex
		public const int Male = 1, Female = 2;
		// ConsumableType
		public const int CFur = 1, CInherit = 2, CSex = 3, CTrack = 4, CRaceSpan = 5, CSkillFactor = 6, CTrain = 7, CRace = 8, CJockey = 9;
		// TrainType
		public const int Dirt = 1, Grass = 2, Slope = 3, Wood = 4, Swim = 5, Rest = 6;
		// RaceType
		public const int G1 = 1, G2 = 2, G3 = 3, New = 4, Open = 5, Friendly = 6, Challenge = 7, Master = 8, Event = 9;
		// MailType
		public const int MailText = 1, MailItem = 2;
		// GachaType
		public const int GHorseCard = 1, GGear = 2, GAccessory = 3, GFood = 4, GInherit = 5, GTrain = 6, GFur = 7;
		// WeatherType
		public const int Sun = 1, Cloud = 2, Rain = 3;
		// Platform
		public const int Android = 2;
		// horse status (HorseLifeStatus)
		public const int CanTrain = 1, CanFeed = 2, CanRace = 3;
		// host jockey type (Api_RaceJoin: jType == 2)
		public const int HostJockey = 2, GuestJockey = 1;
		// message type 1 = friend request (MessageData.isRequest); 2 = a plain message
		public const int MsgRequest = 1, MsgText = 2;
	}

	public class ItemRow
	{
		public int ID;
		public string Name;
		public int Rank;
		public int Type;
		public int SubType;
	}

	public class FoodRow
	{
		public int ID;
		public string Name;
		public int Rank;
		public int Speed, Stamina, Start, Turn, Gut, Boost, Condition, Tiredness;
	}

	public class GuestJockeyRow
	{
		public int ID;
		public string Name;
		public int Rank, Response, Rope, Positioning, Whip, Concentration, Run, Distance, Track, Stamina, Cost;
	}

	public class RouteRow
	{
		public int RcType, Locale, Track, Distance;
	}

	public class Requirement
	{
		public int Lv, RequireOwnerLv, Currency, Cost;
	}

	/// <summary>
	/// The Database asset's lists, read from Resources/Database.json, so every id handed out exists on the client.
	/// </summary>
	public class GameData
	{
		public List<FoodRow> Foods = new List<FoodRow>();
		public List<ItemRow> Consumables = new List<ItemRow>();
		public List<ItemRow> Gears = new List<ItemRow>();
		public List<ItemRow> Accessories = new List<ItemRow>();
		public List<ItemRow> Furs = new List<ItemRow>();
		public List<GuestJockeyRow> GuestJockeys = new List<GuestJockeyRow>();
		public List<RouteRow> Routes = new List<RouteRow>();
		public List<int> Achievements = new List<int>();
		public List<int> OwnerExpTable = new List<int>();
		public List<int> JockeyExpTable = new List<int>();
		public List<Requirement> FacilityRequirement = new List<Requirement>();
		public List<Requirement> HouseRequirement = new List<Requirement>();
		public List<Requirement> BreedFarmRequirement = new List<Requirement>();
		public List<Requirement> ChildFarmRequirement = new List<Requirement>();
		public List<string> RandomNames = new List<string>();
		public string SourcePath;

		public static string FindResources(string given)
		{
			if (!string.IsNullOrEmpty(given))
			{
				return given;
			}
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				DirectoryInfo dir = new DirectoryInfo(start);
				while (dir != null)
				{
					string candidate = Path.Combine(dir.FullName, "Resources");
					if (File.Exists(Path.Combine(candidate, "Database.json")))
					{
						return candidate;
					}
					dir = dir.Parent;
				}
			}
			return null;
		}

		public static GameData Load(string resourcesDir)
		{
			GameData data = new GameData();
			string dir = FindResources(resourcesDir);
			string path = dir == null ? null : Path.Combine(dir, "Database.json");
			JObject root = new JObject();
			if (path != null && File.Exists(path))
			{
				root = JObject.Parse(File.ReadAllText(path));
				data.SourcePath = path;
			}
			else
			{
				Console.Error.WriteLine("GameServer: Resources/Database.json not found; using built-in defaults.");
			}

			foreach (JObject o in Rows(root, "_foodList"))
			{
				data.Foods.Add(new FoodRow
				{
					ID = I(o, "ID"), Name = S(o, "name"), Rank = I(o, "rank"),
					Speed = I(o, "speed"), Stamina = I(o, "stamina"), Start = I(o, "start"), Turn = I(o, "turn"),
					Gut = I(o, "gut"), Boost = I(o, "boost"), Condition = I(o, "condition"), Tiredness = I(o, "tiredness")
				});
			}
			data.Consumables = Items(root, "_consumableItemList");
			data.Gears = Items(root, "_gearList");
			data.Accessories = Items(root, "_accessoryList");
			data.Furs = Items(root, "_flurList");
			foreach (JObject o in Rows(root, "_jockeyList"))
			{
				data.GuestJockeys.Add(new GuestJockeyRow
				{
					ID = I(o, "ID"), Name = S(o, "name"), Rank = I(o, "rank"), Response = I(o, "response"), Rope = I(o, "rope"),
					Positioning = I(o, "positioning"), Whip = I(o, "whip"), Concentration = I(o, "concentration"), Run = I(o, "run"),
					Distance = I(o, "distance"), Track = I(o, "track"), Stamina = I(o, "stamina"), Cost = I(o, "cost")
				});
			}
			foreach (JObject o in Rows(root, "_routeList"))
			{
				data.Routes.Add(new RouteRow { RcType = I(o, "rc_Type"), Locale = I(o, "locale"), Track = I(o, "track"), Distance = I(o, "totalDistance") });
			}
			foreach (JObject o in Rows(root, "_achievementList"))
			{
				data.Achievements.Add(I(o, "ID"));
			}
			data.OwnerExpTable = Ints(root, "ownerExpTable");
			data.JockeyExpTable = Ints(root, "jockeyExpTable");
			data.FacilityRequirement = Requirements(root, "facilityRequirement");
			data.HouseRequirement = Requirements(root, "houseUpgradeRequirement");
			data.BreedFarmRequirement = Requirements(root, "breedFamrUpgradeRequirement");
			data.ChildFarmRequirement = Requirements(root, "childFarmUpgradeRequirement");
			if (root["randomNameList"] is JArray names)
			{
				data.RandomNames = names.Select(n => (string)n).ToList();
			}
			data.FillDefaults();
			return data;
		}

		/// <summary>
		/// Used only when Database.json is missing or a list is empty: the ids of the notes on Resources/Database.json.
		/// </summary>
		private void FillDefaults()
		{
			if (Foods.Count == 0)
			{
				for (int i = 1; i <= 6; i++)
				{
					Foods.Add(new FoodRow { ID = i, Name = "Food " + i, Rank = (i + 1) / 2, Speed = i, Stamina = i, Start = 1, Turn = 1, Gut = 1, Boost = 1, Condition = 1, Tiredness = -5 * i });
				}
			}
			if (Consumables.Count == 0)
			{
				int[,] rows = { { 1, 1, 1 }, { 3, 2, 1 }, { 4, 3, 1 }, { 5, 3, 2 }, { 6, 4, 1 }, { 7, 4, 2 }, { 8, 5, 1 }, { 10, 6, 1 }, { 21, 7, 1 }, { 22, 7, 2 }, { 31, 9, 1 }, { 32, 9, 2 }, { 47, 8, 1 }, { 48, 8, 2 } };
				for (int i = 0; i < rows.GetLength(0); i++)
				{
					Consumables.Add(new ItemRow { ID = rows[i, 0], Type = rows[i, 1], SubType = rows[i, 2], Rank = 2, Name = "Item " + rows[i, 0] });
				}
			}
			if (Gears.Count == 0)
			{
				for (int i = 1; i <= 6; i++)
				{
					Gears.Add(new ItemRow { ID = i, Type = 10, SubType = i <= 3 ? 1 : 2, Rank = (i - 1) % 3 + 1, Name = "Gear " + i });
				}
			}
			if (Accessories.Count == 0)
			{
				for (int i = 1; i <= 6; i++)
				{
					Accessories.Add(new ItemRow { ID = i, Type = 11, SubType = (i + 1) / 2, Rank = 1, Name = "Accessory " + i });
				}
			}
			if (Furs.Count == 0)
			{
				for (int i = 1; i <= 12; i++)
				{
					Furs.Add(new ItemRow { ID = i, Rank = 1, Name = "Fur " + i });
				}
			}
			if (GuestJockeys.Count == 0)
			{
				GuestJockeys.Add(new GuestJockeyRow { ID = 10, Name = "Sam", Rank = 2, Response = 3, Rope = 3, Positioning = 2, Whip = 3, Concentration = 3, Run = 2, Distance = 2, Track = 3, Stamina = 80 });
				GuestJockeys.Add(new GuestJockeyRow { ID = 21, Name = "Joe", Rank = 3, Response = 4, Rope = 3, Positioning = 3, Whip = 4, Concentration = 3, Run = 1, Distance = 6, Track = 3, Stamina = 100 });
			}
			if (Routes.Count == 0)
			{
				Routes.Add(new RouteRow { RcType = 2, Locale = 0, Track = 1, Distance = 1600 });
				Routes.Add(new RouteRow { RcType = 7, Locale = 2, Track = 1, Distance = 1400 });
				Routes.Add(new RouteRow { RcType = 13, Locale = 1, Track = 1, Distance = 2550 });
			}
			if (Achievements.Count == 0)
			{
				Achievements.AddRange(new[] { 1, 2, 3, 4, 5, 6, 7, 8 });
			}
			if (OwnerExpTable.Count == 0)
			{
				OwnerExpTable.AddRange(new[] { 0, 100, 250, 450, 700, 1000, 1350, 1750, 2200, 2700, 3250, 3850 });
			}
			if (JockeyExpTable.Count == 0)
			{
				JockeyExpTable.AddRange(new[] { 0, 50, 125, 225, 350, 500, 675, 875, 1100, 1350 });
			}
			if (FacilityRequirement.Count == 0)
			{
				for (int i = 1; i <= 4; i++)
				{
					FacilityRequirement.Add(new Requirement { Lv = i, RequireOwnerLv = i * 2, Currency = E.CurGold, Cost = 1000 * i });
				}
			}
			foreach (List<Requirement> list in new[] { HouseRequirement, BreedFarmRequirement, ChildFarmRequirement })
			{
				if (list.Count == 0)
				{
					for (int i = 1; i <= 5; i++)
					{
						list.Add(new Requirement { Lv = i, RequireOwnerLv = i, Currency = E.CurGold, Cost = (i - 1) * 2000 });
					}
				}
			}
			if (RandomNames.Count == 0)
			{
				RandomNames.AddRange(new[] { "Swift Arrow", "Night Wind", "Red River", "Iron Heart", "Blue Comet", "Silver Star", "Lucky Run", "Storm Rider" });
			}
		}

		public FoodRow Food(int id)
		{
			return Foods.FirstOrDefault(f => f.ID == id);
		}

		public ItemRow Consumable(int id)
		{
			return Consumables.FirstOrDefault(c => c.ID == id);
		}

		public ItemRow GearRow(int id)
		{
			return Gears.FirstOrDefault(c => c.ID == id);
		}

		public ItemRow AccessoryRow(int id)
		{
			return Accessories.FirstOrDefault(c => c.ID == id);
		}

		public GuestJockeyRow Guest(int id)
		{
			return GuestJockeys.FirstOrDefault(j => j.ID == id);
		}

		public List<ItemRow> ConsumablesOfType(int type)
		{
			return Consumables.Where(c => c.Type == type).ToList();
		}

		/// <summary>
		/// As GameLogic.GetOwnerLV: the index of the first table entry above exp, at least 1; the table length at or above the last.
		/// </summary>
		public static int LevelOf(List<int> table, int exp)
		{
			for (int i = 0; i < table.Count; i++)
			{
				if (exp < table[i])
				{
					return Math.Max(1, i);
				}
			}
			return table.Count;
		}

		private static IEnumerable<JObject> Rows(JObject root, string key)
		{
			if (root[key] is JArray arr)
			{
				return arr.OfType<JObject>();
			}
			return new JObject[0];
		}

		private static List<ItemRow> Items(JObject root, string key)
		{
			return Rows(root, key).Select(o => new ItemRow { ID = I(o, "ID"), Name = S(o, "name"), Rank = I(o, "rank"), Type = I(o, "type"), SubType = I(o, "subType") }).ToList();
		}

		private static List<Requirement> Requirements(JObject root, string key)
		{
			return Rows(root, key).Select(o => new Requirement { Lv = I(o, "lv"), RequireOwnerLv = I(o, "requireOwnerLv"), Currency = I(o, "currencyType"), Cost = I(o, "cost") }).ToList();
		}

		private static List<int> Ints(JObject root, string key)
		{
			if (root[key] is JArray arr)
			{
				return arr.Select(v => (int)(double)v).ToList();
			}
			return new List<int>();
		}

		private static int I(JObject o, string key)
		{
			JToken t = o[key];
			if (t == null || t.Type == JTokenType.Null)
			{
				return 0;
			}
			if (t.Type == JTokenType.Integer || t.Type == JTokenType.Float)
			{
				return (int)(double)t;
			}
			if (t.Type == JTokenType.Boolean)
			{
				return (bool)t ? 1 : 0;
			}
			int v;
			return int.TryParse((string)t, out v) ? v : 0;
		}

		private static string S(JObject o, string key)
		{
			JToken t = o[key];
			return t == null ? string.Empty : (string)t;
		}
	}
}
