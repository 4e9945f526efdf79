/*
 * Covers the landing screen and accounts: registering, the client-side checks on short names and
 * passwords, logging in on a new device, continuing with the stored account, a stored account the
 * server has dropped, a taken account name, and the menu's badges and daily restart.
 * StartOnNewDevice switches DataDir to a new folder and restarts, and new AccountData() is read to
 * check which uid the device keeps.
 */
using System.IO;
using System.Linq;
using GameServer;
using Xunit;

public class StartTests : GameTest
{
	/// <summary>Quits and starts the game on another device: a fresh data folder.</summary>
	void StartOnNewDevice()
	{
		string old = DataDir;
		DataDir = old + "-new";
		Start();
		// The old folder is deleted only after Start runs on the new one, so the restarted game
		// finds no stored account.
		Directory.Delete(old, true);
	}

	/// <summary>Types account name and password into the landing login panel and taps login.</summary>
	void LoginFromPanel(string account, string password)
	{
		Do("tap accNameInputField", "type " + account, "tap accPwdInputField", "type " + password, "tap loginBtton", "wait 3");
	}

	[Fact]
	public void RegisterReachesMainMenuWithTheNewOwner()
	{
		Assert.Contains("versionLabel \"v1.0.0\"", Screen);
		var acc = Register();
		string screen = Screen;
		Assert.Contains("MainMenu_UserInfo_View", screen);
		Assert.Contains(acc.owner, screen);
		AssertNoErrors();
	}

	[Fact]
	public void ShortOwnerNameOrPasswordIsRefusedAndNothingSent()
	{
		// Comparing the user count before and after shows that no registration reached the server.
		int users = Server.State.Users.Count;
		Do("tap startButton");
		while (Screen.Contains("TalkDialog")) Do("tap TalkDialog/button");
		// A one-letter owner name is refused first.
		Do("tap userNameInputButton", "type A", "tap nameInputButton", "type shortacc", "tap pwdInputButton", "type pwd1", "tap okButton", "wait 1");
		Assert.Contains("\"error.userNameWarning\"", Screen.Substring(Screen.IndexOf("TalkDialog")));
		// "Ab" passes the name check, so here the three-letter password is what gets refused.
		Do("tap TalkDialog/button", "tap userNameInputButton", "type Ab", "tap pwdInputButton", "type pwd", "tap okButton", "wait 1");
		Assert.Contains("\"error.userAccPwdWarning\"", Screen.Substring(Screen.IndexOf("TalkDialog")));
		Do("tap TalkDialog/button");
		Assert.Contains("AccountLogin_ViewPrefab", Screen);
		Assert.Equal(users, Server.State.Users.Count);
		AssertNoErrors();
	}

	[Fact]
	public void LoginWithAccountOnNewDeviceReachesMainMenu()
	{
		var acc = Register();
		StartOnNewDevice();
		LoginFromPanel(acc.account, acc.password);
		Assert.Contains("nameLabel \"" + acc.owner + "\"", Screen);
		// Logging in stores the account's server uid on the new device.
		Assert.Equal(Server.State.UserByAccount(acc.account).Uid, new AccountData().uid);
		AssertNoErrors();
	}

	[Fact]
	public void WrongAccountOrShortNameOnLoginPanelStaysOnLanding()
	{
		var acc = Register();
		StartOnNewDevice();
		LoginFromPanel("nosuchacc", acc.password);
		// An unknown account and a wrong password get the same dialog.
		Assert.Contains("titleLabel \"ui.login.accoutNotExist\"", Screen);
		Do("tap Dialog/root/button0", "wait 1");
		LoginFromPanel(acc.account, "wrongpw");
		Assert.Contains("titleLabel \"ui.login.accoutNotExist\"", Screen);
		Do("tap Dialog/root/button0", "wait 1");
		// A three-letter account name is refused before anything is sent, and the stored uid stays
		// empty.
		LoginFromPanel("abc", acc.password);
		Assert.Contains("\"error.userAccNameWarning\"", Screen);
		Assert.DoesNotContain("MainMenu_UserInfo_View", Screen);
		Assert.Equal("", new AccountData().uid);
		AssertNoErrors();
	}

