// Stand-in for the game's server: /config/basic/get, /config/horse/get (config, galleries, horse cards, login bonus, silks, store rows).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class HorseTemplate
	{
		public int ID;
		public string Name;
		public int Rank, Sex, Color, Track;
		public string Sire, Dam;

		public HorseTemplate(int id, string name, int rank, int sex, int color, int track, string sire, string dam)
		{
			ID = id; Name = name; Rank = rank; Sex = sex; Color = color; Track = track; Sire = sire; Dam = dam;
		}

		/// <summary>
		/// HorseGalaryData: [galaryID, name, rank, sex, color, track, sire, dam].
		/// </summary>
		public JArray ToJson()
		{
			return new JArray(ID, Name, Rank, Sex, Color, Track, Sire, Dam);
		}
	}

	public class HorseCard
	{
		public int ID, WorldID, Rank, Sex, Color, Track, SkillFactA, SkillFactB, RaceSpan, Inherit;
		public string Name;
		public int Speed, Stamina, Start, Turn, Boost, Gut;

		/// <summary>
		/// HorseCardData: [ID, worldID, name, rank, hSex, sireID, sire, damID, dam, color, track, skillFactA, skillFactB,
		/// raceSpan, speed, stamina, start, turn, boost, gut, inherit] (stats are ranks).
		/// </summary>
		public JArray ToJson()
		{
			return new JArray(ID, WorldID, Name, Rank, Sex, 0, "Sire of " + Name, 0, "Dam of " + Name, Color, Track, SkillFactA, SkillFactB,
				RaceSpan, Speed, Stamina, Start, Turn, Boost, Gut, Inherit);
		}

		public Horse AsSire()
		{
			Horse h = new Horse { ID = 0, Type = E.Retire, Name = Name, Sex = Sex, Color = Color, Track = Track, SkillFactA = SkillFactA, SkillFactB = SkillFactB };
			h.Speed = Speed; h.Stamina = Stamina; h.Start = Start; h.Turn = Turn; h.Boost = Boost; h.Gut = Gut;
			h.Pedigree[0][0] = "Sire of " + Name;
			h.Pedigree[0][1] = "Dam of " + Name;
			return h;
		}
	}

	public static class ConfigApi
	{
		// Gallery entries (the "book"); a horse's hWorldID names one of them.
		public static readonly HorseTemplate[] Yearlings =
		{
			new HorseTemplate(7001, "Morning Dew", 2, E.Male, 1, 1, "Old Oak", "Dewdrop"),
			new HorseTemplate(7002, "Quick Step", 2, E.Female, 2, 2, "Fast Lane", "Step Lightly"),
			new HorseTemplate(7003, "High Noon", 3, E.Male, 3, 1, "Sun King", "Noon Bell"),
			new HorseTemplate(7004, "River Song", 3, E.Female, 4, 3, "Deep River", "Songbird"),
			new HorseTemplate(7005, "Little Flame", 2, E.Male, 5, 2, "Firebrand", "Ember"),
			new HorseTemplate(7006, "Golden Hour", 4, E.Female, 8, 1, "Sunset", "Gold Leaf"),
			new HorseTemplate(7007, "Thunder Cub", 3, E.Male, 6, 2, "Thunder", "Cub Mother"),
			new HorseTemplate(7008, "Moon Dancer", 5, E.Female, 7, 1, "Moonlight", "Dancer"),
		};

		public static readonly HorseTemplate[] Mares =
		{
			new HorseTemplate(8001, "Grand Oak", 3, E.Male, 3, 1, "Old Oak", "Acorn"),
			new HorseTemplate(8002, "Lady Grace", 3, E.Female, 2, 1, "Noble", "Grace"),
			new HorseTemplate(8003, "Snow Queen", 4, E.Female, 7, 3, "Blizzard", "Queen Ann"),
			new HorseTemplate(8004, "Desert Rose", 3, E.Female, 5, 2, "Sandstorm", "Rosa"),
			new HorseTemplate(8005, "Star Mother", 5, E.Female, 9, 1, "Star King", "Heaven"),
		};

		public static readonly HorseCard[] HorseCards =
		{
			new HorseCard { ID = 1, WorldID = 9001, Name = "Iron Duke", Rank = 3, Sex = E.Male, Color = 4, Track = 1, SkillFactA = 2, SkillFactB = 1, RaceSpan = 30, Speed = 3, Stamina = 3, Start = 3, Turn = 2, Boost = 3, Gut = 3, Inherit = 1 },
			new HorseCard { ID = 2, WorldID = 9002, Name = "Sky Emperor", Rank = 4, Sex = E.Male, Color = 9, Track = 3, SkillFactA = 3, SkillFactB = 2, RaceSpan = 35, Speed = 4, Stamina = 4, Start = 3, Turn = 4, Boost = 4, Gut = 3, Inherit = 2 },
			new HorseCard { ID = 3, WorldID = 9003, Name = "Legend", Rank = 6, Sex = E.Male, Color = 10, Track = 3, SkillFactA = 3, SkillFactB = 3, RaceSpan = 40, Speed = 6, Stamina = 5, Start = 5, Turn = 6, Boost = 6, Gut = 5, Inherit = 3 },
		};

		/// <summary>
		/// JockeySilkData: [ID, name, rank, currency, cost]; currency 0 means "not for sale" on the client.
		/// </summary>
		public static readonly object[][] Silks =
		{
			new object[] { 1, "Classic", 1, 0, 0 },
			new object[] { 2, "Stripes", 2, E.CurCash, 5000 },
			new object[] { 3, "Stars", 3, E.CurToken, 300 },
			new object[] { 4, "Hoops", 3, E.CurCash, 8000 },
			new object[] { 5, "Diamonds", 4, 0, 0 },
			new object[] { 6, "Checks", 5, 0, 0 },
		};

		/// <summary>
		/// The 7 daily login rewards (NewItemData rows), one per day of a login streak.
		/// </summary>
		public static int[][] LoginBonus(GameData data)
		{
			int food = data.Foods.Count > 1 ? data.Foods[1].ID : data.Foods[0].ID;
			int betterFood = data.Foods.OrderByDescending(f => f.Rank).First().ID;
			ItemRow tool = data.ConsumablesOfType(E.CTrain).FirstOrDefault() ?? data.Consumables.First();
			return new[]
			{
				new[] { E.Gold, 0, 100, 0 },
				new[] { E.Food, food, 3, 0 },
				new[] { E.Token, 0, 200, 0 },
				new[] { E.Consumable, tool.ID, 1, 0 },
				new[] { E.Cash, 0, 5000, 0 },
				new[] { E.Food, betterFood, 2, 0 },
				new[] { E.Gold, 0, 300, 0 },
			};
		}

		public static void Register(Dictionary<string, Func<Call, JToken>> r)
		{
			r["/config/basic/get"] = BasicConfig;
			r["/config/horse/get"] = HorseConfig;
			// API.GamePlay.Setting: a private method nobody calls; it reads time[[float...]...].
			r["/testRace"] = c => new JObject { ["time"] = new JArray(new JArray(12.1f, 12.3f, 12.0f, 11.8f), new JArray(12.4f, 12.2f, 12.1f, 11.9f)) };
			// API.Horse.API_Template posts to "/api" itself (empty path); nothing constructs it.
			r[""] = c => new JObject();
		}

		private static JToken BasicConfig(Call c)
		{
			string self = c.Server.BaseAddress;
			JObject config = new JObject
			{
				["gameName"] = "Racing",
				["privacyPolicy"] = self + "/page/privacy",
				["termOfService"] = self + "/page/terms",
				["apiServerIP"] = self,
				["maxAP"] = Cfg.MaxAP,
				["APRecoverTime"] = Cfg.APRecoverTime,
				["renameCost"] = Cfg.RenameCost,
				["jockeyHireCost"] = Cfg.JockeyHireCost,
				["jockeyRebuildCost"] = Cfg.JockeyRebuildCost,
				["baseJockeyCapacity"] = Cfg.BaseJockeyCapacity,
				["baseJockeyGear"] = Cfg.BaseJockeyGear,
				["maxJockeyEx"] = Cfg.MaxJockeyEx,
				["jockeyExCost"] = Cfg.JockeyExCost,
				["jockeyExCapacity"] = Cfg.JockeyExCapacity,
				["jockeyExGear"] = Cfg.JockeyExGear,
				["stallExCost"] = Cfg.StallExCost,
				["maxStallsEx"] = Cfg.MaxStallsEx,
				["stallsExCapacity"] = Cfg.StallsExCapacity,
				["trainFarmExCost"] = Cfg.TrainFarmExCost,
				["maxTrainFarmEx"] = Cfg.MaxTrainFarmEx,
				["trainFarmExCapacity"] = Cfg.TrainFarmExCapacity,
				["breedFarmExCost"] = Cfg.BreedFarmExCost,
				["maxBreedFarmEx"] = Cfg.MaxBreedFarmEx,
				["breedFarmExCapacity"] = Cfg.BreedFarmExCapacity,
				["sellBreedCost"] = Cfg.SellBreedCost,
				["sellTrainCost"] = Cfg.SellTrainCost,
				["sellGearCost"] = Cfg.SellGearCost,
				["speedUpTrainCost"] = Cfg.SpeedUpTrainCost,
				["maxMsg"] = Cfg.MaxMsg,
				["maxFriend"] = Cfg.MaxFriend,
				["maxFriendRequest"] = Cfg.MaxFriendRequest,
				["racelistUrl"] = self + "/page/racelist?",
				["rankingUrl"] = self + "/page/ranking?",
			};
			List<JArray> races = RaceApi.Races(c.Data);
			return new JObject
			{
				["config"] = config,
				["g1Galary"] = Galary(races, E.G1),
				["g2Galary"] = Galary(races, E.G2),
				["g3Galary"] = Galary(races, E.G3),
				["newGalary"] = Galary(races, E.New),
				["openGalary"] = Galary(races, E.Open),
				["loginBonus"] = new JArray(LoginBonus(c.Data).Select(row => new JArray(row))),
				["achievement"] = new JArray(c.Data.Achievements.Select(id => new JArray(Rules.AchievementReward(c.Data, id)))),
				["purchase"] = new JArray(
					new JArray(1, "Gold x100", E.Android, "gold001", 30, 100, "Icon_Gold_01"),
					new JArray(2, "Gold x550", E.Android, "gold002", 150, 550, "Icon_Gold_02"),
					new JArray(3, "Gold x1200", E.Android, "gold003", 300, 1200, "Icon_Gold_03")),
				["silk"] = new JArray(Silks.Select(s => new JArray(s))),
			};
		}

		/// <summary>
		/// RaceGalaryData rows [raceID, raceName, raceCourse, raceTrack, raceDistance] of the races of one type.
		/// </summary>
		private static JArray Galary(List<JArray> races, int type)
		{
			return new JArray(races.Where(r => (int)r[2] == type).Select(r => new JArray(r[0], r[1], r[3], r[5], r[6])));
		}

		private static JToken HorseConfig(Call c)
		{
			return new JObject
			{
				["yearlingGalary"] = new JArray(Yearlings.Select(t => t.ToJson())),
				["mareGalary"] = new JArray(Mares.Select(t => t.ToJson())),
				["horseCardGalary"] = new JArray(HorseCards.Select(h => new JArray(h.ID, h.Name, h.Rank, h.Sex, h.Color, h.Track, "Sire of " + h.Name, "Dam of " + h.Name))),
				["horseCard"] = new JArray(HorseCards.Select(h => h.ToJson())),
			};
		}
	}
}
