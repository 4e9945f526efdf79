// Stand-in for the game's server: the user's own (host) jockeys (/jockey/*).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class JockeyApi
	{
		public static void Register(Dictionary<string, Func<Call, JToken>> r)
		{
			r["/jockey/hire"] = Hire;
			r["/jockey/fire"] = Fire;
			r["/jockey/extend"] = Extend;
			r["/jockey/rename"] = Rename;
			r["/jockey/retrain"] = Reset;
			r["/jockey/gear/modify"] = UseGear;
			r["/jockey/item/use"] = UseItem;
		}

		private static Jockey OwnedJockey(Call c)
		{
			Jockey j = c.User.Jockey(c.Int("jockeyID"));
			if (j == null)
			{
				throw new ApiError(ApiError.NotFound, "No such jockey");
			}
			return j;
		}

		/// <summary>
		/// Hires a new jockey (still to be named) for Config.jockeyHireCost gold into a free slot (32 when none is free).
		/// </summary>
		private static JToken Hire(Call c)
		{
			UserState u = c.User;
			if (u.Jockeys.Count >= u.JockeyCapacity)
			{
				throw new ApiError(ApiError.NotEnoughSpace, "No free jockey slot");
			}
			JObject reply = Rules.Pay(u, E.CurGold, Cfg.JockeyHireCost);
			Jockey j = Setup.NewJockey(c.State, c.Rng(u.Counter++));
			j.Name = "Rookie";
			u.Jockeys.Add(j);
			reply["jockey"] = j.ToJson();
			return reply;
		}

		private static JToken Fire(Call c)
		{
			UserState u = c.User;
			Jockey j = OwnedJockey(c);
			foreach (Gear g in u.Gears.Where(g => g.JockeyID == j.ID))
			{
				g.JockeyID = 0;
			}
			u.Jockeys.Remove(j);
			return new JObject();
		}

		private static JToken Extend(Call c)
		{
			UserState u = c.User;
			JObject reply = Rules.Pay(u, E.CurGold, Cfg.JockeyExCost);
			u.JockeyCapacity += Cfg.JockeyExCapacity;
			return reply;
		}

		private static JToken Rename(Call c)
		{
			Jockey j = OwnedJockey(c);
			string name = c.Str("name").Trim();
			if (name.Length < 1 || name.Length > 10)
			{
				throw new ApiError(ApiError.NotAllowed, "Invalid jockey name");
			}
			j.Name = name;
			j.Renamed = true;
			return new JObject();
		}

		/// <summary>
		/// Retraining clears the jockey's skills for Config.jockeyRebuildCost gold.
		/// </summary>
		private static JToken Reset(Call c)
		{
			UserState u = c.User;
			Jockey j = OwnedJockey(c);
			JObject reply = Rules.Pay(u, E.CurGold, Cfg.JockeyRebuildCost);
			j.Skill.Clear();
			reply["jockey"] = j.ToJson();
			return reply;
		}

		/// <summary>
		/// Toggles a gear (by worldID) on the jockey: off when he wears it, else on, replacing a worn gear of the same kind
		/// (subType); a jockey wears at most baseJockeyGear gears. Answers every gear row [worldID, gearID, jockeyID].
		/// </summary>
		private static JToken UseGear(Call c)
		{
			UserState u = c.User;
			Jockey j = OwnedJockey(c);
			int worldID = c.Int("gearID");
			Gear gear = u.Gears.FirstOrDefault(g => g.WorldID == worldID);
			if (gear == null)
			{
				throw new ApiError(ApiError.NotFound, "No such gear");
			}
			if (gear.JockeyID == j.ID)
			{
				gear.JockeyID = 0;
			}
			else
			{
				ItemRow row = c.Data.GearRow(gear.GearID);
				int kind = row == null ? 0 : row.SubType;
				foreach (Gear worn in u.Gears.Where(g => g.JockeyID == j.ID).ToList())
				{
					ItemRow wornRow = c.Data.GearRow(worn.GearID);
					if (wornRow != null && wornRow.SubType == kind)
					{
						worn.JockeyID = 0;
					}
				}
				if (u.Gears.Count(g => g.JockeyID == j.ID) >= Cfg.BaseJockeyGear)
				{
					throw new ApiError(ApiError.NotAllowed, "No free gear slot");
				}
				gear.JockeyID = j.ID;
			}
			return new JObject { ["gear"] = new JArray(u.Gears.Select(g => g.ToJson())) };
		}

		/// <summary>
		/// A stamina item (ConsumableType.jockey): subType 1 gives +30 stamina, any other fills it.
		/// </summary>
		private static JToken UseItem(Call c)
		{
			UserState u = c.User;
			Jockey j = OwnedJockey(c);
			int id = c.Int("itemID");
			ItemRow item = c.Data.Consumable(id);
			if (item == null || item.Type != E.CJockey)
			{
				throw new ApiError(ApiError.NotFound, "Not a stamina item");
			}
			if (j.Stamina >= j.MaxStamina)
			{
				throw new ApiError(ApiError.NotAllowed, "Stamina is full");
			}
			Rules.Use(u.Consumables, id, 1);
			j.Stamina = item.SubType == 1 ? Math.Min(j.MaxStamina, j.Stamina + 30) : j.MaxStamina;
			int remain;
			u.Consumables.TryGetValue(id, out remain);
			return new JObject { ["remain"] = remain, ["jockey"] = j.ToJson() };
		}
	}
}
