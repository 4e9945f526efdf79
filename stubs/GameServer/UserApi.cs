// Stand-in for the game's server: accounts and the user's own settings (/user/*, and /jockey/gear/sell of API.User.ItemSell).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class UserApi
	{
		public static void Register(Dictionary<string, Func<Call, JToken>> r)
		{
			r["/user/newAccount"] = CreateUser;
			r["/user/ac/bind"] = BindAcc;
			r["/user/ac/login"] = LoginAcc;
			r["/user/login"] = Login;
			r["/user/icon/change"] = ChangeIcon;
			r["/user/rename"] = Rename;
			r["/user/silk/unlock"] = BuySilk;
			r["/user/silk/change"] = ChangeSilk;
			r["/user/achievement/claim"] = ClaimAchievement;
			r["/user/item/use"] = UseItem;
			r["/jockey/gear/sell"] = SellGear;
		}

		/// <summary>
		/// Registers a user with the owner name and the starting stable; answers the uid and secret the client saves.
		/// </summary>
		private static JToken CreateUser(Call c)
		{
			string name = c.Str("name").Trim();
			if (name.Length < 2 || name.Length > 8)
			{
				throw new ApiError(ApiError.NotAllowed, "The owner name must be 2-8 characters");
			}
			UserState u = Setup.NewUser(c, name);
			return new JObject { ["uid"] = u.Uid, ["secret"] = u.Secret };
		}

		/// <summary>
		/// Binds account name + password to the uid/secret. Codes as BindAcc.Error: 4 wrong uid/secret, 5 account exists, 6 invalid.
		/// </summary>
		private static JToken BindAcc(Call c)
		{
			UserState u = c.State.UserByUid(c.Str("uid"));
			if (u == null || u.Secret != c.Str("secret"))
			{
				throw new ApiError(ApiError.Wrong, "Unknown user");
			}
			string account = c.Str("account");
			string password = c.Str("password");
			if (account.Length < 4 || account.Length > 10 || password.Length < 4 || password.Length > 10)
			{
				throw new ApiError(ApiError.Invalid, "Invalid account or password");
			}
			UserState owner = c.State.UserByAccount(account);
			if (owner != null && owner != u)
			{
				throw new ApiError(ApiError.AccountExist, "Account exists");
			}
			u.Account = account;
			u.Password = password;
			return new JObject();
		}

		/// <summary>
		/// Account login: 5 when no such account, 4 when the password is wrong.
		/// </summary>
		private static JToken LoginAcc(Call c)
		{
			UserState u = c.State.UserByAccount(c.Str("account"));
			if (u == null)
			{
				throw new ApiError(ApiError.NotExist, "Account does not exist");
			}
			if (u.Password != c.Str("password"))
			{
				throw new ApiError(ApiError.Wrong, "Wrong password");
			}
			return new JObject
			{
				["loginData"] = new JObject { ["uid"] = u.Uid, ["secret"] = u.Secret, ["uAccount"] = u.Account, ["uPassword"] = u.Password }
			};
		}

		/// <summary>
		/// Login by uid + secret (Login.ErrorCode 5: no such user; 4: the secret or the bound account does not match).
		/// Gives a new session and, on the first login of a day, the day's login bonus.
		/// </summary>
		private static JToken Login(Call c)
		{
			UserState u = c.State.UserByUid(c.Str("uid"));
			if (u == null)
			{
				throw new ApiError(ApiError.NotExist, "Account does not exist");
			}
			string account = c.Str("account");
			if (u.Secret != c.Str("secret") || (account.Length > 0 && !string.Equals(account, u.Account, StringComparison.OrdinalIgnoreCase)))
			{
				throw new ApiError(ApiError.Wrong, "Not a login account");
			}
			Rules.RefreshAP(c, u);
			u.Session = Guid.NewGuid().ToString("N");
			int now = c.Now;
			int today = now / 86400;
			bool firstLogin = u.LastLoginDay != today;
			if (firstLogin)
			{
				u.KeepLogin = u.LastLoginDay == today - 1 ? u.KeepLogin % 7 + 1 : 1;
				u.LastLoginDay = today;
				int[] bonus = ConfigApi.LoginBonus(c.Data)[u.KeepLogin - 1];
				Rules.Grant(c, u, bonus[0], bonus[1], bonus[2]);
			}
			string self = c.Server.BaseAddress;
			return new JObject
			{
				["user"] = u.ToJson(),
				["firstLogin"] = firstLogin,
				["keepLogin"] = u.KeepLogin,
				["raceHorse"] = Horses(c, u, E.Race),
				["mareHorse"] = Horses(c, u, E.Retire),
				["yearlingHorse"] = Horses(c, u, E.Child),
				["jockey"] = new JArray(u.Jockeys.Select(j => j.ToJson())),
				["gear"] = new JArray(u.Gears.Select(g => g.ToJson())),
				["mailBox"] = new JArray(u.Mails.Select(m => m.ToJson())),
				["adHoc"] = new JArray(new JObject { ["adhocUrl"] = self + "/img/adhoc1.png", ["adhocTarget"] = self + "/page/news" }),
				["dailyUpdateCounter"] = Math.Max(60, (today + 1) * 86400 - now),
				["announcement"] = new JArray(
					new JArray("Welcome", "The racing season has begun. Train your horses and enter the races!", "Racing Club", now + 30 * 86400),
					new JArray("Maintenance", "No maintenance is planned.", "Racing Club", now + 7 * 86400)),
				["images"] = new JObject
				{
					["luckydrawURL"] = self + "/img/luckydraw.png",
					["ldActionURL"] = self + "/page/luckydraw",
					["eventURL"] = new JArray(self + "/img/event1.png", self + "/img/event2.png"),
					["eActionURL"] = new JArray(self + "/page/event1?", self + "/page/event2?"),
					["shopURL"] = self + "/img/shop.png",
					["sActionURL"] = self + "/page/shop",
				},
				["events"] = new JArray(),
			};
		}

		public static JArray Horses(Call c, UserState u, int type)
		{
			return new JArray(u.HorsesOfType(type).Select(h => h.ToJson(c.State)));
		}

		private static JToken ChangeIcon(Call c)
		{
			int icon = c.Int("iconID");
			if (icon < 1 || icon > 24)
			{
				throw new ApiError(ApiError.NotFound, "Unknown icon");
			}
			c.User.Icon = icon;
			return new JObject();
		}

		/// <summary>
		/// The client checked the gold (Config.Cost_ChangeName) and does not read the reply; the gold is taken here.
		/// </summary>
		private static JToken Rename(Call c)
		{
			UserState u = c.User;
			string name = c.Str("name").Trim();
			if (name.Length < 2 || name.Length > 8)
			{
				throw new ApiError(ApiError.NotAllowed, "The owner name must be 2-8 characters");
			}
			JObject reply = Rules.Pay(u, E.CurGold, Cfg.RenameCost);
			u.Name = name;
			return reply;
		}

		private static JToken BuySilk(Call c)
		{
			UserState u = c.User;
			int id = c.Int("silkPatternID");
			object[] silk = ConfigApi.Silks.FirstOrDefault(s => (int)s[0] == id);
			if (silk == null)
			{
				throw new ApiError(ApiError.NotFound, "Unknown silk");
			}
			if (u.Silks.Contains(id))
			{
				throw new ApiError(ApiError.AlreadyDone, "Silk already owned");
			}
			if ((int)silk[3] == 0)
			{
				throw new ApiError(ApiError.NotAllowed, "Silk not for sale");
			}
			JObject reply = Rules.Pay(u, (int)silk[3], (int)silk[4]);
			u.Silks.Add(id);
			return reply;
		}

		private static JToken ChangeSilk(Call c)
		{
			UserState u = c.User;
			int pattern = c.Int("silkPatternID");
			int main = c.Int("silkMainColorID");
			int sub = c.Int("silkSubColorID");
			if (!u.Silks.Contains(pattern))
			{
				throw new ApiError(ApiError.NotAllowed, "Silk not owned");
			}
			if (main < 1 || main > 15 || sub < 1 || sub > 15)
			{
				throw new ApiError(ApiError.NotFound, "Unknown colour");
			}
			u.SilkP = pattern;
			u.SilkMain = main;
			u.SilkSub = sub;
			return new JObject();
		}

		private static JToken ClaimAchievement(Call c)
		{
			UserState u = c.User;
			int id = c.Int("achievementID");
			bool claimed;
			if (!u.Achievements.TryGetValue(id, out claimed))
			{
				throw new ApiError(ApiError.NotAllowed, "Achievement not done");
			}
			if (claimed)
			{
				throw new ApiError(ApiError.AlreadyDone, "Achievement already claimed");
			}
			u.Achievements[id] = true;
			int[] reward = Rules.AchievementReward(c.Data, id);
			return new JObject
			{
				["prize"] = Rules.Grant(c, u, reward[1], reward[2], reward[3]),
				["newAchievement"] = new JArray(),
			};
		}

		/// <summary>
		/// A train tool (ConsumableType.train): one is used and the training buff lasts 1, 3 or 8 hours by its subType.
		/// </summary>
		private static JToken UseItem(Call c)
		{
			UserState u = c.User;
			int id = c.Int("itemID");
			ItemRow item = c.Data.Consumable(id);
			if (item == null || item.Type != E.CTrain)
			{
				throw new ApiError(ApiError.NotFound, "Not a train tool");
			}
			Rules.Use(u.Consumables, id, 1);
			int hours = item.SubType <= 1 ? 1 : item.SubType == 2 ? 3 : 8;
			u.TrainTool = id;
			u.ToolEndTime = c.Now + hours * 3600;
			int remain;
			u.Consumables.TryGetValue(id, out remain);
			return new JObject { ["remain"] = remain, ["endTime"] = u.ToolEndTime };
		}

		/// <summary>
		/// Sells a gear by its worldID for Config.sellGearCost cash.
		/// </summary>
		private static JToken SellGear(Call c)
		{
			UserState u = c.User;
			int worldID = c.Int("gearID");
			Gear gear = u.Gears.FirstOrDefault(g => g.WorldID == worldID);
			if (gear == null)
			{
				throw new ApiError(ApiError.NotFound, "No such gear");
			}
			u.Gears.Remove(gear);
			return Rules.Earn(u, E.CurCash, Cfg.SellGearCost);
		}
	}
}
