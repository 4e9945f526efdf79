// Stand-in for the game's server: the shared rules (config values, AP, paying, granting items, achievements).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>
	/// The numbers /config/basic/get sends (Game.Config) and the server uses the same way.
	/// </summary>
	public static class Cfg
	{
		public const int MaxAP = 20;
		public const int APRecoverTime = 300;
		public const int RenameCost = 50;             // gold (UserInfo_View money check)
		public const int JockeyHireCost = 100;        // gold (JockeySlot)
		public const int JockeyRebuildCost = 50;      // gold (JockeyInfo_View reset)
		public const int BaseJockeyCapacity = 2;
		public const int BaseJockeyGear = 2;
		public const int MaxJockeyEx = 5;
		public const int JockeyExCost = 100;          // gold (Jockey_View)
		public const int JockeyExCapacity = 1;
		public const int JockeyExGear = 0;
		public const int StallExCost = 200;           // gold (CenterPanel extend dialogs)
		public const int MaxStallsEx = 10;
		public const int StallsExCapacity = 1;
		public const int TrainFarmExCost = 150;
		public const int MaxTrainFarmEx = 10;
		public const int TrainFarmExCapacity = 1;
		public const int BreedFarmExCost = 150;
		public const int MaxBreedFarmEx = 10;
		public const int BreedFarmExCapacity = 1;
		public const int SellBreedCost = 3000;        // cash paid for a breed horse
		public const int SellTrainCost = 2000;        // cash paid for a foal
		public const int SellGearCost = 500;          // cash paid for a gear
		public const int SpeedUpTrainCost = 5;        // gold per started hour (GameLogic.GoHouseCost)
		public const int MaxMsg = 50;
		public const int MaxFriend = 30;
		public const int MaxFriendRequest = 20;
		public const int FoalGrowSeconds = 4 * 3600;
		public const int JockeyMaxStat = 120;
	}

	public static class Rules
	{
		/// <summary>
		/// AP regenerates one point every APRecoverTime seconds from uAPTime, up to maxAP (as the header shows it).
		/// </summary>
		public static void RefreshAP(Call call, UserState u)
		{
			int now = call.Now;
			if (u.AP >= Cfg.MaxAP)
			{
				u.APTime = now;
				return;
			}
			int gained = Math.Max(0, (now - u.APTime) / Cfg.APRecoverTime);
			if (gained > 0)
			{
				u.AP = Math.Min(Cfg.MaxAP, u.AP + gained);
				u.APTime = u.AP >= Cfg.MaxAP ? now : u.APTime + gained * Cfg.APRecoverTime;
			}
		}

		/// <summary>
		/// Takes AP as the client does locally (AP first, then APEx).
		/// </summary>
		public static void SpendAP(Call call, UserState u, int n)
		{
			if (u.AP + u.APEx < n)
			{
				throw new ApiError(ApiError.NotEnoughAP, "Not enough AP");
			}
			for (int i = 0; i < n; i++)
			{
				if (u.AP > 0)
				{
					if (u.AP >= Cfg.MaxAP)
					{
						u.APTime = call.Now;
					}
					u.AP--;
				}
				else
				{
					u.APEx--;
				}
			}
		}

		/// <summary>
		/// Takes the cost from the currency and answers {currency, cost, current} (current = the new balance).
		/// </summary>
		public static JObject Pay(UserState u, int currency, int cost)
		{
			if (currency < 0 || currency >= u.Currency.Length)
			{
				throw new ApiError(ApiError.NotFound, "Unknown currency");
			}
			if (u.Currency[currency] < cost)
			{
				throw new ApiError(ApiError.NotEnoughCurrency, "Not enough currency");
			}
			u.Currency[currency] -= cost;
			return CurrencyReply(u, currency, cost);
		}

		public static JObject Earn(UserState u, int currency, int amount)
		{
			u.Currency[currency] += amount;
			return CurrencyReply(u, currency, amount);
		}

		public static JObject CurrencyReply(UserState u, int currency, int cost)
		{
			return new JObject { ["currency"] = currency, ["cost"] = cost, ["current"] = u.Currency[currency] };
		}

		public static int CurrencyOfItemType(int itemType)
		{
			switch (itemType)
			{
				case E.Gold: return E.CurGold;
				case E.Cash: return E.CurCash;
				case E.Token: return E.CurToken;
				case E.BlackTicket: return E.CurBlack;
				case E.RedTicket: return E.CurRed;
				case E.BlueTicket: return E.CurBlue;
				case E.YellowTicket: return E.CurYellow;
				case E.GreenTicket: return E.CurGreen;
				case E.GoldTicket: return E.CurGoldT;
				case E.SilverTicket: return E.CurSilver;
			}
			return -1;
		}

		/// <summary>
		/// Gives one item as UserControl.UpdateUserItem applies it, and answers the NewItemData row [type, ID, quantity, worldID].
		/// </summary>
		public static JArray Grant(Call call, UserState u, int type, int id, int qty)
		{
			int worldID = 0;
			switch (type)
			{
				case E.Food:
					Add(u.Foods, id, qty);
					break;
				case E.Consumable:
					Add(u.Consumables, id, qty);
					break;
				case E.Accessory:
					Add(u.Accessories, id, qty);
					break;
				case E.HorseCard:
					Add(u.HorseCards, id, qty);
					break;
				case E.Gear:
					worldID = call.State.NextGearWorldID++;
					u.Gears.Add(new Gear { WorldID = worldID, GearID = id });
					break;
				case E.AP:
					u.APEx += qty;
					break;
				case E.HouseCapacity:
					u.HouseCapacity += Cfg.StallsExCapacity;
					break;
				case E.BreedCapacity:
					u.FarmCapacity += Cfg.BreedFarmExCapacity;
					break;
				case E.ChildCapacity:
					u.ChildFarmCapacity += Cfg.TrainFarmExCapacity;
					break;
				case E.JockeyCapacity:
					u.JockeyCapacity += Cfg.JockeyExCapacity;
					break;
				default:
					int currency = CurrencyOfItemType(type);
					if (currency >= 0)
					{
						u.Currency[currency] += qty;
					}
					break;
			}
			return new JArray(type, id, qty, worldID);
		}

		public static void Add(Dictionary<int, int> d, int id, int qty)
		{
			int have;
			d.TryGetValue(id, out have);
			if (have + qty <= 0)
			{
				d.Remove(id);
			}
			else
			{
				d[id] = have + qty;
			}
		}

		public static void Use(Dictionary<int, int> d, int id, int qty)
		{
			int have;
			d.TryGetValue(id, out have);
			if (qty <= 0 || have < qty)
			{
				throw new ApiError(ApiError.NotEnoughItem, "Not enough items");
			}
			Add(d, id, -qty);
		}

		// Achievement ids of Resources/Database.json: 1 First Race, 2 First Win, 3 First Foal, 4 Ten Races, 5 First G3 Win,
		// 6 First G1 Win, 7 Full Stable, 8 Hire a Jockey.
		public const int AchRace = 1, AchWin = 2, AchFoal = 3, AchTenRaces = 4, AchG3Win = 5, AchG1Win = 6, AchFullStable = 7, AchHire = 8;

		/// <summary>
		/// Marks an achievement as done (not claimed) the first time; answers the ids that became done (the newAchievement list).
		/// </summary>
		public static JArray Unlock(Call call, UserState u, params int[] ids)
		{
			JArray done = new JArray();
			foreach (int id in ids)
			{
				if (call.Data.Achievements.Contains(id) && !u.Achievements.ContainsKey(id))
				{
					u.Achievements[id] = false;
					done.Add(id);
				}
			}
			return done;
		}

		/// <summary>
		/// The reward of an achievement: [achievementID, rewardItemType, itemID, itemQty] in the config.
		/// </summary>
		public static int[] AchievementReward(GameData data, int id)
		{
			if (id % 2 == 0 && data.Foods.Count > 1)
			{
				FoodRow food = data.Foods[Math.Min(data.Foods.Count - 1, 1 + id % (data.Foods.Count - 1))];
				return new[] { id, E.Food, food.ID, 3 };
			}
			return new[] { id, E.Gold, 0, 50 * id };
		}

		public static int Clamp(int v, int lo, int hi)
		{
			return Math.Max(lo, Math.Min(hi, v));
		}

		public static float Clamp(float v, float lo, float hi)
		{
			return Math.Max(lo, Math.Min(hi, v));
		}
	}
}
