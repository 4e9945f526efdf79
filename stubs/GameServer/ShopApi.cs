// Stand-in for the game's server: the shop, the lucky draws (gacha) and the payments, which stay unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class ShopItem
	{
		public int ID;
		public string Tab;
		public string Name;
		public int Currency, Cost;
		public int Type, Value, Qty;
		public int[][] Package;
	}

	public class Gacha
	{
		public int ID;
		public string Title;
		public int Type, Currency, Cost, CostTen, Priority;
		public List<int[]> Items = new List<int[]>();   // [ID, ItemType, rank, quantity]
	}

	public static class ShopApi
	{
		public static void Register(Dictionary<string, Func<Call, JToken>> r)
		{
			r["/shop/list"] = List;
			r["/shop/purchase"] = Buy;
			r["/luckydraw/list"] = GachaList;
			r["/user/luckydraw/draw"] = Draw;
			r["/purchase/diamond"] = StorePurchase;
			r["/payment/mycard/deposit"] = MyCard;
		}

		/// <summary>
		/// The shop's rows by tab (AP, Token, Extend, Consuable, Food, Package). Prices are the server's own (the Database holds none).
		/// </summary>
		public static List<ShopItem> Items(GameData data)
		{
			List<ShopItem> items = new List<ShopItem>
			{
				new ShopItem { ID = 101, Tab = "AP", Name = "AP x5", Currency = E.CurGold, Cost = 50, Type = E.AP, Value = 0, Qty = 5 },
				new ShopItem { ID = 102, Tab = "AP", Name = "AP x20", Currency = E.CurGold, Cost = 180, Type = E.AP, Value = 0, Qty = 20 },
				new ShopItem { ID = 201, Tab = "Token", Name = "Token x500", Currency = E.CurGold, Cost = 100, Type = E.Token, Value = 0, Qty = 500 },
				new ShopItem { ID = 202, Tab = "Token", Name = "Token x3000", Currency = E.CurGold, Cost = 500, Type = E.Token, Value = 0, Qty = 3000 },
				new ShopItem { ID = 301, Tab = "Extend", Name = "Stable space", Currency = E.CurGold, Cost = Cfg.StallExCost, Type = E.HouseCapacity, Value = 0, Qty = 1 },
				new ShopItem { ID = 302, Tab = "Extend", Name = "Breed farm space", Currency = E.CurGold, Cost = Cfg.BreedFarmExCost, Type = E.BreedCapacity, Value = 0, Qty = 1 },
				new ShopItem { ID = 303, Tab = "Extend", Name = "Foal farm space", Currency = E.CurGold, Cost = Cfg.TrainFarmExCost, Type = E.ChildCapacity, Value = 0, Qty = 1 },
				new ShopItem { ID = 304, Tab = "Extend", Name = "Jockey slot", Currency = E.CurGold, Cost = Cfg.JockeyExCost, Type = E.JockeyCapacity, Value = 0, Qty = 1 },
			};
			foreach (ItemRow c in data.Consumables.Where(c => c.ID != 0))
			{
				items.Add(new ShopItem { ID = 400 + c.ID, Tab = "Consuable", Name = c.Name, Currency = E.CurToken, Cost = 100 * Math.Max(1, c.Rank), Type = E.Consumable, Value = c.ID, Qty = 1 });
			}
			foreach (FoodRow f in data.Foods.Where(f => f.ID != 1))
			{
				items.Add(new ShopItem { ID = 500 + f.ID, Tab = "Food", Name = f.Name, Currency = E.CurCash, Cost = 500 * Math.Max(1, f.Rank), Type = E.Food, Value = f.ID, Qty = 5 });
			}
			FoodRow best = data.Foods.OrderByDescending(f => f.Rank).First();
			ItemRow tool = data.ConsumablesOfType(E.CTrain).FirstOrDefault() ?? data.Consumables.First();
			items.Add(new ShopItem
			{
				ID = 601, Tab = "Package", Name = "Starter Pack", Currency = E.CurGold, Cost = 300,
				Package = new[] { new[] { E.Food, best.ID, 5 }, new[] { E.Consumable, tool.ID, 2 }, new[] { E.AP, 0, 10 } }
			});
			return items;
		}

		private static JToken List(Call c)
		{
			int now = c.Now;
			JObject shop = new JObject();
			foreach (string tab in new[] { "AP", "Token", "Extend", "Consuable", "Food", "Package" })
			{
				shop[tab] = new JArray();
			}
			foreach (ShopItem item in Items(c.Data))
			{
				JObject row = new JObject
				{
					["itemID"] = item.ID, ["itemName"] = item.Name, ["itemCurrency"] = item.Currency, ["itemCost"] = item.Cost,
					["limitSell"] = 0, ["startTime"] = now - 86400, ["endTime"] = now + 30 * 86400,
				};
				if (item.Package != null)
				{
					row["packageContent"] = new JArray(item.Package.Select(p => new JObject { ["itemValue"] = p[1], ["itemType"] = p[0], ["itemQty"] = p[2] }));
					row["packageIcon"] = 1;
				}
				else
				{
					row["itemType"] = item.Type;
					row["itemValue"] = item.Value;
					row["itemQty"] = item.Qty;
				}
				((JArray)shop[item.Tab]).Add(row);
			}
			return new JObject { ["shop"] = shop };
		}

		private static JToken Buy(Call c)
		{
			UserState u = c.User;
			ShopItem item = Items(c.Data).FirstOrDefault(i => i.ID == c.Int("itemID"));
			if (item == null)
			{
				throw new ApiError(ApiError.NotFound, "No such shop item");
			}
			JObject reply = Rules.Pay(u, item.Currency, item.Cost);
			JArray items = new JArray();
			if (item.Package != null)
			{
				foreach (int[] p in item.Package)
				{
					items.Add(Rules.Grant(c, u, p[0], p[1], p[2]));
				}
			}
			else
			{
				items.Add(Rules.Grant(c, u, item.Type, item.Value, item.Qty));
			}
			reply["current"] = u.Currency[item.Currency];
			reply["items"] = items;
			return reply;
		}

		public static List<Gacha> Gachas(GameData data)
		{
			List<Gacha> list = new List<Gacha>();
			Gacha cards = new Gacha { ID = 1, Title = "Stallion Draw", Type = E.GHorseCard, Currency = E.CurGold, Cost = 300, CostTen = 3000, Priority = 1 };
			cards.Items.AddRange(ConfigApi.HorseCards.Select(h => new[] { h.ID, E.HorseCard, h.Rank, 1 }));
			list.Add(cards);
			Gacha gear = new Gacha { ID = 2, Title = "Gear Draw", Type = E.GGear, Currency = E.CurToken, Cost = 500, CostTen = 5000, Priority = 2 };
			gear.Items.AddRange(data.Gears.Select(g => new[] { g.ID, E.Gear, Math.Max(1, g.Rank), 1 }));
			list.Add(gear);
			Gacha acc = new Gacha { ID = 3, Title = "Accessory Draw", Type = E.GAccessory, Currency = E.CurRed, Cost = 1, CostTen = 10, Priority = 3 };
			acc.Items.AddRange(data.Accessories.Select(a => new[] { a.ID, E.Accessory, Math.Max(1, a.Rank), 1 }));
			list.Add(acc);
			Gacha food = new Gacha { ID = 4, Title = "Food Draw", Type = E.GFood, Currency = E.CurCash, Cost = 2000, CostTen = 20000, Priority = 4 };
			food.Items.AddRange(data.Foods.Select(f => new[] { f.ID, E.Food, Math.Max(1, f.Rank), 3 }));
			list.Add(food);
			Gacha inherit = new Gacha { ID = 5, Title = "Breeding Draw", Type = E.GInherit, Currency = E.CurBlue, Cost = 1, CostTen = 10, Priority = 5 };
			inherit.Items.AddRange(data.Consumables.Where(x => x.Type >= E.CFur && x.Type <= E.CSkillFactor).Select(x => new[] { x.ID, E.Consumable, Math.Max(1, x.Rank), 1 }));
			list.Add(inherit);
			Gacha train = new Gacha { ID = 6, Title = "Training Draw", Type = E.GTrain, Currency = E.CurToken, Cost = 300, CostTen = 3000, Priority = 6 };
			train.Items.AddRange(data.Consumables.Where(x => x.Type == E.CTrain || x.Type == E.CJockey).Select(x => new[] { x.ID, E.Consumable, Math.Max(1, x.Rank), 1 }));
			list.Add(train);
			return list.Where(g => g.Items.Count > 0).ToList();
		}

		/// <summary>
		/// The lucky draws. The client reads data as a list (data.Count, data[i]) and also reads data["errorCode"]; so
		/// data is an object keyed by draw id (read by position as a list, errorCode absent = 0), with no errorCode member.
		/// </summary>
		private static JToken GachaList(Call c)
		{
			c.BareData = true;
			int now = c.Now;
			JObject result = new JObject();
			foreach (Gacha g in Gachas(c.Data))
			{
				result[g.ID.ToString()] = new JObject
				{
					["luckyDrawID"] = g.ID, ["ldTitle"] = g.Title, ["ldType"] = g.Type, ["ldCurrency"] = g.Currency, ["ldCost"] = g.Cost,
					["ldCostTen"] = g.CostTen, ["endTime"] = now + 30 * 86400, ["priority"] = g.Priority,
					["luckyDrawItem"] = new JArray(g.Items.Select(i => new JArray(i[0], i[1], i[2], i[3], 0))),
				};
			}
			return result;
		}

		/// <summary>
		/// One draw (isPackage False, ldCost) or eleven (True, ldCostTen); each pick is weighted 7 - rank, from a seeded draw.
		/// </summary>
		private static JToken Draw(Call c)
		{
			UserState u = c.User;
			Gacha g = Gachas(c.Data).FirstOrDefault(x => x.ID == c.Int("luckyDrawID"));
			if (g == null)
			{
				throw new ApiError(ApiError.NotFound, "No such lucky draw");
			}
			bool package = c.Bool("isPackage");
			int count = package ? 11 : 1;
			int cost = package ? g.CostTen : g.Cost;
			if (package && cost <= 0)
			{
				throw new ApiError(ApiError.NotAllowed, "No 11-draw");
			}
			JObject reply = Rules.Pay(u, g.Currency, cost);
			Random rng = c.Rng(u.Counter++);
			int total = g.Items.Sum(i => Math.Max(1, 7 - i[2]));
			JArray items = new JArray();
			for (int n = 0; n < count; n++)
			{
				int pick = rng.Next(total);
				int[] chosen = g.Items[0];
				foreach (int[] i in g.Items)
				{
					pick -= Math.Max(1, 7 - i[2]);
					if (pick < 0)
					{
						chosen = i;
						break;
					}
				}
				JArray granted = Rules.Grant(c, u, chosen[1], chosen[0], chosen[3]);
				if (chosen[1] == E.HorseCard && !u.HorseGalary.Contains(chosen[0]))
				{
					u.HorseGalary.Add(chosen[0]);
				}
				items.Add(new JArray(chosen[0], chosen[1], chosen[2], chosen[3], granted[3]));
			}
			reply["current"] = u.Currency[g.Currency];
			reply["items"] = items;
			return reply;
		}

		/// <summary>
		/// Billing stays unpaid: no store purchase can be made here.
		/// </summary>
		private static JToken StorePurchase(Call c)
		{
			throw new ApiError(ApiError.StoreUnpaid, "Store purchases are not available");
		}

		/// <summary>
		/// Billing stays unpaid: code 61 (the client shows the server's message).
		/// </summary>
		private static JToken MyCard(Call c)
		{
			throw new ApiError(ApiError.CardUnpaid, "Card payments are not available");
		}
	}
}
