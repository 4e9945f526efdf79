// Stand-in for the game's server: the mail box (/mail/reward/claim, /mail/delete).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class MailApi
	{
		public static void Register(Dictionary<string, Func<Call, JToken>> r)
		{
			r["/mail/reward/claim"] = Claim;
			r["/mail/delete"] = Delete;
		}

		/// <summary>
		/// Gives a reward mail's item (matched on its ID and special value) and removes the mail.
		/// </summary>
		private static JToken Claim(Call c)
		{
			UserState u = c.User;
			int id = c.Int("rewardID");
			int special = c.Int("specialValue");
			Mail mail = u.Mails.FirstOrDefault(m => m.ID == id && m.Special == special && m.Type == E.MailItem);
			if (mail == null)
			{
				throw new ApiError(ApiError.NotFound, "No such reward");
			}
			u.Mails.Remove(mail);
			return new JObject
			{
				["reward"] = Rules.Grant(c, u, mail.RewardType, mail.RewardID, mail.Quantity),
				["newAchievement"] = new JArray(),
			};
		}

		private static JToken Delete(Call c)
		{
			UserState u = c.User;
			Mail mail = u.Mails.FirstOrDefault(m => m.ID == c.Int("mailID"));
			if (mail == null)
			{
				throw new ApiError(ApiError.NotFound, "No such mail");
			}
			u.Mails.Remove(mail);
			return new JObject();
		}
	}
}
