/*
 * Puts two or more players in one test by giving each its own data folder: NewPlayer points
 * DataDir at a folder, restarts and registers, and LogIn restarts on an earlier folder whose
 * stored account logs in. Requests and User read the shared server state, so a request sent from
 * one device can be checked before its receiver logs in. The tests search, apply, accept, reject
 * and delete friends, and send, read and reply to messages, using the server's built-in users.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class SocialTests : GameTest
{
	/// <summary>Closes what the start puts over the main menu (daily login, announcements, talks).</summary>
	void CloseNotices()
	{
		// Each round closes one notice, talks first. The loop returns as soon as none is on screen
		// and gives up after 10 rounds.
		for (int i = 0; i < 10; i++)
		{
			string screen = Screen;
			if (screen.Contains("TalkDialog")) Do("tap TalkDialog/button");
			else if (screen.Contains("Daily_ViewPrefab")) Do("tap Daily_ViewPrefab/closeButton", "wait 1");
			else if (screen.Contains("Announcement_ViewPrefab")) Do("tap Announcement_ViewPrefab/closeButton", "wait 1");
			else return;
		}
	}

	/// <summary>A new player on its own device (data folder): registers and returns the folder, user ID and name.</summary>
	(string dir, int id, string name) NewPlayer(string dir)
	{
		// DataDir must be set before Start so the game runs on that folder as a fresh device.
		DataDir = dir;
		Start();
		var acc = Register();
		CloseNotices();
		// The user ID comes from the client's runtime data after registering.
		return (dir, Game.RuntimeData.user.userID, acc.owner);
	}

	/// <summary>Starts the game again on a player's device; the stored account logs in.</summary>
	void LogIn(string dir)
	{
		DataDir = dir;
		Start();
		Do("tap startButton", "wait 3");
		CloseNotices();
	}

	void OpenSocial()
	{
		Do("tap socialButton", "wait 2");
	}

	static GameServer.UserState User(int id)
	{
		return Server.State.UserByID(id);
	}

	/// <summary>
	/// The friend-row tests rely on built-in user 0 being on a new player's friend list.
	/// </summary>
	static GameServer.UserState Kenji { get { return GameServer.Setup.BuiltIn(Server.State, 0); } }

	List<GameServer.Message> Requests(int id)
	{
		// Only friend requests are returned; text messages are left out.
		return User(id).Messages.Where(m => m.Type == GameServer.E.MsgRequest).ToList();
	}

	/// <summary>The other player (home folder) registers first; the sender registers on a second device and applies.</summary>
	(string dir, int id, string name) Apply(string home, out (string dir, int id, string name) sender)
	{
		// The receiver uses the home folder and the sender a subfolder of it, so each keeps its
		// own stored account; the game is left running as the sender.
		var other = NewPlayer(home);
		sender = NewPlayer(Path.Combine(home, "sender"));
		OpenSocial();
		// This search is by name, and confirming the found user sends the request.
		Do("tap searchFriendButton", "type " + other.name, "wait 1", "tap Dialog/root/button0", "wait 1");
		return other;
	}

	[Fact]
	public void SearchByUserIDAndApply_TheOtherPlayerSeesTheRequest()
	{
		string home = DataDir;
		var other = NewPlayer(home);
		var me = NewPlayer(Path.Combine(home, "me"));
		OpenSocial();
		// Searching by numeric ID asks to confirm the user found, shown by name.
		Do("tap searchFriendButton", "type " + other.id, "wait 1");
		Assert.Contains("titleLabel \"dialog.friendSearch.ask\"", Screen);
		Assert.Contains("titleLabel \"" + other.name + "\"", Screen);
		Do("tap Dialog/root/button0", "wait 1");
		Assert.Contains("titleLabel \"dialog.friendRequest.apply.success\"", Screen);
		Assert.Contains(Requests(other.id), m => m.SenderID == me.id);

		// Logging back in on the home folder shows the request labelled with the sender's name.
		LogIn(home);
		OpenSocial();
		Assert.Contains("senderLabel \"keyword.sender: " + me.name + "\"", Screen);
		AssertNoErrors();
	}

	[Fact]
	public void OnSearchFriend_OtherTextSearchesByName_AndTheFoundRowAppliesToo()
	{
		Register();
		CloseNotices();
		int me = Game.RuntimeData.user.userID;
		GameServer.UserState marco = GameServer.Setup.BuiltIn(Server.State, 2);
		OpenSocial();
		// A lower-case name still finds the user.
		Do("tap searchFriendButton", "type " + marco.Name.ToLowerInvariant(), "wait 1");
		Assert.Contains("titleLabel \"" + marco.Name + "\"", Screen);
		// The found row's mail button applies directly, without the ask dialog.
		Do("tap BlackBackground/FriendOption/mailButton", "wait 1");
		Assert.Contains("titleLabel \"dialog.friendRequest.apply.success\"", Screen);
		Assert.DoesNotContain("dialog.friendSearch.ask", Screen);
		Assert.Contains(Requests(marco.UserID), m => m.SenderID == me);
		AssertNoErrors();
	}

	[Fact]
	public void RejectOneRequestAndAcceptTheOther()
	{
		string home = DataDir;
		var me = Apply(home, out _);
		LogIn(home);
		OpenSocial();
		// Two requests wait: the sender's and one from built-in user 1, as the accept-all test
		// shows.
		Assert.Equal(2, Requests(me.id).Count);

		Do("tap MessageOption/rejectButton", "wait 1");
		Assert.Contains("titleLabel \"dialog.friendRequest.reject.success\"", Screen);
		// Rejecting the first row leaves exactly one request, which Single returns.
		GameServer.Message kept = Assert.Single(Requests(me.id));
		Do("tap Dialog/root/button0", "tap MessageOption/acceptButton", "wait 1");
		Assert.Contains("titleLabel \"dialog.friendRequest.accept.success\"", Screen);

		// Once accepted, the row loses its buttons, the sender is listed as a friend, and the
		// count reads 2 including the friend the player already had.
		Assert.DoesNotContain("acceptButton", Screen);
		Assert.Contains("titleLabel \"" + kept.Sender + "\"", Screen);
		Assert.Contains("friendNumCount \"2/", Screen);
		Assert.Empty(Requests(me.id));
		// The friendship is stored on both users.
		Assert.Contains(kept.SenderID, User(me.id).Friends);
		Assert.Contains(me.id, User(kept.SenderID).Friends);
		AssertNoErrors();
	}

	[Fact]
	public void AcceptAll_AcceptsEveryRequestStillListed()
	{
		string home = DataDir;
		var me = Apply(home, out var sender);
		LogIn(home);
		OpenSocial();
		// One request is accepted by hand first, so accept-all must leave out the handled one and
		// raise no "No such message" error.
		Do("tap MessageOption/acceptButton", "wait 1", "tap Dialog/root/button0", "wait 1");
		Assert.Single(Requests(me.id));

		Do("tap acceptAllButton", "wait 2");
		Assert.Contains("titleLabel \"dialog.friendRequest.accept.success\"", Screen);
		Assert.DoesNotContain("No such message", Screen);
		Assert.DoesNotContain("acceptButton", Screen);
		Assert.Empty(Requests(me.id));
		Assert.Contains(sender.id, User(me.id).Friends);
		Assert.Contains(GameServer.Setup.BuiltIn(Server.State, 1).UserID, User(me.id).Friends);
		AssertNoErrors();
	}

	[Fact]
	public void FriendRowShowsHorsesAndProfileReadOnlyAndDeletes()
	{
		Register();
		CloseNotices();
		int me = Game.RuntimeData.user.userID;
		OpenSocial();

		// The horse button lists each of the friend's race horses.
		Do("tap FriendOption/horseButton", "wait 2");
		foreach (GameServer.Horse h in Kenji.HorsesOfType(GameServer.E.Race))
		{
			Assert.Contains("horseNameLabel \"" + h.Name + "\"", Screen);
		}
		Do("tap FriendHouse_ViewPrefab/scrollView/arrangeContainer/HorseInfoCard/button", "wait 2");
		Assert.Contains("HorseInfo_ViewPrefab", Screen);
		Assert.Contains(Kenji.HorsesOfType(GameServer.E.Race), h => Screen.Contains("horseName \"" + h.Name + "\""));
		// The info view opened from a friend's stable has no retire button.
		Assert.DoesNotContain("retireButton", Screen);
		Do("tap HorseInfo_ViewPrefab/closeButton", "wait 1", "tap FriendHouse_ViewPrefab/closeButton", "wait 1");

		Do("tap FriendOption/selfButton", "wait 2");
		Assert.Contains("userName \"Kenji\"", Screen);
		Assert.Contains("userID \"ID: " + Kenji.UserID + "\"", Screen);
		// A friend's profile has no rename button.
		Assert.DoesNotContain("changeNameButton", Screen);
		Do("tap UserInfo_ViewPrefab/closeButton", "wait 1");

		Do("tap FriendOption/deleteButton");
		Assert.Contains("titleLabel \"dialog.friendDelete.ask\"", Screen);
		Do("tap Dialog/root/button0", "wait 1");
		Assert.Contains("titleLabel \"dialog.friendDelete.success\"", Screen);
		Assert.DoesNotContain("titleLabel \"Kenji\"", Screen);
		// Deleting removes each user from the other's friend list.
		Assert.DoesNotContain(Kenji.UserID, User(me).Friends);
		Assert.DoesNotContain(me, Kenji.Friends);
		AssertNoErrors();
	}

	[Fact]
	public void SendFromAFriendRowReadAndDelete()
	{
		Register();
		CloseNotices();
		int me = Game.RuntimeData.user.userID;
		OpenSocial();

		Do("tap FriendOption/mailButton", "wait 1", "tap titleInputButton", "type Race day",
			"tap contentInputButton", "type See you at the track.", "tap SendMessage_ViewPrefab/okButton", "wait 2");
		Assert.Contains("titleLabel \"dialog.sendMessage.success\"", Screen);
		Assert.DoesNotContain("SendMessage_ViewPrefab", Screen);
		// The title and content reach the friend's messages exactly as typed.
		Assert.Contains(Kenji.Messages, m => m.SenderID == me && m.Title == "Race day" && m.Content == "See you at the track.");

		// Single throws unless the new player has exactly one text message; that one is read and
		// then deleted.
		GameServer.Message hello = User(me).Messages.Single(m => m.Type == GameServer.E.MsgText);
		Do("tap Dialog/root/button0", "tap MessageOption/selfButton", "wait 1");
		Assert.Contains("titleLabel \"" + hello.Title + "\"", Screen);
		Assert.Contains("\"" + hello.Content + "\"", Screen);

		Do("tap Dialog/root/button0", "tap MessageOption/deleteButton", "wait 1");
		Assert.Contains("titleLabel \"dialog.message.delete.success\"", Screen);
		Assert.DoesNotContain("titleLabel \"" + hello.Title + "\"", Screen);
		Assert.DoesNotContain(User(me).Messages, m => m.Type == GameServer.E.MsgText);
		AssertNoErrors();
	}

	[Fact]
	public void Reply_EmptyTitleOrContentIsRefused_ThenGoesToTheSender()
	{
		Register();
		CloseNotices();
		int me = Game.RuntimeData.user.userID;
		OpenSocial();

		// An empty title is refused first, then a title with empty content, and nothing reaches
		// the sender until both are filled.
		Do("tap MessageOption/replyButton", "wait 1", "tap SendMessage_ViewPrefab/okButton");
		Assert.Contains("titleLabel \"dialog.sendMessage.titleZero\"", Screen);
		Do("tap Dialog/root/button0", "tap titleInputButton", "type Thanks", "tap SendMessage_ViewPrefab/okButton");
		Assert.Contains("titleLabel \"dialog.sendMessage.contentZero\"", Screen);
		Assert.DoesNotContain(Kenji.Messages, m => m.SenderID == me);

		Do("tap Dialog/root/button0", "tap contentInputButton", "type Thank you!", "tap SendMessage_ViewPrefab/okButton", "wait 2");
		Assert.Contains("titleLabel \"dialog.sendMessage.success\"", Screen);
		Assert.Contains(Kenji.Messages, m => m.SenderID == me && m.Title == "Thanks" && m.Content == "Thank you!");
		AssertNoErrors();
	}
}
