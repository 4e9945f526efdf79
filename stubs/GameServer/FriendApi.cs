// Stand-in for the game's server: friends, friend requests and messages between users (/friend/*).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class FriendApi
	{
		public static void Register(Dictionary<string, Func<Call, JToken>> r)
		{
			r["/friend/list"] = List;
			r["/friend/message/list"] = MessageList;
			r["/friend/search"] = Search;
			r["/friend/name/search"] = NameSearch;
			r["/friend/request/send"] = SendRequest;
			r["/friend/request/accept"] = Accept;
			r["/friend/request/reject"] = Reject;
			r["/friend/message/delete"] = DeleteMessage;
			r["/friend/message/send"] = SendMessage;
			r["/friend/delete"] = Delete;
			r["/friend/horse/get"] = FriendHorses;
		}

		private static UserState Other(Call c, int userID)
		{
			UserState other = c.State.UserByID(userID);
			if (other == null)
			{
				throw new ApiError(ApiError.NotFound, "No such player");
			}
			return other;
		}

		private static JToken List(Call c)
		{
			UserState u = c.User;
			return new JObject { ["friend"] = new JArray(u.Friends.Select(id => c.State.UserByID(id)).Where(f => f != null).Select(f => f.FriendJson())) };
		}

		private static JToken MessageList(Call c)
		{
			UserState u = c.User;
			return new JObject { ["messages"] = new JArray(u.Messages.OrderByDescending(m => m.Created).Select(m => m.ToJson())) };
		}

		private static JToken Search(Call c)
		{
			UserState u = c.User;
			return new JObject { ["friend"] = Other(c, c.Int("userID")).FriendJson() };
		}

		/// <summary>
		/// The player whose name matches (case-insensitive), else the first whose name contains the text.
		/// </summary>
		private static JToken NameSearch(Call c)
		{
			UserState u = c.User;
			string name = c.Str("name").Trim();
			if (name.Length == 0)
			{
				throw new ApiError(ApiError.NotFound, "No such player");
			}
			List<UserState> others = c.State.Users.Values.Where(x => x != u).OrderBy(x => x.UserID).ToList();
			UserState found = others.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase))
				?? others.FirstOrDefault(x => x.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
			if (found == null)
			{
				throw new ApiError(ApiError.NotFound, "No such player");
			}
			return new JObject { ["friend"] = found.FriendJson() };
		}

		/// <summary>
		/// Puts a friend request (message type 1) in the other player's message list.
		/// </summary>
		private static JToken SendRequest(Call c)
		{
			UserState u = c.User;
			UserState other = Other(c, c.Int("userID"));
			if (other == u)
			{
				throw new ApiError(ApiError.NotAllowed, "That is you");
			}
			if (u.Friends.Contains(other.UserID))
			{
				throw new ApiError(ApiError.AlreadyDone, "Already friends");
			}
			if (other.Messages.Any(m => m.Type == E.MsgRequest && m.SenderID == u.UserID))
			{
				throw new ApiError(ApiError.AlreadyDone, "Request already sent");
			}
			if (u.Friends.Count >= Cfg.MaxFriend || other.Friends.Count >= Cfg.MaxFriend)
			{
				throw new ApiError(ApiError.NotEnoughSpace, "The friend list is full");
			}
			other.Messages.Add(new Message
			{
				SenderID = u.UserID, Sender = u.Name, Icon = u.Icon, Type = E.MsgRequest, MsgID = c.State.NextMsgID++,
				Title = "Friend request", Content = u.Name + " wants to be your friend.", Created = c.Now
			});
			return new JObject();
		}

		private static Message OwnMessage(Call c)
		{
			Message m = c.User.Messages.FirstOrDefault(x => x.MsgID == c.Int("msgID"));
			if (m == null)
			{
				throw new ApiError(ApiError.NotFound, "No such message");
			}
			return m;
		}

		/// <summary>
		/// Accepting a request (by its msgID) makes both players friends and removes the request.
		/// </summary>
		private static JToken Accept(Call c)
		{
			UserState u = c.User;
			Message m = OwnMessage(c);
			if (m.Type != E.MsgRequest)
			{
				throw new ApiError(ApiError.NotAllowed, "Not a friend request");
			}
			UserState other = Other(c, m.SenderID);
			if (!u.Friends.Contains(other.UserID) && u.Friends.Count >= Cfg.MaxFriend)
			{
				throw new ApiError(ApiError.NotEnoughSpace, "The friend list is full");
			}
			u.Messages.Remove(m);
			u.Friends.Add(other.UserID);
			other.Friends.Add(u.UserID);
			return new JObject { ["friend"] = other.FriendJson() };
		}

		private static JToken Reject(Call c)
		{
			Message m = OwnMessage(c);
			c.User.Messages.Remove(m);
			return new JObject();
		}

		private static JToken DeleteMessage(Call c)
		{
			Message m = OwnMessage(c);
			c.User.Messages.Remove(m);
			return new JObject();
		}

		/// <summary>
		/// Puts a message (type 2) in the other player's message list.
		/// </summary>
		private static JToken SendMessage(Call c)
		{
			UserState u = c.User;
			UserState other = Other(c, c.Int("userID"));
			string title = c.Str("title");
			string content = c.Str("content");
			if (title.Length == 0 || content.Length == 0)
			{
				throw new ApiError(ApiError.NotAllowed, "Empty message");
			}
			if (other.Messages.Count >= Cfg.MaxMsg)
			{
				throw new ApiError(ApiError.NotEnoughSpace, "The message box is full");
			}
			other.Messages.Add(new Message
			{
				SenderID = u.UserID, Sender = u.Name, Icon = u.Icon, Type = E.MsgText, MsgID = c.State.NextMsgID++,
				Title = title, Content = content, Created = c.Now
			});
			return new JObject();
		}

		private static JToken Delete(Call c)
		{
			UserState u = c.User;
			UserState other = Other(c, c.Int("userID"));
			if (!u.Friends.Remove(other.UserID))
			{
				throw new ApiError(ApiError.NotFound, "Not a friend");
			}
			other.Friends.Remove(u.UserID);
			return new JObject();
		}

		/// <summary>
		/// A friend's race horses (FriendHouse_View).
		/// </summary>
		private static JToken FriendHorses(Call c)
		{
			UserState u = c.User;
			UserState other = Other(c, c.Int("userID"));
			return new JObject { ["horse"] = new JArray(other.HorsesOfType(E.Race).Select(h => h.ToJson(c.State))) };
		}
	}
}
