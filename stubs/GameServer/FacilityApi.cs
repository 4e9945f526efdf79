// Stand-in for the game's server: training facilities, the stable and the two farms (upgrade and extend).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class FacilityApi
	{
		public static void Register(Dictionary<string, Func<Call, JToken>> r)
		{
			r["/facility/upgrade"] = FacilityUpgrade;
			r["/stall/upgrade"] = c => Upgrade(c, c.Data.HouseRequirement, u => u.HouseLV, u => { u.HouseLV++; u.HouseCapacity += 5; });
			r["/breedfarm/upgrade"] = c => Upgrade(c, c.Data.BreedFarmRequirement, u => u.FarmLV, u => { u.FarmLV++; u.FarmCapacity += 5; });
			r["/trainfarm/upgrade"] = c => Upgrade(c, c.Data.ChildFarmRequirement, u => u.ChildFarmLV, u => { u.ChildFarmLV++; u.ChildFarmCapacity += 3; });
			r["/stall/extend"] = c => Extend(c, Cfg.StallExCost, u => u.HouseCapacity += Cfg.StallsExCapacity);
			r["/breedfarm/extend"] = c => Extend(c, Cfg.BreedFarmExCost, u => u.FarmCapacity += Cfg.BreedFarmExCapacity);
			r["/trainfarm/extend"] = c => Extend(c, Cfg.TrainFarmExCost, u => u.ChildFarmCapacity += Cfg.TrainFarmExCapacity);
		}

		/// <summary>
		/// A facility at level L (stored L-1) goes to L+1 for Database.facilityRequirement[L-1]'s currency and cost,
		/// up to level 5, when the owner has its level.
		/// </summary>
		private static JToken FacilityUpgrade(Call c)
		{
			UserState u = c.User;
			int type = c.Int("facilityType");
			if (type < E.Dirt || type > E.Rest)
			{
				throw new ApiError(ApiError.NotFound, "No such facility");
			}
			int stored;
			u.Facilities.TryGetValue(type, out stored);
			int level = stored + 1;
			if (level >= 5 || level - 1 >= c.Data.FacilityRequirement.Count)
			{
				throw new ApiError(ApiError.NotAllowed, "The facility is at its highest level");
			}
			Requirement req = c.Data.FacilityRequirement[level - 1];
			if (u.Level(c.Data) < req.RequireOwnerLv)
			{
				throw new ApiError(ApiError.NotAllowed, "Owner level too low");
			}
			JObject reply = Rules.Pay(u, req.Currency, req.Cost);
			u.Facilities[type] = level;
			return reply;
		}

		/// <summary>
		/// The stable or a farm goes from level L to L+1 for the requirement row keyed L+1 (the client checks the owner's
		/// level against that key, and so does this), up to level 5.
		/// </summary>
		private static JToken Upgrade(Call c, List<Requirement> table, Func<UserState, int> level, Action<UserState> apply)
		{
			UserState u = c.User;
			int next = level(u) + 1;
			Requirement req = table.FirstOrDefault(t => t.Lv == next);
			if (next > 5 || req == null)
			{
				throw new ApiError(ApiError.NotAllowed, "Already at the highest level");
			}
			if (u.Level(c.Data) < req.Lv)
			{
				throw new ApiError(ApiError.NotAllowed, "Owner level too low");
			}
			JObject reply = Rules.Pay(u, req.Currency, req.Cost);
			apply(u);
			return reply;
		}

		private static JToken Extend(Call c, int cost, Action<UserState> apply)
		{
			UserState u = c.User;
			JObject reply = Rules.Pay(u, E.CurGold, cost);
			apply(u);
			return reply;
		}
	}
}
