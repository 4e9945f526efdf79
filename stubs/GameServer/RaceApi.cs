// Stand-in for the game's server: races (/race/list, /race/match, /race/join, /race/view/result); times come from the horses' stats and a seeded draw.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class RaceApi
	{
		public static void Register(Dictionary<string, Func<Call, JToken>> r)
		{
			r["/race/list"] = List;
			r["/race/match"] = Match;
			r["/race/join"] = Join;
			r["/race/view/result"] = Result;
		}

		// Runners in a race: Course.Setup creates 16 horses and reads attendHouseDict[1..16].
		private const int Field = 16;

		// Per RaceType: list key, how many races, difficulty, AP cost, first prize in token and cash, name.
		private static readonly object[][] Kinds =
		{
			new object[] { E.New, "New", 2, 1, 1, 100, 5000, "Maiden Stakes" },
			new object[] { E.Open, "Open", 2, 2, 1, 200, 8000, "Open Handicap" },
			new object[] { E.G3, "G3", 2, 3, 1, 400, 15000, "Silver Cup" },
			new object[] { E.G2, "G2", 1, 4, 2, 600, 25000, "Golden Cup" },
			new object[] { E.G1, "G1", 1, 5, 2, 1000, 50000, "Grand Prix" },
			new object[] { E.Friendly, "Friendly", 1, 1, 1, 50, 2000, "Friendly Match" },
			new object[] { E.Challenge, "CC", 1, 3, 1, 300, 12000, "Challenge Cup" },
			new object[] { E.Master, "Master", 1, 6, 2, 800, 40000, "Masters" },
		};

		/// <summary>
		/// Every race as the client's 23-element RaceData row. Course, track and distance come from the Database routes,
		/// so GamePlay_View finds each race's route.
		/// </summary>
		public static List<JArray> Races(GameData data)
		{
			List<JArray> races = new List<JArray>();
			int n = 0;
			foreach (object[] kind in Kinds)
			{
				int type = (int)kind[0];
				for (int i = 1; i <= (int)kind[2]; i++)
				{
					RouteRow route = data.Routes[(n * 5 + 1) % data.Routes.Count];
					int raceID = type * 100 + i;
					int difficulty = (int)kind[3];
					races.Add(new JArray(
						raceID,
						kind[7] + (i > 1 ? " " + i : string.Empty),
						type,
						route.Locale,
						raceID % 2,
						route.Track,
						route.Distance,
						difficulty,
						0, 0, 0, 0, string.Empty, 0,
						type == E.G1 || type == E.G2 || type == E.Master ? 15 : 10,
						(int)kind[4],
						true,
						(int)kind[5],
						(int)kind[6],
						type != E.Friendly,
						string.Empty,
						false,
						string.Empty));
					n++;
				}
			}
			return races;
		}

		private static JArray Race(Call c, int raceID)
		{
			JArray race = Races(c.Data).FirstOrDefault(r => (int)r[0] == raceID);
			if (race == null)
			{
				throw new ApiError(ApiError.NotFound, "No such race");
			}
			return race;
		}

		private static JToken List(Call c)
		{
			JObject result = new JObject();
			List<JArray> races = Races(c.Data);
			foreach (object[] kind in Kinds)
			{
				result[(string)kind[1]] = new JArray(races.Where(r => (int)r[2] == (int)kind[0]));
			}
			result["Event"] = new JArray();
			return result;
		}

		/// <summary>
		/// Enters a ready horse (status 3) with a host jockey (by id among the user's jockeys) or a guest jockey (a Database
		/// id) into a field of 16 (the client's course builds 16 runners, one per gate stall); a sun or rain doll (tool) is used and sets the weather, else the weather is drawn.
		/// Opponents are drawn around the race's difficulty; bet ratios follow the field's strength order.
		/// </summary>
		private static JToken Match(Call c)
		{
			UserState u = c.User;
			JArray race = Race(c, c.Int("raceID"));
			int raceType = (int)race[2];
			int difficulty = (int)race[7];
			Horse horse = HorseApi.OwnedHorse(c, "horseID");
			if (horse.Type != E.Race)
			{
				throw new ApiError(ApiError.NotAllowed, "Only race horses race");
			}
			if (horse.Status != E.CanRace)
			{
				throw new ApiError(ApiError.NotAllowed, horse.Status == E.CanTrain ? "The horse is not trained" : "The horse is not fed");
			}
			int jockeyID = c.Int("jockeyID");
			Jockey host = u.Jockey(jockeyID);
			GuestJockeyRow guest = host == null ? c.Data.Guest(jockeyID) : null;
			if (host == null && guest == null)
			{
				throw new ApiError(ApiError.NotFound, "No such jockey");
			}
			if (host != null && host.Stamina <= 0)
			{
				throw new ApiError(ApiError.NotAllowed, "The jockey has no stamina");
			}
			if (guest != null && raceType == E.Master && guest.ID != 21)
			{
				throw new ApiError(ApiError.NotAllowed, "Guest jockeys do not ride this race");
			}
			if (u.AP + u.APEx < (int)race[15])
			{
				throw new ApiError(ApiError.NotEnoughAP, "Not enough AP");
			}
			if (guest != null && u.Currency[E.CurGold] < guest.Cost)
			{
				throw new ApiError(ApiError.NotEnoughCurrency, "Not enough gold for the jockey");
			}
			int tool = c.Int("tool");
			Random rng = c.Rng(u.Counter++);
			int weather;
			if (tool != 0)
			{
				Rules.Use(u.Consumables, tool, 1);
			}
			if (tool == 47)
			{
				weather = E.Sun;
			}
			else if (tool == 48)
			{
				weather = E.Rain;
			}
			else
			{
				int w = rng.Next(10);
				weather = w < 5 ? E.Sun : w < 8 ? E.Cloud : E.Rain;
			}

			PendingRace pending = new PendingRace { RaceID = (int)race[0], HorseID = horse.ID, JockeyID = jockeyID, HostJockey = host != null, Tool = tool, Weather = weather };
			int mine = 1 + rng.Next(Field);
			List<string> names = c.Data.RandomNames.Where(x => x != horse.Name).OrderBy(x => rng.Next()).ToList();
			for (int index = 1; index <= Field; index++)
			{
				Runner runner;
				if (index == mine)
				{
					runner = new Runner
					{
						HorseID = horse.ID, HorseName = horse.Name, OwnerName = u.Name, OwnerID = u.UserID, Sex = horse.Sex, Color = horse.Color,
						RunType = horse.RunType, Speed = horse.Speed, Stamina = horse.Stamina, Start = horse.Start, Turn = horse.Turn,
						Gut = horse.Gut, Boost = horse.Boost, SilkP = u.SilkP, SilkMain = u.SilkMain, SilkSub = u.SilkSub,
						JockeyName = host != null ? host.Name : guest.Name,
						JockeySkill = host != null ? (host.Response + host.Rope + host.Positioning + host.Whip + host.Concentration) / 25f : guest.Rank * 2f,
						Accessory = new Dictionary<int, int>(horse.Accessory),
					};
				}
				else
				{
					int level = 45 + difficulty * 10;
					GuestJockeyRow rider = c.Data.GuestJockeys[rng.Next(c.Data.GuestJockeys.Count)];
					runner = new Runner
					{
						HorseID = 900000 + pending.RaceID * 10 + index,
						HorseName = index <= names.Count ? names[index - 1] : "Runner " + index,
						OwnerName = Setup.BuiltInNames[rng.Next(Setup.BuiltInNames.Length)],
						Sex = 1 + rng.Next(2),
						Color = 1 + rng.Next(Math.Min(8, c.Data.Furs.Count)),
						RunType = 1 + rng.Next(4),
						Speed = level + rng.Next(-10, 11), Stamina = level + rng.Next(-10, 11), Start = level + rng.Next(-10, 11),
						Turn = level + rng.Next(-10, 11), Gut = level + rng.Next(-10, 11), Boost = level + rng.Next(-10, 11),
						JockeyName = rider.Name, JockeySkill = rider.Rank * 2f,
						SilkP = 1 + rng.Next(6), SilkMain = 1 + rng.Next(15), SilkSub = 1 + rng.Next(15),
					};
				}
				runner.Index = index;
				pending.Runners.Add(runner);
			}
			float[] ratios = { 1.8f, 2.5f, 3.4f, 4.6f, 6.2f, 8.5f, 12.0f, 18.0f, 25.0f, 33.0f, 45.0f, 60.0f, 80.0f, 100.0f, 130.0f, 160.0f };
			List<Runner> byStrength = pending.Runners.OrderByDescending(x => x.Overall + x.JockeySkill).ThenBy(x => x.Index).ToList();
			for (int i = 0; i < byStrength.Count; i++)
			{
				byStrength[i].BetRatio = ratios[i];
			}
			u.Pending = pending;
			return new JObject
			{
				["attendHorse"] = new JArray(pending.Runners.Select(x => x.AttendJson())),
				["weather"] = weather,
			};
		}

		/// <summary>
		/// Runs the matched race: each runner's speed comes from its stats, its jockey, the track and weather and a seeded
		/// draw; the run type (the player's chosen one for the player's horse) shapes the 4 section times. Prizes: the race's
		/// first prize in cash and token, 40% for 2nd, 20% for 3rd, a red ticket for the winner. A bet (up to 3 runners, in
		/// tokens) pays stake x the client's final ratio when the picked runners are the first finishers in any order.
		/// </summary>
		private static JToken Join(Call c)
		{
			UserState u = c.User;
			PendingRace pending = u.Pending;
			if (pending == null)
			{
				throw new ApiError(ApiError.NotAllowed, "No race matched");
			}
			JArray race = Race(c, pending.RaceID);
			Horse horse = u.Horse(pending.HorseID);
			if (horse == null || horse.Type != E.Race || horse.Status != E.CanRace)
			{
				throw new ApiError(ApiError.NotAllowed, "The horse cannot race");
			}
			List<int> bet = c.IntList("betHorse").Distinct().Take(3).ToList();
			int betSum = Math.Max(0, c.Int("betSum"));
			if (bet.Any(i => pending.Runners.All(x => x.Index != i)))
			{
				throw new ApiError(ApiError.NotFound, "No such runner");
			}
			if ((bet.Count > 0) != (betSum > 0))
			{
				throw new ApiError(ApiError.NotAllowed, "A bet needs runners and a stake");
			}
			if (betSum > u.Currency[E.CurToken])
			{
				throw new ApiError(ApiError.NotEnoughCurrency, "Not enough token");
			}
			int runType = c.Int("runType");
			Jockey host = pending.HostJockey ? u.Jockey(pending.JockeyID) : null;
			GuestJockeyRow guest = pending.HostJockey ? null : c.Data.Guest(pending.JockeyID);
			if (host == null && guest == null)
			{
				throw new ApiError(ApiError.NotFound, "No such jockey");
			}
			int raceType = (int)race[2];
			int track = (int)race[5];
			int distance = (int)race[6];
			Rules.SpendAP(c, u, (int)race[15]);
			if (guest != null && guest.Cost > 0)
			{
				Rules.Pay(u, E.CurGold, guest.Cost);
			}

			Random rng = c.Rng(u.Counter++);
			Runner me = pending.Runners.First(x => x.HorseID == horse.ID);
			if (runType >= 1 && runType <= 4)
			{
				me.RunType = runType;
			}
			foreach (Runner x in pending.Runners)
			{
				float speed = 15f + (x.Overall + x.JockeySkill) * 0.04f + (float)(rng.NextDouble() - 0.5) * 0.6f;
				if (pending.Weather == E.Rain)
				{
					speed -= 0.3f;
				}
				if (x == me)
				{
					speed += (horse.Condition - 3) * 0.1f - horse.Tiredness * 0.005f;
					speed += horse.Track == track || horse.Track == 3 ? 0.1f : -0.2f;
				}
				float total = distance / speed;
				float[] shape = x.RunType == 1 ? new[] { 0.24f, 0.25f, 0.25f, 0.26f }
					: x.RunType == 2 ? new[] { 0.245f, 0.25f, 0.25f, 0.255f }
					: x.RunType == 3 ? new[] { 0.255f, 0.25f, 0.25f, 0.245f }
					: new[] { 0.26f, 0.255f, 0.245f, 0.24f };
				for (int s = 0; s < 4; s++)
				{
					x.Sections[s] = (float)Math.Round(total * shape[s], 2);
				}
			}
			List<Runner> order = pending.Runners.OrderBy(x => x.Total).ThenBy(x => x.Index).ToList();
			int placing = order.IndexOf(me) + 1;
			float myTime = (float)Math.Round(me.Total, 2);

			int share = placing == 1 ? 100 : placing == 2 ? 40 : placing == 3 ? 20 : 0;
			int prize = (int)race[18] * share / 100;
			int tokenPrize = (int)race[17] * share / 100;
			int ticketType = placing == 1 ? E.CurRed : 0;
			int ticketQty = placing == 1 ? 1 : 0;
			int betWin = 0;
			if (bet.Count > 0)
			{
				u.Currency[E.CurToken] -= betSum;
				HashSet<int> first = new HashSet<int>(order.Take(bet.Count).Select(x => x.Index));
				if (first.SetEquals(bet))
				{
					List<float> ratios = bet.Select(i => pending.Runners.First(x => x.Index == i).BetRatio).ToList();
					float final = ratios.Count == 1 ? ratios[0] : ratios.Count == 2 ? ratios[0] * ratios[1] / 2f : ratios[0] * ratios[1] * ratios[2] / 6f;
					betWin = Math.Min(99999, (int)Math.Round(betSum * final));
				}
			}
			u.Currency[E.CurCash] += prize;
			u.Currency[E.CurToken] += tokenPrize + betWin;
			if (ticketType > 0)
			{
				u.Currency[ticketType] += ticketQty;
			}

			horse.Status = E.CanTrain;
			horse.Tiredness = Rules.Clamp(horse.Tiredness + (int)race[14], 0, 100);
			horse.RaceSpan = Math.Max(0, horse.RaceSpan - 1);
			horse.RaceRecord[0]++;
			if (placing <= 3)
			{
				horse.RaceRecord[placing]++;
			}
			horse.PrizeMoney += prize;
			u.Exp += placing == 1 ? 50 : 20;
			u.RaceRecord[0]++;
			if (placing <= 3)
			{
				u.RaceRecord[placing]++;
			}
			u.TotalPrize += prize;
			if (raceType == E.Challenge)
			{
				u.Cc++;
			}
			if (raceType == E.Master)
			{
				u.Master++;
			}
			List<int> achievements = new List<int> { Rules.AchRace };
			if (placing == 1)
			{
				achievements.Add(Rules.AchWin);
				List<int> wins = raceType == E.G1 ? horse.G1 : raceType == E.G2 ? horse.G2 : raceType == E.G3 ? horse.G3 : raceType == E.New ? horse.NewWins : raceType == E.Open ? horse.OpenWins : null;
				if (wins != null)
				{
					wins.Add(pending.RaceID);
				}
				if (raceType == E.G1) { u.G1++; achievements.Add(Rules.AchG1Win); }
				if (raceType == E.G2) { u.G2++; }
				if (raceType == E.G3) { u.G3++; achievements.Add(Rules.AchG3Win); }
				if (raceType <= E.G3 && !u.RaceGalary.Contains(pending.RaceID))
				{
					u.RaceGalary.Add(pending.RaceID);
				}
			}
			if (u.RaceRecord[0] >= 10)
			{
				achievements.Add(Rules.AchTenRaces);
			}
			Rules.Unlock(c, u, achievements.ToArray());

			JObject jockeyJson;
			if (host != null)
			{
				host.Stamina = Math.Max(0, host.Stamina - 10);
				host.Exp += placing == 1 ? 30 : 10;
				host.RaceRecord[0]++;
				if (placing <= 3)
				{
					host.RaceRecord[placing]++;
				}
				host.TotalRaceTime += (int)Math.Round(myTime);
				jockeyJson = host.ToJson();
			}
			else
			{
				jockeyJson = new JObject
				{
					["jockeyID"] = guest.ID, ["jName"] = guest.Name, ["jRename"] = 1, ["jType"] = E.GuestJockey, ["jIcon"] = 0, ["jExp"] = 0,
					["jResponse"] = guest.Response, ["jMaxR"] = guest.Response, ["jRopeControl"] = guest.Rope, ["jMaxRC"] = guest.Rope,
					["jPositioning"] = guest.Positioning, ["jMaxP"] = guest.Positioning, ["jWhipping"] = guest.Whip, ["jMaxW"] = guest.Whip,
					["jConcentration"] = guest.Concentration, ["jMaxC"] = guest.Concentration, ["jCurrentStamina"] = guest.Stamina,
					["jMaxStamina"] = guest.Stamina, ["jTacties"] = guest.Run, ["jDistance"] = guest.Distance, ["jTrack"] = guest.Track,
					["jSkill"] = new JArray(), ["jRaceRecord"] = new JArray(0, 0, 0, 0), ["jTotalRaceTime"] = 0,
				};
			}

			State st = c.State;
			foreach (Runner x in pending.Runners)
			{
				float t;
				if (!st.WorldBest.TryGetValue(pending.RaceID, out t) || x.Total < t)
				{
					st.WorldBest[pending.RaceID] = (float)Math.Round(x.Total, 2);
					st.WorldBestHorse[pending.RaceID] = x.HorseName;
					st.WorldBestOwner[pending.RaceID] = x.OwnerName;
				}
			}
			float best;
			if (!u.BestTime.TryGetValue(pending.RaceID, out best) || myTime < best)
			{
				u.BestTime[pending.RaceID] = myTime;
				u.BestHorse[pending.RaceID] = horse.Name;
			}

			JObject prizeJson = new JObject
			{
				["placing"] = placing, ["finishTime"] = myTime, ["rPrize"] = prize, ["rToken"] = tokenPrize, ["rBetToken"] = betWin,
				["ticketType"] = ticketType, ["ticketQty"] = ticketQty,
			};
			JArray records = new JArray(pending.Runners.Select(x => x.RecordJson()));
			RaceResult result = new RaceResult
			{
				RecordID = st.NextRecordID++, RaceID = pending.RaceID, Race = race, Records = records, Prize = prizeJson,
				Attend = new JArray(pending.Runners.Select(x => x.AttendJson())),
			};
			st.Results[result.RecordID] = result;
			u.LastRecordID = result.RecordID;
			u.Pending = null;

			return new JObject
			{
				["raceRecord"] = records,
				["Prize"] = prizeJson,
				["horse"] = horse.ToJson(st),
				["jockey"] = jockeyJson,
				["user"] = u.ToJson(),
				["fastest"] = st.WorldBest[pending.RaceID],
				["fastestName"] = st.WorldBestHorse[pending.RaceID],
				["fastestUser"] = st.WorldBestOwner[pending.RaceID],
				["selfFastest"] = u.BestTime[pending.RaceID],
				["selfFastestName"] = u.BestHorse[pending.RaceID],
			};
		}

		/// <summary>
		/// A past race by its record id (the user's uLastRecordID); 13 when there is none (a user who has not raced yet).
		/// </summary>
		private static JToken Result(Call c)
		{
			RaceResult result;
			if (!c.State.Results.TryGetValue(c.Int("raceRecordID"), out result))
			{
				throw new ApiError(ApiError.NotFound, "No race record");
			}
			return new JObject
			{
				["race"] = result.Race,
				["raceRecord"] = result.Records,
				["Prize"] = result.Prize,
				["attendHorse"] = result.Attend,
			};
		}
	}
}
