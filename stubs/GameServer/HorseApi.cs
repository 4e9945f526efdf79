// Stand-in for the game's server: the horses (/horse/*, /trainfarm/active, /trainfarm/speedUp).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class HorseApi
	{
		public static void Register(Dictionary<string, Func<Call, JToken>> r)
		{
			r["/horse/active/feed"] = Feed;
			r["/horse/active/train"] = Train;
			r["/horse/mare/breed"] = Breed;
			r["/horse/mare/list"] = MareList;
			r["/horse/rename"] = Rename;
			r["/horse/active/retire"] = Retire;
			r["/horse/sell"] = Sell;
			r["/horse/accessory/modify"] = UseAccessory;
			r["/trainfarm/active"] = GrowChild;
			r["/trainfarm/speedUp"] = SpeedUpChild;
		}

		public static Horse OwnedHorse(Call c, string key)
		{
			Horse h = c.User.Horse(c.Int(key));
			if (h == null)
			{
				throw new ApiError(ApiError.NotFound, "No such horse");
			}
			return h;
		}

		/// <summary>
		/// Feeding uses the food (food 1 is the free default) and adds its effects times the quantity: a race horse's stats,
		/// mood and tiredness change and a trained horse (status 2) becomes ready to race (3); a breed horse's breeding
		/// progress grows by 0.1 per food rank and every full bar adds one to its breeding limit.
		/// </summary>
		private static JToken Feed(Call c)
		{
			UserState u = c.User;
			Horse h = OwnedHorse(c, "horseID");
			int foodID = c.Int("foodID");
			int qty = Math.Max(1, c.Int("quantity"));
			FoodRow food = c.Data.Food(foodID);
			if (food == null)
			{
				throw new ApiError(ApiError.NotFound, "No such food");
			}
			if (h.Type == E.Race && h.Status != E.CanFeed)
			{
				throw new ApiError(ApiError.NotAllowed, h.Status == E.CanTrain ? "The horse is not trained" : "The horse is already fed");
			}
			if (foodID != 1)
			{
				Rules.Use(u.Foods, foodID, qty);
			}
			h.Condition = Rules.Clamp(h.Condition + food.Condition * qty, 1, 5);
			h.Tiredness = Rules.Clamp(h.Tiredness + food.Tiredness * qty, 0, 100);
			if (h.Type == E.Race)
			{
				h.Speed = Rules.Clamp(h.Speed + food.Speed * qty, 0, 120);
				h.Stamina = Rules.Clamp(h.Stamina + food.Stamina * qty, 0, 120);
				h.Start = Rules.Clamp(h.Start + food.Start * qty, 0, 120);
				h.Turn = Rules.Clamp(h.Turn + food.Turn * qty, 0, 120);
				h.Gut = Rules.Clamp(h.Gut + food.Gut * qty, 0, 120);
				h.Boost = Rules.Clamp(h.Boost + food.Boost * qty, 0, 120);
				h.Status = E.CanRace;
			}
			else if (h.Type == E.Retire)
			{
				h.BreedProgress += 0.1f * Math.Max(1, food.Rank) * qty;
				while (h.BreedProgress >= 1f)
				{
					h.BreedProgress -= 1f;
					h.BreedLimit++;
				}
				h.BreedProgress = (float)Math.Round(h.BreedProgress, 2);
			}
			return new JObject { ["horse"] = h.ToJson(c.State), ["newAchievement"] = new JArray() };
		}

		/// <summary>
		/// Training takes one AP and raises the stats the facility trains (as Train_View marks them) by 2 + facility level,
		/// twice as much while a train tool runs (buffEffect 2); rest lowers tiredness and lifts the mood instead.
		/// A horse waiting to be trained (status 1) becomes trained (2).
		/// </summary>
		private static JToken Train(Call c)
		{
			UserState u = c.User;
			Horse h = OwnedHorse(c, "horseID");
			int facility = c.Int("facilityID");
			if (h.Type != E.Race)
			{
				throw new ApiError(ApiError.NotAllowed, "Only race horses train");
			}
			if (facility < E.Dirt || facility > E.Rest)
			{
				throw new ApiError(ApiError.NotFound, "No such facility");
			}
			if (h.Status == E.CanFeed)
			{
				throw new ApiError(ApiError.NotAllowed, "The horse is already trained");
			}
			Rules.SpendAP(c, u, 1);
			int level;
			u.Facilities.TryGetValue(facility, out level);
			int buff = u.ToolEndTime > c.Now ? 2 : 1;
			float gain = (2 + level + 1) * buff;
			switch (facility)
			{
				case E.Dirt:
					h.Gut += gain;
					break;
				case E.Grass:
					h.Start += gain;
					break;
				case E.Slope:
					h.Boost += gain;
					break;
				case E.Wood:
					h.Turn += gain;
					break;
				case E.Swim:
					float part = Math.Max(1, (float)Math.Floor(gain / 2));
					h.Start += part;
					h.Turn += part;
					h.Boost += part;
					h.Gut += part;
					break;
				case E.Rest:
					h.Tiredness -= 30;
					h.Condition++;
					break;
			}
			if (facility != E.Rest)
			{
				h.Tiredness += 8;
			}
			h.Tiredness = Rules.Clamp(h.Tiredness, 0, 100);
			h.Condition = Rules.Clamp(h.Condition, 1, 5);
			h.Start = Math.Min(120, h.Start);
			h.Turn = Math.Min(120, h.Turn);
			h.Boost = Math.Min(120, h.Boost);
			h.Gut = Math.Min(120, h.Gut);
			if (h.Status == E.CanTrain)
			{
				h.Status = E.CanFeed;
			}
			return new JObject { ["horse"] = h.ToJson(c.State), ["newAchievement"] = new JArray(), ["buffEffect"] = buff };
		}

		/// <summary>
		/// Breeds the dam with an owned sire or a horse card into a foal in the foal farm (32 when it is full, 22 when a
		/// parent has no breeding left). Tools: coat dye (fur), bloodline charm (the better parent's rank), sex and track
		/// charms (their subType), longevity tonic (+10 race span), growth tonic (early growth), noble crest (skill factors).
		/// </summary>
		private static JToken Breed(Call c)
		{
			UserState u = c.User;
			int sireID = c.Int("sireID");
			int damID = c.Int("damID");
			int cardID = c.Int("cardID");
			List<int> tools = c.IntList("tools");
			Horse dam = u.Horse(damID);
			if (dam == null || dam.Type != E.Retire || dam.Sex != E.Female)
			{
				throw new ApiError(ApiError.NotFound, "No such dam");
			}
			Horse sire;
			if (sireID != 0)
			{
				sire = u.Horse(sireID);
				if (sire == null || sire.Type != E.Retire || sire.Sex != E.Male)
				{
					throw new ApiError(ApiError.NotFound, "No such sire");
				}
			}
			else
			{
				HorseCard card = ConfigApi.HorseCards.FirstOrDefault(h => h.ID == cardID);
				int have;
				if (card == null || !u.HorseCards.TryGetValue(cardID, out have) || have <= 0)
				{
					throw new ApiError(ApiError.NotEnoughItem, "No such horse card");
				}
				sire = card.AsSire();
			}
			if (dam.BreedUsed >= dam.BreedLimit || (sireID != 0 && sire.BreedUsed >= sire.BreedLimit))
			{
				throw new ApiError(ApiError.BreedLimit, "No breeding left");
			}
			if (u.HorsesOfType(E.Child).Count() >= u.ChildFarmCapacity)
			{
				throw new ApiError(ApiError.NotEnoughSpace, "The foal farm is full");
			}
			foreach (int tool in tools)
			{
				int have;
				if (c.Data.Consumable(tool) == null || !u.Consumables.TryGetValue(tool, out have) || have < tools.Count(t => t == tool))
				{
					throw new ApiError(ApiError.NotEnoughItem, "Tool not owned");
				}
			}
			Random rng = c.Rng(u.Counter++);
			Horse foal = Setup.Foal(c.Server, rng, u, sire, dam, c.Now, string.Empty);
			foreach (int tool in tools)
			{
				ItemRow item = c.Data.Consumable(tool);
				switch (item.Type)
				{
					case E.CFur:
						int normal = Math.Min(8, c.Data.Furs.Count);
						foal.Color = item.SubType <= 1 || c.Data.Furs.Count <= normal ? 1 + rng.Next(normal) : normal + 1 + rng.Next(c.Data.Furs.Count - normal);
						break;
					case E.CInherit:
						foal.Speed = Math.Max(sire.Speed, dam.Speed);
						foal.Stamina = Math.Max(sire.Stamina, dam.Stamina);
						foal.Start = Math.Max(sire.Start, dam.Start);
						foal.Turn = Math.Max(sire.Turn, dam.Turn);
						foal.Gut = Math.Max(sire.Gut, dam.Gut);
						foal.Boost = Math.Max(sire.Boost, dam.Boost);
						break;
					case E.CSex:
						foal.Sex = item.SubType == E.Female ? E.Female : E.Male;
						break;
					case E.CTrack:
						foal.Track = item.SubType == 2 ? 2 : 1;
						break;
					case E.CRaceSpan:
						if (item.SubType == 2)
						{
							foal.Growth = 1;
						}
						else
						{
							foal.MaxRaceSpan += 10;
							foal.RaceSpan = foal.MaxRaceSpan;
						}
						break;
					case E.CSkillFactor:
						foal.SkillFactA = Math.Min(3, foal.SkillFactA + 1);
						foal.SkillFactB = Math.Min(3, foal.SkillFactB + 1);
						break;
				}
				Rules.Use(u.Consumables, tool, 1);
			}
			foal.Overall = (int)Math.Round((foal.Speed + foal.Stamina + foal.Start + foal.Turn + foal.Gut + foal.Boost) / 6f);
			if (sireID != 0)
			{
				sire.BreedUsed++;
			}
			else
			{
				Rules.Use(u.HorseCards, cardID, 1);
			}
			dam.BreedUsed++;
			u.Horses.Add(foal);
			return new JObject { ["horse"] = foal.ToJson(c.State), ["newAchievement"] = Rules.Unlock(c, u, Rules.AchFoal) };
		}

		/// <summary>
		/// API.Horse.HorseList (nothing constructs it): the owned breeding tools and horse cards.
		/// </summary>
		private static JToken MareList(Call c)
		{
			UserState u = c.User;
			JArray tools = new JArray();
			foreach (var p in u.Consumables)
			{
				ItemRow item = c.Data.Consumable(p.Key);
				if (item != null && item.Type >= E.CFur && item.Type <= E.CSkillFactor)
				{
					tools.Add(new JObject { ["itemID"] = p.Key });
				}
			}
			return new JObject
			{
				["tool"] = tools,
				["horseCard"] = new JArray(ConfigApi.HorseCards.Where(h => u.HorseCards.ContainsKey(h.ID)).Select(h => h.ToJson())),
			};
		}

		private static JToken Rename(Call c)
		{
			Horse h = OwnedHorse(c, "horseID");
			string name = c.Str("name").Trim();
			if (name.Length < 1 || name.Length > 10)
			{
				throw new ApiError(ApiError.NotAllowed, "Invalid horse name");
			}
			h.Name = name;
			h.Renamed = true;
			return new JObject { ["horse"] = h.ToJson(c.State) };
		}

		private static JToken Retire(Call c)
		{
			UserState u = c.User;
			Horse h = OwnedHorse(c, "horseID");
			if (h.Type != E.Race)
			{
				throw new ApiError(ApiError.NotAllowed, "Only race horses retire");
			}
			if (u.HorsesOfType(E.Retire).Count() >= u.FarmCapacity)
			{
				throw new ApiError(ApiError.NotEnoughSpace, "The breed farm is full");
			}
			Setup.Retire(h);
			return new JObject { ["horse"] = h.ToJson(c.State) };
		}

		private static JToken Sell(Call c)
		{
			UserState u = c.User;
			Horse h = OwnedHorse(c, "horseID");
			if (h.Type == E.Race)
			{
				throw new ApiError(ApiError.NotAllowed, "Race horses are not sold");
			}
			u.Horses.Remove(h);
			return Rules.Earn(u, E.CurCash, h.Type == E.Child ? Cfg.SellTrainCost : Cfg.SellBreedCost);
		}

		/// <summary>
		/// Equips the accessory in its slot (HorseAccessoryType = its subType), or takes it off when the horse wears it.
		/// An accessory is worn by at most as many horses as the user owns of it.
		/// </summary>
		private static JToken UseAccessory(Call c)
		{
			UserState u = c.User;
			Horse h = OwnedHorse(c, "horseID");
			int id = c.Int("accessoryID");
			ItemRow acc = c.Data.AccessoryRow(id);
			if (acc == null)
			{
				throw new ApiError(ApiError.NotFound, "No such accessory");
			}
			int slot = acc.SubType;
			int worn;
			if (h.Accessory.TryGetValue(slot, out worn) && worn == id)
			{
				h.Accessory.Remove(slot);
			}
			else
			{
				int have;
				u.Accessories.TryGetValue(id, out have);
				int wornElsewhere = u.Horses.Count(o => o != h && o.Accessory.Values.Contains(id));
				if (have <= wornElsewhere)
				{
					throw new ApiError(ApiError.NotEnoughItem, "Accessory not available");
				}
				h.Accessory[slot] = id;
			}
			return new JObject { ["horse"] = h.ToJson(c.State) };
		}

		private static JToken GrowChild(Call c)
		{
			UserState u = c.User;
			Horse h = OwnedHorse(c, "horseID");
			if (h.Type != E.Child)
			{
				throw new ApiError(ApiError.NotAllowed, "Not a foal");
			}
			if (h.EndTime > c.Now)
			{
				throw new ApiError(ApiError.NotAllowed, "The foal is still growing");
			}
			MoveToStable(c, u, h);
			return new JObject { ["horse"] = h.ToJson(c.State) };
		}

		/// <summary>
		/// Moves a growing foal now for GameLogic.GoHouseCost gold (each started hour left × speedUpTrainCost).
		/// </summary>
		private static JToken SpeedUpChild(Call c)
		{
			UserState u = c.User;
			Horse h = OwnedHorse(c, "horseID");
			if (h.Type != E.Child)
			{
				throw new ApiError(ApiError.NotAllowed, "Not a foal");
			}
			if (u.HorsesOfType(E.Race).Count() >= u.HouseCapacity)
			{
				throw new ApiError(ApiError.NotEnoughSpace, "The stable is full");
			}
			int cost = GoHouseCost(Math.Max(0, h.EndTime - c.Now));
			JObject reply = Rules.Pay(u, E.CurGold, cost);
			MoveToStable(c, u, h);
			reply["horse"] = h.ToJson(c.State);
			return reply;
		}

		/// <summary>
		/// As GameLogic.GoHouseCost: whole hours of the remaining time plus one for a started hour.
		/// </summary>
		public static int GoHouseCost(int sec)
		{
			TimeSpan ts = TimeSpan.FromSeconds(sec);
			int hour = (int)ts.TotalHours;
			if (ts.Minutes > 0 || ts.Seconds > 0)
			{
				hour++;
			}
			return hour * Cfg.SpeedUpTrainCost;
		}

		private static void MoveToStable(Call c, UserState u, Horse h)
		{
			if (u.HorsesOfType(E.Race).Count() >= u.HouseCapacity)
			{
				throw new ApiError(ApiError.NotEnoughSpace, "The stable is full");
			}
			Setup.GrowUp(h, c.Rng(h.ID));
		}
	}
}
