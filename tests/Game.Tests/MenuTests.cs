/*
 * Drives the game through its main menu after a fresh registration, tapping UI paths with Do and
 * reading the resulting Screen text, then checks that the server's user state and the client's
 * runtime data agree with what is shown. Me and LeftBar look up the server user and the left menu
 * bar. ReachMenu registers and clears the first-login popups so most tests start on a bare menu.
 * The tutorial test instead turns the server's tutorial flag on only while registering and
 * collects talk keys through Talks, and every test ends with AssertNoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Finds the server's user by display name; First throws when no user has that name, which
	/// fails the test at once.
	/// </summary>
	GameServer.UserState Me(string owner)
	{
		return Server.State.Users.Values.First(u => u.Name == owner);
	}

	/// <summary>
	/// The left bar is fetched as a static view, so its notice markers can be read while popups
	/// cover the menu.
	/// </summary>
	static MainMenu_Left_View LeftBar()
	{
		return ViewController.GetStaticView<MainMenu_Left_View>(ViewIdentifier.MainMenu_Left_View);
	}

	/// <summary>Registers, then closes the daily bonus and the announcements that follow the first login.</summary>
	(string owner, string account, string password) ReachMenu()
	{
		var acc = Register();
		// The waits let each popup close before the next tap, and any talks that follow are tapped
		// away one at a time until none remains on screen.
		Do("tap Daily_ViewPrefab/closeButton", "wait 1", "tap Announcement_ViewPrefab/closeButton", "wait 1");
		while (Screen.Contains("TalkDialog")) Do("tap TalkDialog/button");
		// Returns Register's tuple so callers can match the owner name against the server and the
		// screen.
		return acc;
	}

	[Fact]
	public void DailyBonusThenAnnouncementsWhoseRowOpensItsContent()
	{
		Register();
		Assert.Contains("Daily_ViewPrefab", Screen);
		// Right after registering, the client flags a first login.
		Assert.True(Game.RuntimeData.firstLogin);
		Daily_View daily = ViewController.GetPopupView<Daily_View>(ViewIdentifier.Daily_View);
		Do("wait 1");
		// keepLogin is used as a 1-based day, so today's card is at keepLogin - 1: on day 1 that
		// is card 0, and Skip(1) then requires every later card to be unreceived. An empty tail
		// passes Assert.All.
		NewItemCard today = daily.itemList[Game.RuntimeData.keepLogin - 1];
		Assert.True(today.receivedRoot.gameObject.activeSelf);
		Assert.All(daily.itemList.Skip(Game.RuntimeData.keepLogin), c => Assert.False(c.receivedRoot.gameObject.activeSelf));

		Do("tap Daily_ViewPrefab/closeButton", "wait 1");
		Assert.Contains("Announcement_ViewPrefab", Screen);
		Assert.Contains("titleLabel \"Maintenance\"", Screen);
		// The announcement row opens its content in a dialog, and button0 closes that dialog
		// before the announcement view itself is closed.
		Do("tap AnnouncementOption/selfButton", "wait 1");
		Assert.Contains("No maintenance is planned.", Screen);
		Do("tap Dialog/root/button0", "tap Announcement_ViewPrefab/closeButton", "wait 1");
		Assert.DoesNotContain("Announcement_ViewPrefab", Screen);

		// The menu's announcement button reopens the view on demand, now showing another title.
		Do("tap announcementButton", "wait 1");
		Assert.Contains("titleLabel \"Welcome\"", Screen);
		AssertNoErrors();
	}

	[Fact]
	public void MailClaimARewardAndDeleteATextMailClearsTheBadge()
	{
		var acc = ReachMenu();
		GameServer.UserState me = Me(acc.owner);
		int gold = me.Currency[GameServer.E.CurGold];
		// The badge shows 3 and the box lists the same three mails as 3/50.
		Assert.Contains("boxNoticeLabel \"3\"", Screen);
		Assert.True(LeftBar().boxNoticeT.gameObject.activeSelf);

		Do("tap boxButton", "wait 1");
		Assert.Contains("numLabel \"3/50\"", Screen);
		// The last reward row is the starter gold.
		Do("tap Mail/receiveButton", "wait 1", "tap itemMsg_Button", "wait 2");
		Assert.Contains("dialog.rewarded", Screen);
		// Claiming adds 500 on the server and the header shows the same sum, so 1000 gold becomes
		// 1500. The claimed mail leaves the list, taking it from 3/50 to 2/50.
		Assert.Equal(gold + 500, me.Currency[GameServer.E.CurGold]);
		Assert.Contains("goldLabel \"" + (gold + 500) + "\"", Screen);
		Assert.Contains("numLabel \"2/50\"", Screen);

		// The text mail's greeting includes the owner's name. Deleting it takes the count to 1/50
		// and removes every text-type mail from the server.
		Do("tap Dialog/root/button0", "tap Mail/deleteButton", "wait 1");
		Assert.Contains("Welcome to the racing club, " + acc.owner + "!", Screen);
		Do("tap textMsg_Button", "wait 2");
		Assert.Contains("numLabel \"1/50\"", Screen);
		Assert.DoesNotContain(me.Mails, m => m.Type == GameServer.E.MailText);
		// Even with one mail still listed, the badge hides once the box closes and its label
		// leaves the screen.
		Do("tap MailBox_ViewPrefab/closeButton", "wait 1");
		Assert.False(LeftBar().boxNoticeT.gameObject.activeSelf);
		Assert.DoesNotContain("boxNoticeLabel", Screen);
		AssertNoErrors();
	}

	[Fact]
	public void AchievementTabsAndClaimAFinishedOne()
	{
		var acc = ReachMenu();
		GameServer.UserState me = Me(acc.owner);
		// The finished one (hire a jockey) gives a food.
		int food = GameServer.Rules.AchievementReward(Server.Data, GameServer.Rules.AchHire)[2];
		// Index 2 of the reward array is taken as the food ID, and the claim is expected to add 3
		// of that food.
		int count = me.Foods[food];
		Assert.Contains("achievementNoticeLabel \"1\"", Screen);
		Assert.True(LeftBar().achievementNoticeT.gameObject.activeSelf);
		// On the second tab the count reads 1 before the claim and 0 after it, while the third tab
		// still shows 1.
		Do("tap achievementButton", "wait 2", "tap tabPanel/tabList1", "wait 1");
		Assert.Contains("numLabel \"1/", Screen);
		Do("tap AchievementOption/claimButton", "wait 2");
		Assert.Contains("dialog.claimedAchievement", Screen);
		Assert.True(me.Achievements[GameServer.Rules.AchHire]);
		Assert.Equal(count + 3, me.Foods[food]);
		// The client's foodDict must rise by 3 along with the server's count, so the claim reply
		// has to update local data too.
		Assert.Equal(count + 3, Game.RuntimeData.user.foodDict[food]);
		Assert.Contains("numLabel \"0/", Screen);
		Do("tap Dialog/root/button0", "tap tabPanel/tabList2", "wait 1");
		Assert.Contains("numLabel \"1/", Screen);
		// Tapping another menu button closes the achievement view, after which the left bar's
		// notice hides.
		Do("tap settingButton", "wait 2");
		Assert.DoesNotContain("Achievement_ViewPrefab", Screen);
		Assert.False(LeftBar().achievementNoticeT.gameObject.activeSelf);
		Assert.DoesNotContain("achievementNoticeLabel", Screen);
		AssertNoErrors();
	}

	[Fact]
	public void RenameTheOwnerAndAOneLetterNameIsRefused()
	{
		var acc = ReachMenu();
		GameServer.UserState me = Me(acc.owner);
		int gold = me.Currency[GameServer.E.CurGold];
		Do("tap userIcon/button", "wait 2");
		Assert.Contains("userName \"" + acc.owner + "\"", Screen);
		Assert.Contains("ID: " + me.UserID, Screen);

		Do("tap changeNameButton", "wait 1");
		Assert.Contains("dialog.confirmChangeName", Screen);
		// A one-letter name is refused with a talk warning, and neither the name nor the gold
		// changes.
		Do("tap Dialog/root/button0", "wait 1", "tap textInputButton", "type Z", "tap InputPopup_ViewPrefab/okButton", "wait 1");
		Assert.Contains("error.userNameWarning", Screen);
		Assert.Equal(acc.owner, me.Name);
		Assert.Equal(gold, me.Currency[GameServer.E.CurGold]);

		// The warning is a TalkDialog, so its button is tapped before retrying with a valid name.
		Do("tap TalkDialog/button", "tap changeNameButton", "wait 1", "tap Dialog/root/button0", "wait 1",
			"tap textInputButton", "type Champ", "tap InputPopup_ViewPrefab/okButton", "wait 1");
		Assert.Contains("dialog.confirmNewName", Screen);
		Do("tap Dialog/root/button0", "wait 2");
		Assert.Contains("dialog.renameSuccess", Screen);
		Assert.Contains("userName \"Champ\"", Screen);
		Assert.Contains("nameLabel \"Champ\"", Screen);
		Assert.Equal("Champ", me.Name);
		// A rename costs Cfg.RenameCost gold: with 1000 gold and a cost of 100, both the server
		// and goldLabel show 900. The profile's userName and the header's nameLabel both update.
		Assert.Equal(gold - GameServer.Cfg.RenameCost, me.Currency[GameServer.E.CurGold]);
		Assert.Contains("goldLabel \"" + (gold - GameServer.Cfg.RenameCost) + "\"", Screen);
		AssertNoErrors();
	}

	[Fact]
	public void ChangeIconChangesTheProfileAndHeaderIcons()
	{
		var acc = ReachMenu();
		Do("tap userIcon/button", "wait 2", "tap changeIconButton", "wait 1");
		// The last of the 24 icons.
		Do("tap UserIcon_ViewPrefab/scrollView/arrangeContainer/UserIcon/button", "wait 1");
		Assert.Contains("dialog.confirmChangeUserIcon", Screen);
		Do("tap Dialog/root/button0", "wait 2");
		Assert.Contains("dialog.UserIconChanged", Screen);
		Assert.DoesNotContain("UserIcon_ViewPrefab", Screen);
		// The icon ID must read 24 on both the server and the client, matching the last of the 24
		// icons picked above.
		Assert.Equal(24, Me(acc.owner).Icon);
		Assert.Equal(24, Game.RuntimeData.user.iconID);
		AssertNoErrors();
	}

	static UniWebView WebView()
	{
		// GetComponentInChildren also checks the game root itself, so the web view is found
		// wherever it sits under that root; tests compare its url.
		return Game.GameBase.instance.GetComponentInChildren<UniWebView>();
	}

	[Fact]
	public void SoundSettingsAreKeptAcrossARestartAndTheLegalPagesOpen()
	{
		ReachMenu();
		// tabList1 on each panel mutes that channel at once, with no confirm.
		Do("tap settingButton", "wait 1", "tap bgmPanel/tabList1", "tap sfxPanel/tabList1");
		Assert.True(AudioController.BGMMute);
		Assert.True(AudioController.SFXMute);

		Do("tap developerButton", "wait 1");
		Assert.Contains("keyword.developers", Screen);
		Do("tap Dialog/root/button0", "tap agreementButton", "wait 1");
		// Both legal buttons load their configured URL into the same web view component, which is
		// closed between them.
		Assert.Equal(Game.Config.termOfServiceUrl, WebView().url);
		Assert.Contains("WebView_ViewPrefab", Screen);
		Do("tap WebView_ViewPrefab/closeButton", "wait 1", "tap privacyButton", "wait 1");
		Assert.Equal(Game.Config.privacyPolicyUrl, WebView().url);
		Assert.EndsWith("/page/privacy", WebView().url);

		// Start restarts on the same data folder, and both mute flags must already hold before the
		// menu is reached.
		Start();
		Assert.True(AudioController.BGMMute);
		Assert.True(AudioController.SFXMute);
		Do("tap startButton", "wait 3");
		Do("tap settingButton", "wait 1");
		// The panel reflects the stored state by selecting index 1, the muted tab, and switching
		// back to index 0 unmutes only the music.
		Assert.Equal(1, ViewController.GetPopupView<Setting_View>(ViewIdentifier.Setting_View).bgmPanel.currentIndex);
		Do("tap bgmPanel/tabList0");
		Assert.False(AudioController.BGMMute);
		Assert.True(AudioController.SFXMute);
		AssertNoErrors();
	}

	[Fact]
	public void WorldRankOpensTheWebViewOnTheConfigRankUrl()
	{
		ReachMenu();
		Do("tap userIcon/button", "wait 2", "tap worldRankButton", "wait 1");
		// The URL is built by plain concatenation, so rankingUrl must already end with the query
		// separator; the next check expects it to end in /page/ranking?.
		Assert.Equal(Game.Config.rankingUrl + "uid=" + Game.RuntimeData.user.uid + "&session=" + Game.RuntimeData.user.session, WebView().url);
		Assert.Contains("/page/ranking?uid=", WebView().url);
		Assert.Contains("WebView_ViewPrefab", Screen);
		AssertNoErrors();
	}

	[Fact]
	public void HeaderNameIdToggleEventBannerAndTheBackButtonsExitDialog()
	{
		var acc = ReachMenu();
		// nameButton toggles the label between the user ID and the owner name; the wait lets the
		// first toggle finish before the second.
		Do("tap nameButton");
		Assert.Contains("nameLabel \"ID: " + Game.RuntimeData.user.userID + "\"", Screen);
		Do("wait 1", "tap nameButton");
		Assert.Contains("nameLabel \"" + acc.owner + "\"", Screen);

		// The first banner opens its event page with the user's uid in the query.
		Do("tap bannerList0/selfButton", "wait 1");
		Assert.Contains("/page/event1?uid=" + Game.RuntimeData.user.uid, WebView().url);

		// Back on the main menu asks to exit: button1 cancels and removes the dialog, while
		// button0 asks the host to quit.
		Do("back");
		Assert.Contains("titleLabel \"dialog.exitGame\"", Screen);
		Do("tap Dialog/root/button1");
		Assert.DoesNotContain("dialog.exitGame", Screen);
		Do("back", "tap Dialog/root/button0");
		Assert.True(UnityEngine.Host.QuitRequested);
		AssertNoErrors();
	}

	/// <summary>Taps through the secretary's talk (and a talk that follows within a second); returns the keys shown.</summary>
	string Talks()
	{
		// Keys are gathered into one space-separated string, so callers test them with Contains.
		string keys = "";
		// At most 12 talks are read, so the loop ends even if a dialog keeps appearing.
		for (int i = 0; i < 12; i++)
		{
			// A talk that follows the previous one gets one second to appear before the loop gives
			// up.
			if (!Screen.Contains("DialogLayer/TalkDialog")) Do("wait 1");
			if (!Screen.Contains("DialogLayer/TalkDialog")) break;
			// A key is the 19-character prefix plus three digits, 22 characters taken from the
			// first key on screen. If no key is shown, IndexOf gives -1 and Substring throws.
			keys += Screen.Substring(Screen.IndexOf("secretary.tutorial."), 22) + " ";
			Do("tap TalkDialog/button");
		}
		return keys;
	}

	[Fact]
	public void NewUserWalksTheFarmTrainFeedAndRaceTutorial()
	{
		var acc = NewAccount();
		// The flag is on only while registering, and the finally turns it off even when a step
		// throws, so the server state does not keep it.
		Server.State.TutorialStable = true;
		try
		{
			Do("tap startButton");
			// The landing talks are skipped before the register form is filled.
			Talks();
			Do("tap userNameInputButton", "type " + acc.owner, "tap nameInputButton", "type " + acc.account,
				"tap pwdInputButton", "type " + acc.password, "tap okButton", "wait 3");
		}
		finally
		{
			Server.State.TutorialStable = false;
		}
		// After registering, the talks reach key 006 and the farm step points at the first child,
		// while the daily bonus is held back until after the first race.
		Assert.Contains("secretary.tutorial.006", Talks());
		Assert.Equal(1, PlayerPrefController.firstInFarm);
		Assert.Equal(TutorialController.Step.SelectChild1, TutorialController.farmStep);
		Assert.DoesNotContain("Daily_ViewPrefab", Screen);

		// Farm: the foal tab, a grown foal, its forced name, into the stable.
		Do("tap farmButton", "wait 2");
		Assert.Contains("secretary.tutorial.007", Talks());
		Do("tap chidlFarmScrollView/arrangeContainer/HorseInfoCard/button", "wait 2", "tap HorseBreedInfo_ViewPrefab/houseButton", "wait 1");
		Assert.Contains("secretary.tutorial.008", Talks());
		// The name popup has no back button, so the foal must be named.
		Assert.DoesNotContain("InputPopup_ViewPrefab/backButton", Screen);
		Do("tap textInputButton", "type Rocky", "tap InputPopup_ViewPrefab/okButton", "wait 2", "tap Dialog/root/button0", "wait 1");
		Assert.Contains("secretary.tutorial.011", Talks());
		Do("tap Farm_Bottom_ViewPrefab/backButton", "wait 2");
		Assert.Contains("secretary.tutorial.013", Talks());
		// Single throws unless the client holds exactly one race horse, and that horse must carry
		// the typed name.
		Assert.Equal("Rocky", Game.RuntimeData.raceHorseDict.Values.Single().name);

		// Train: taps are off until the horse is dragged onto the dirt track.
		Do("tap MainMenu_Bottom_ViewPrefab/houseButton", "wait 2");
		Assert.Contains("secretary.tutorial.019", Talks());
		// Taps are off, so the horse can only reach the dirt track by dragging.
		Assert.False(iTouch.tapEnable);
		Do("drag houseScrollView/arrangeContainer/HorseInfoCard/button dirtButton", "wait 2", "tap Train_ViewPrefab/confirmButton", "wait 3");
		Assert.Contains("secretary.tutorial.020", Talks());

		// Feed: the confirm has no Back during the tutorial.
		Do("tap Train_ViewPrefab/closeButton", "wait 2");
		Assert.Contains("secretary.tutorial.021", Talks());
		Do("tap houseScrollView/arrangeContainer/HorseInfoCard/button", "wait 2",
			"drag foodScrollView/arrangeContainer/ItemCard/draggableButton viewCover", "wait 1");
		Assert.Contains("ui.confirmUseFood", Screen);
		// Only button0 exists on the food confirm.
		Assert.DoesNotContain("Dialog/root/button1", Screen);
		Do("tap Dialog/root/button0", "wait 2");
		Assert.Contains("secretary.tutorial.022", Talks());
		Do("tap HorseInfo_ViewPrefab/closeButton", "wait 2");
		Assert.Contains("secretary.tutorial.023", Talks());
		Do("tap Train_Bottom_ViewPrefab/backButton", "wait 2");
		Assert.Contains("secretary.tutorial.024", Talks());

		// Race: the first visit, the bet talk, the race, the end talk, then the deferred daily bonus.
		Do("drag houseScrollView/arrangeContainer/HorseInfoCard/button raceButton", "wait 2");
		Assert.Contains("secretary.tutorial.025", Talks());
		Do("tap raceRegularScrollView/arrangeContainer/RaceOption/selectButton", "wait 1",
			"tap jockeyScrollView/arrangeContainer/JockeyCard/button", "wait 1", "tap confirmButton", "wait 3");
		Assert.Contains("secretary.tutorial.054", Talks());
		// The first skip fast-forwards and the second jumps to the record.
		Do("tap startButton", "wait 20", "tap skipButton", "wait 2", "tap skipButton", "wait 5", "tap RaceRecord_ViewPrefab/screenButton", "wait 3");
		Assert.Contains("secretary.tutorial.028", Talks());
		Do("tap RaceEnd_ViewPrefab/screenButton", "wait 4", "tap Dialog/root/button0", "wait 5");
		// The daily bonus finally appears, RaceRecord[0] counts one race and the end-of-race pref
		// is false.
		Assert.Contains("Daily_ViewPrefab", Screen);
		Assert.Equal(1, Me(acc.owner).RaceRecord[0]);
		Assert.Equal(1, PlayerPrefController.firstInRace);
		Assert.False(PlayerPrefController.firstEndRace);
		AssertNoErrors();
	}
}
