// Stand-in for the game's server: the horse auction (/auction/list, /auction/bid); a bid buys the lot at its price.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class AuctionApi
	{
		public const int LotsPerKind = 3;

		public static void Register(Dictionary<string, Func<Call, JToken>> r)
		{
			r["/auction/list"] = List;
			r["/auction/bid"] = Bid;
		}

		/// <summary>
		/// Keeps three foals and three mares on offer; each new lot takes the gallery template of its place in the sequence
		/// (its stats drawn with that place as the seed), priced by its rank (foals 20000 cash a rank, mares 30000; every third lot in gold).
		/// </summary>
		public static void Refill(Server server)
		{
			State state = server.State;
			foreach (int kind in new[] { E.Child, E.Retire })
			{
				while (state.Auction.Count(l => l.Product.Type == kind) < LotsPerKind)
				{
					int serial = state.NextHorseID;
					Random rng = new Random(7919 * serial + kind);
					HorseTemplate[] pool = kind == E.Child ? ConfigApi.Yearlings : ConfigApi.Mares.Where(m => m.Sex == E.Female).ToArray();
					HorseTemplate t = pool[serial % pool.Length];
					Horse h = Setup.BreedHorse(server, rng, null, t.Name, t.Sex, t.Rank);
					h.Type = kind;
					h.WorldID = t.ID;
					h.Color = t.Color;
					h.Track = t.Track;
					h.Pedigree[0][0] = t.Sire;
					h.Pedigree[0][1] = t.Dam;
					h.Comment = t.Name + ", out of " + t.Dam + ".";
					if (kind == E.Child)
					{
						h.BreedLimit = 0;
						h.RaceRecord = new[] { 0, 0, 0, 0 };
					}
					bool gold = serial % 3 == 0;
					state.Auction.Add(new AuctionLot
					{
						Product = h,
						ItemRank = t.Rank,
						Currency = gold ? E.CurGold : E.CurCash,
						Cost = gold ? 100 * t.Rank : (kind == E.Child ? 20000 : 30000) * t.Rank,
					});
				}
			}
		}

		private static JObject LotJson(Call c, AuctionLot lot)
		{
			return new JObject
			{
				["product"] = lot.Product.ToJson(c.State),
				["itemRank"] = lot.ItemRank,
				["currency"] = lot.Currency,
				["cost"] = lot.Cost,
				["limit"] = false,
			};
		}

		private static JToken List(Call c)
		{
			UserState u = c.User;
			int now = c.Now;
			foreach (AuctionLot lot in c.State.Auction.Where(l => l.Product.Type == E.Child))
			{
				lot.Product.StartTime = now;
				lot.Product.EndTime = now + Cfg.FoalGrowSeconds;
			}
			return new JObject
			{
				["yearlingList"] = new JArray(c.State.Auction.Where(l => l.Product.Type == E.Child).Select(l => LotJson(c, l))),
				["mareList"] = new JArray(c.State.Auction.Where(l => l.Product.Type == E.Retire).Select(l => LotJson(c, l))),
			};
		}

		/// <summary>
		/// The bidder pays the lot's price and gets the horse into the foal farm or the breed farm (32 when full);
		/// the lot leaves the auction and a new one takes its place.
		/// </summary>
		private static JToken Bid(Call c)
		{
			UserState u = c.User;
			int type = c.Int("auctionType");
			int productID = c.Int("productID");
			AuctionLot lot = c.State.Auction.FirstOrDefault(l => l.Product.ID == productID && l.Product.Type == type);
			if (lot == null)
			{
				throw new ApiError(ApiError.NotFound, "The lot is sold");
			}
			if (type == E.Child && u.HorsesOfType(E.Child).Count() >= u.ChildFarmCapacity)
			{
				throw new ApiError(ApiError.NotEnoughSpace, "The foal farm is full");
			}
			if (type == E.Retire && u.HorsesOfType(E.Retire).Count() >= u.FarmCapacity)
			{
				throw new ApiError(ApiError.NotEnoughSpace, "The breed farm is full");
			}
			JObject reply = Rules.Pay(u, lot.Currency, lot.Cost);
			c.State.Auction.Remove(lot);
			Horse h = lot.Product;
			h.OwnerID = u.UserID;
			if (h.Type == E.Child)
			{
				h.StartTime = c.Now;
				h.EndTime = c.Now + Cfg.FoalGrowSeconds;
			}
			u.Horses.Add(h);
			if (!u.HorseGalary.Contains(h.WorldID))
			{
				u.HorseGalary.Add(h.WorldID);
			}
			Refill(c.Server);
			reply["horse"] = h.ToJson(c.State);
			return reply;
		}
	}
}