	[Fact]
	public void ContinueWithStoredAccountAfterRestart()
	{
		var acc = Register();
		string session = Server.State.UserByAccount(acc.account).Session;
		Start();
		Assert.Contains("text \"ui.landing.start\"", Screen);
		Do("tap startButton", "wait 3");
		Assert.Contains("nameLabel \"" + acc.owner + "\"", Screen);
		Assert.DoesNotContain("AccountLogin_View", Screen);
		// Each login issues a new session.
		Assert.NotEqual(session, Server.State.UserByAccount(acc.account).Session);
		AssertNoErrors();
	}

	[Fact]
	public void StoredAccountTheServerNoLongerKnowsIsClearedAndTheGameRestarts()
	{
		var acc = Register();
		// Removing the user leaves the stored uid unknown to the server.
		Server.State.Users.Remove(Server.State.UserByAccount(acc.account).UserID);
		Start();
		Do("tap startButton", "wait 3");
		Assert.Contains("titleLabel \"error.5\"", Screen);
		// Confirming the error restarts to the first-time landing and clears the stored uid.
		Do("tap Dialog/root/button0", "wait 3");
		Assert.Contains("text \"ui.landing.startNow\"", Screen);
		Assert.DoesNotContain("Dialog", Screen);
		Assert.Equal("", new AccountData().uid);
		AssertNoErrors();
	}

	[Fact]
	public void TakenAccountNameOnRegisterAsksToBindAnother()
	{
		var first = Register();
		StartOnNewDevice();
		var acc = NewAccount();
		Do("tap startButton");
		while (Screen.Contains("TalkDialog")) Do("tap TalkDialog/button");
		Do("tap userNameInputButton", "type " + acc.owner, "tap nameInputButton", "type " + first.account,
			"tap pwdInputButton", "type " + acc.password, "tap okButton", "wait 3");
		// The taken account is refused; the retry form drops the owner-name field and asks only
		// for a new account and password.
		Assert.Contains("titleLabel \"ui.register.accExist\"", Screen);
		Do("tap Dialog/root/button0", "wait 1");
		Assert.Contains("AccountLogin_ViewPrefab", Screen);
		Assert.DoesNotContain("userNameInputButton", Screen);
		Do("tap nameInputButton", "type " + acc.account, "tap pwdInputButton", "type " + acc.password, "tap okButton", "wait 3");
		while (Screen.Contains("TalkDialog")) Do("tap TalkDialog/button", "wait 1");
		Assert.Contains("nameLabel \"" + acc.owner + "\"", Screen);
		// Each owner keeps their own account.
		Assert.Equal(acc.owner, Server.State.UserByAccount(acc.account).Name);
		Assert.Equal(first.owner, Server.State.UserByAccount(first.account).Name);
		AssertNoErrors();
	}

	[Fact]
	public void MainMenuBadgesHeaderButtonsAndRestart()
	{
		var acc = Register();
		UserState u = Server.State.UserByAccount(acc.account);
		Do("tap Daily_ViewPrefab/closeButton", "wait 2", "tap Announcement_ViewPrefab/closeButton", "wait 1");
		// The mail badge counts new mails and the social badge counts all messages.
		Assert.Contains("boxNoticeLabel \"" + u.Mails.Count(m => m.IsNew) + "\"", Screen);
		Assert.Contains("socialNoticeLabel \"" + u.Messages.Count + "\"", Screen);
		Do("tap settingButton", "wait 1");
		Assert.Contains("Setting_ViewPrefab", Screen);
		Do("tap Setting_ViewPrefab/closeButton", "wait 1", "tap goldButton", "wait 2");
		Assert.Contains("Shop_ViewPrefab", Screen);
		// The day ends while the shop is open: back on the menu the game asks to restart.
		Game.RuntimeData.dailyUpdateTimeStamp = 1;
		Do("tap settingButton", "wait 2");
		Assert.DoesNotContain("Shop_ViewPrefab", Screen);
		Assert.Contains("titleLabel \"dialog.dailyUpdate\"", Screen);
		// Meanwhile the owner reached the last threshold of the exp table: the top level, the table's length.
		u.Exp = Game.Database.instance.ownerExpTable.Last();
		// Confirming restarts to the landing; after logging in again, the level shown equals the
		// table's count.
		Do("tap Dialog/root/button0", "wait 3");
		Assert.Contains("text \"ui.landing.start\"", Screen);
		Assert.DoesNotContain("MainMenu_", Screen);
		Do("tap startButton", "wait 3");
		Assert.Contains("nameLabel \"" + acc.owner + "\"", Screen);
		Assert.Contains("lvLabel \"Lv" + Game.Database.instance.ownerExpTable.Count + "\"", Screen);
		AssertNoErrors();
	}
}
