// Stand-in for the game's server: the built-in users and the starting stable a registered user gets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Setup
	{
		/// <summary>
		/// Two players that exist from the start: the first is every new user's friend, the second sends a friend request.
		/// </summary>
		public static readonly string[] BuiltInNames = { "Kenji", "Aiko", "Marco" };

		public static void CreateBuiltInUsers(Server server)
		{
			State state = server.State;
			for (int i = 0; i < BuiltInNames.Length; i++)
			{
				UserState u = new UserState
				{
					UserID = state.NextUserID++,
					Uid = "builtin-" + (i + 1),
					Secret = Guid.NewGuid().ToString("N"),
					Name = BuiltInNames[i],
					Icon = 2 + i * 3,
					Exp = 700 + 500 * i,
					SilkP = 1 + i,
					SilkMain = 4 + i,
					SilkSub = 9 + i,
					RaceRecord = new[] { 20 + i * 5, 6 + i, 4, 3 },
					TotalPrize = 250000 + 100000 * i,
				};
				u.Silks = new List<int> { 1, 1 + i };
				Random rng = new Random(1000 + i);
				for (int h = 0; h < 2; h++)
				{
					Horse horse = RaceHorse(server, rng, u, server.Data.RandomNames[(i * 2 + h) % server.Data.RandomNames.Count], 75 + i * 5);
					horse.Status = E.CanRace;
					horse.RaceRecord = new[] { 8, 2 + h, 1, 1 };
					u.Horses.Add(horse);
				}
				state.Users[u.UserID] = u;
			}
		}

		public static UserState BuiltIn(State state, int index)
		{
			return state.Users.Values.Where(u => u.Uid != null && u.Uid.StartsWith("builtin-")).OrderBy(u => u.UserID).ElementAtOrDefault(index);
		}

		/// <summary>
		/// A registered user: currencies, a starting stable (race horses ready to train, to feed and to race, breed horses of
		/// both sexes, two foals), a jockey with gear, foods and items of each kind the game's screens use, mail, a friend, a friend
		/// request and a message.
		/// </summary>
		public static UserState NewUser(Call call, string name)
		{
			Server server = call.Server;
			State state = call.State;
			GameData data = call.Data;
			int now = call.Now;
			UserState u = new UserState
			{
				UserID = state.NextUserID++,
				Uid = Guid.NewGuid().ToString("N"),
				Secret = Guid.NewGuid().ToString("N"),
				Name = name,
				Icon = 1,
				Exp = 300,
				AP = Cfg.MaxAP,
				APTime = now,
				JockeyCapacity = Cfg.BaseJockeyCapacity,
			};
			u.Currency[E.CurGold] = 30000;
			u.Currency[E.CurCash] = 100000;
			u.Currency[E.CurToken] = 5000;
			for (int c = E.CurBlack; c <= E.CurSilver; c++)
			{
				u.Currency[c] = 5;
			}
			for (int t = E.Dirt; t <= E.Rest; t++)
			{
				u.Facilities[t] = 0;
			}
			foreach (FoodRow food in data.Foods.Where(f => f.ID != 1))
			{
				u.Foods[food.ID] = 5;
			}
			foreach (ItemRow item in data.Consumables.Where(c => c.Type >= E.CFur && c.Type <= E.CJockey && c.ID != 0))
			{
				u.Consumables[item.ID] = 2;
			}
			foreach (int sub in new[] { 1, 2, 3 })
			{
				ItemRow acc = data.Accessories.FirstOrDefault(a => a.SubType == sub);
				if (acc != null)
				{
					u.Accessories[acc.ID] = 1;
				}
			}
			u.HorseCards[ConfigApi.HorseCards[0].ID] = 1;

			Random rng = call.Rng(u.UserID);
			string[] names = data.RandomNames.ToArray();
			int n = 0;
			int[] statuses = { E.CanTrain, E.CanFeed, E.CanRace };
			foreach (int status in statuses)
			{
				Horse h = RaceHorse(server, rng, u, names[n++ % names.Length], 70);
				h.Status = status;
				h.WorldID = ConfigApi.Yearlings[n - 1].ID;
				u.Horses.Add(h);
			}
			Horse sire = BreedHorse(server, rng, u, names[n++ % names.Length], E.Male, 3);
			sire.WorldID = ConfigApi.Mares[0].ID;
			Horse dam = BreedHorse(server, rng, u, names[n++ % names.Length], E.Female, 3);
			dam.WorldID = ConfigApi.Mares[1].ID;
			u.Horses.Add(sire);
			u.Horses.Add(dam);
			Horse grown = Foal(server, rng, u, sire, dam, now - 2 * Cfg.FoalGrowSeconds, names[n++ % names.Length]);
			grown.WorldID = ConfigApi.Yearlings[3].ID;
			Horse young = Foal(server, rng, u, sire, dam, now - Cfg.FoalGrowSeconds / 4, string.Empty);
			young.WorldID = ConfigApi.Yearlings[4].ID;
			u.Horses.Add(grown);
			u.Horses.Add(young);
			if (state.TutorialStable)
			{
				// The code's new user (Landing_View.isNewUser: two foals, no race or breed horses), both grown and waiting for a name.
				u.Horses.RemoveAll(h => h.Type != E.Child);
				grown.Name = string.Empty;
				grown.Renamed = false;
				young.StartTime = grown.StartTime;
				young.EndTime = grown.EndTime;
			}
			u.HorseGalary.AddRange(u.Horses.Select(h => h.WorldID).Distinct());

			Jockey jockey = NewJockey(state, rng);
			jockey.Name = "Hiro";
			jockey.Renamed = true;
			jockey.Stamina = 70;
			jockey.Skill.AddRange(new[] { 1, 7 });
			u.Jockeys.Add(jockey);
			foreach (ItemRow gear in data.Gears.Take(4))
			{
				u.Gears.Add(new Gear { WorldID = state.NextGearWorldID++, GearID = gear.ID, JockeyID = u.Gears.Count == 0 ? jockey.ID : 0 });
			}

			FoodRow giftFood = data.Foods.OrderByDescending(f => f.Rank).First();
			u.Mails.Add(new Mail
			{
				ID = state.NextMailID++, Special = 0, Type = E.MailItem, Title = "Welcome gift", Content = "A gift for your stable.",
				RewardType = E.Food, RewardID = giftFood.ID, Quantity = 3, Sender = "Racing Club", Created = now, End = now + 30 * 86400
			});
			u.Mails.Add(new Mail
			{
				ID = state.NextMailID++, Special = 0, Type = E.MailItem, Title = "Starter gold", Content = "Gold to begin with.",
				RewardType = E.Gold, RewardID = 0, Quantity = 500, Sender = "Racing Club", Created = now - 60, End = now + 30 * 86400
			});
			u.Mails.Add(new Mail
			{
				ID = state.NextMailID++, Special = 0, Type = E.MailText, Title = "Welcome", Content = "Welcome to the racing club, " + name + "!",
				Sender = "Racing Club", Created = now - 120, End = now + 30 * 86400
			});

			UserState friend = BuiltIn(state, 0);
			UserState requester = BuiltIn(state, 1);
			if (friend != null)
			{
				u.Friends.Add(friend.UserID);
				friend.Friends.Add(u.UserID);
				u.Messages.Add(new Message
				{
					SenderID = friend.UserID, Sender = friend.Name, Icon = friend.Icon, Type = E.MsgText, MsgID = state.NextMsgID++,
					Title = "Hello", Content = "Good luck with your first race!", Created = now - 30
				});
			}
			if (requester != null)
			{
				u.Messages.Add(new Message
				{
					SenderID = requester.UserID, Sender = requester.Name, Icon = requester.Icon, Type = E.MsgRequest, MsgID = state.NextMsgID++,
					Title = "Friend request", Content = requester.Name + " wants to be your friend.", Created = now - 20
				});
			}
			u.Achievements[Rules.AchHire] = false;
			state.Users[u.UserID] = u;
			return u;
		}

		/// <summary>
		/// A race horse with stat values around the given level (20..120 scale).
		/// </summary>
		public static Horse RaceHorse(Server server, Random rng, UserState owner, string name, int level)
		{
			Horse h = new Horse
			{
				ID = server.State.NextHorseID++,
				OwnerID = owner == null ? 0 : owner.UserID,
				Type = E.Race,
				Name = name,
				Sex = rng.Next(2) == 0 ? E.Male : E.Female,
				Color = 1 + rng.Next(Math.Min(8, server.Data.Furs.Count)),
				Growth = 1 + rng.Next(3),
				Track = 1 + rng.Next(3),
				Distance = 1 + rng.Next(6),
				RunType = 1 + rng.Next(4),
				Condition = 3,
				Tiredness = 10,
				SkillFact = 1,
				SkillFactA = 1 + rng.Next(3),
				SkillFactB = 1 + rng.Next(3),
			};
			h.WorldID = h.ID;
			h.Mark = new[] { rng.Next(3), rng.Next(2), rng.Next(2), rng.Next(2), rng.Next(2) };
			h.Speed = level + rng.Next(-6, 7);
			h.Stamina = level + rng.Next(-6, 7);
			h.Start = level + rng.Next(-6, 7);
			h.Turn = level + rng.Next(-6, 7);
			h.Gut = level + rng.Next(-6, 7);
			h.Boost = level + rng.Next(-6, 7);
			Pedigree(h, "Sire of " + name, "Dam of " + name);
			return h;
		}

		/// <summary>
		/// A breed horse (HorseType Retire): its stats are ranks 1..6, as HorseData.GetRank reads them for non-race horses.
		/// </summary>
		public static Horse BreedHorse(Server server, Random rng, UserState owner, string name, int sex, int rank)
		{
			Horse h = new Horse
			{
				ID = server.State.NextHorseID++,
				OwnerID = owner == null ? 0 : owner.UserID,
				Type = E.Retire,
				Name = name,
				Sex = sex,
				Color = 1 + rng.Next(Math.Min(8, server.Data.Furs.Count)),
				Track = 1 + rng.Next(3),
				Distance = 1 + rng.Next(6),
				RunType = 1 + rng.Next(4),
				Status = E.CanRace,
				BreedLimit = 3,
				SkillFact = 1,
				SkillFactA = 1 + rng.Next(3),
				SkillFactB = 1 + rng.Next(3),
				Overall = rank,
			};
			h.WorldID = h.ID;
			h.Mark = new[] { rng.Next(3), 0, 0, rng.Next(2), rng.Next(2) };
			h.Speed = RankNear(rng, rank);
			h.Stamina = RankNear(rng, rank);
			h.Start = RankNear(rng, rank);
			h.Turn = RankNear(rng, rank);
			h.Gut = RankNear(rng, rank);
			h.Boost = RankNear(rng, rank);
			h.RaceRecord = new[] { 12, 3, 2, 2 };
			Pedigree(h, "Sire of " + name, "Dam of " + name);
			return h;
		}

		/// <summary>
		/// A foal (HorseType Child) of the two parents: each stat rank is the parents' mean moved by a draw of -1..1.
		/// The growth window runs from born to born + FoalGrowSeconds. An empty name leaves it to be named (hRename 1).
		/// </summary>
		public static Horse Foal(Server server, Random rng, UserState owner, Horse sire, Horse dam, int born, string name)
		{
			Horse h = new Horse
			{
				ID = server.State.NextHorseID++,
				OwnerID = owner == null ? 0 : owner.UserID,
				Type = E.Child,
				Name = name,
				Renamed = !string.IsNullOrEmpty(name),
				Sex = rng.Next(2) == 0 ? E.Male : E.Female,
				Color = rng.Next(2) == 0 ? sire.Color : dam.Color,
				Growth = 1 + rng.Next(3),
				Track = rng.Next(2) == 0 ? sire.Track : dam.Track,
				Distance = rng.Next(2) == 0 ? sire.Distance : dam.Distance,
				RunType = rng.Next(2) == 0 ? sire.RunType : dam.RunType,
				Status = E.CanTrain,
				SkillFact = 1,
				SkillFactA = rng.Next(2) == 0 ? sire.SkillFactA : dam.SkillFactA,
				SkillFactB = rng.Next(2) == 0 ? sire.SkillFactB : dam.SkillFactB,
				StartTime = born,
				EndTime = born + Cfg.FoalGrowSeconds,
			};
			h.WorldID = h.ID;
			h.Mark = new[] { rng.Next(3), rng.Next(2), rng.Next(2), rng.Next(2), rng.Next(2) };
			h.Speed = Inherit(rng, sire.Speed, dam.Speed);
			h.Stamina = Inherit(rng, sire.Stamina, dam.Stamina);
			h.Start = Inherit(rng, sire.Start, dam.Start);
			h.Turn = Inherit(rng, sire.Turn, dam.Turn);
			h.Gut = Inherit(rng, sire.Gut, dam.Gut);
			h.Boost = Inherit(rng, sire.Boost, dam.Boost);
			h.Overall = (int)Math.Round((h.Speed + h.Stamina + h.Start + h.Turn + h.Gut + h.Boost) / 6f);
			h.Pedigree[0][0] = sire.Name;
			h.Pedigree[0][1] = dam.Name;
			for (int i = 0; i < 2; i++)
			{
				h.Pedigree[1][i] = sire.Pedigree[0][i];
				h.Pedigree[1][2 + i] = dam.Pedigree[0][i];
			}
			return h;
		}

		/// <summary>
		/// Grown foal → race horse: each rank becomes a value inside that rank's band (C ≤59, B ≤73, A ≤87, S ≤101, SS ≤115).
		/// </summary>
		public static void GrowUp(Horse h, Random rng)
		{
			h.Type = E.Race;
			h.Status = E.CanTrain;
			h.Speed = ValueOfRank(rng, h.Speed);
			h.Stamina = ValueOfRank(rng, h.Stamina);
			h.Start = ValueOfRank(rng, h.Start);
			h.Turn = ValueOfRank(rng, h.Turn);
			h.Gut = ValueOfRank(rng, h.Gut);
			h.Boost = ValueOfRank(rng, h.Boost);
			h.Condition = 3;
			h.Tiredness = 0;
			h.StartTime = 0;
			h.EndTime = 0;
		}

		/// <summary>
		/// Retired race horse → breed horse: values become ranks.
		/// </summary>
		public static void Retire(Horse h)
		{
			h.Type = E.Retire;
			h.Overall = Horse.RankOf(h.OverallValue);
			h.Speed = Horse.RankOf(h.Speed);
			h.Stamina = Horse.RankOf(h.Stamina);
			h.Start = Horse.RankOf(h.Start);
			h.Turn = Horse.RankOf(h.Turn);
			h.Gut = Horse.RankOf(h.Gut);
			h.Boost = Horse.RankOf(h.Boost);
			h.BreedLimit = 3;
			h.BreedUsed = 0;
			h.BreedProgress = 0;
			h.Accessory.Clear();
		}

		public static Jockey NewJockey(State state, Random rng)
		{
			Jockey j = new Jockey
			{
				ID = state.NextJockeyID++,
				Name = "Jockey",
				Icon = 1 + rng.Next(10),
				Run = 1 + rng.Next(4),
				Distance = 1 + rng.Next(6),
				Track = 1 + rng.Next(3),
				MaxStamina = 100,
			};
			j.Response = 20 + rng.Next(20);
			j.Rope = 20 + rng.Next(20);
			j.Positioning = 20 + rng.Next(20);
			j.Whip = 20 + rng.Next(20);
			j.Concentration = 20 + rng.Next(20);
			j.MaxResponse = Math.Min(Cfg.JockeyMaxStat, j.Response + 40 + rng.Next(40));
			j.MaxRope = Math.Min(Cfg.JockeyMaxStat, j.Rope + 40 + rng.Next(40));
			j.MaxPositioning = Math.Min(Cfg.JockeyMaxStat, j.Positioning + 40 + rng.Next(40));
			j.MaxWhip = Math.Min(Cfg.JockeyMaxStat, j.Whip + 40 + rng.Next(40));
			j.MaxConcentration = Math.Min(Cfg.JockeyMaxStat, j.Concentration + 40 + rng.Next(40));
			j.Stamina = j.MaxStamina;
			return j;
		}

		private static void Pedigree(Horse h, string sire, string dam)
		{
			h.Pedigree[0][0] = sire;
			h.Pedigree[0][1] = dam;
		}

		private static float RankNear(Random rng, int rank)
		{
			return Rules.Clamp(rank + rng.Next(-1, 2), 1, 6);
		}

		private static float Inherit(Random rng, float a, float b)
		{
			return Rules.Clamp((float)Math.Round((a + b) / 2f) + rng.Next(-1, 2), 1, 6);
		}

		private static float ValueOfRank(Random rng, float rank)
		{
			int[] low = { 0, 45, 60, 74, 88, 102, 116 };
			int r = Rules.Clamp((int)rank, 1, 6);
			return low[r] + rng.Next(0, 12);
		}
	}
}
