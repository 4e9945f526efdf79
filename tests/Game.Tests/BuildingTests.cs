/*
 * Each test registers a user, closes the opening popups and taps through the stable, breed farm,
 * foal farm or a training facility, then checks both the screen's label text and the server's
 * stored user. Upgrades take two taps on Dialog/root/button0, and each step ends on a result
 * dialog that the next step closes first. Two tests edit the server's user record directly and
 * then call Restart, so the client loads those values before the taps. The gold figures trace one
 * start balance: 30100 less 2000 for the stable upgrade gives 28100, and less 1000 for the
 * facility gives 29100.
 */
using GameServer;
using Xunit;

/// <summary>Upgrade the stable and farms, extend them (MainMenu_CenterPanel_View), upgrade a training facility.</summary>
public class BuildingTests : GameTest
{
	/// <summary>
	/// Reads the server's copy of the logged-in user, so assertions check what was stored rather
	/// than what the client shows.
	/// </summary>
	UserState ServerUser { get { return Server.State.UserByID(Game.RuntimeData.user.userID); } }

	/// <summary>Registers and closes the popups the main menu opens with.</summary>
	void ToMainMenu()
	{
		Register();
		CloseMenuPopups();
	}

	void CloseMenuPopups()
	{
		// Either popup may or may not be open, so each is closed only if the screen shows it.
		foreach (string popup in new[] { "Daily_ViewPrefab", "Announcement_ViewPrefab" })
		{
			if (Screen.Contains(popup)) Do("tap " + popup + "/closeButton", "wait 1");
		}
	}

	/// <summary>A new program run with the stored account, after the test changed the user on the server.</summary>
	void Restart()
	{
		// Starts a new program run so the client picks up values written into Server.State after
		// the first login.
		Start();
		Do("tap startButton", "wait 3");
		CloseMenuPopups();
	}

	[Fact]
	public void UpgradeStableBreedFarmAndFoalFarm()
	{
		ToMainMenu();
		Do("tap horseLevelupButton");
		Assert.Contains("titleLabel \"dialog.house.upgradeConfirm\"", Screen);
		// The first button0 confirms the upgrade and the second, after a wait, is also tapped
		// before the result dialog shows.
		Do("tap Dialog/root/button0", "wait 1", "tap Dialog/root/button0", "wait 2");
		string screen = Screen;
		Assert.Contains("titleLabel \"dialog.house.upgraded\"", screen);
		Assert.Contains("houseLvLabel \"Lv.2\"", screen);
		// The stable's capacity rises from 6 to 11 at level 2, with 3 horses housed.
		Assert.Contains("houseCapacityLabel \"(3/11)\"", screen);
		Assert.Contains("goldLabel \"28100\"", screen);

		// The first tap closes the stable's result dialog; farmButton then opens the breed farm,
		// whose upgrade button has the same name.
		Do("tap Dialog/root/button0", "tap farmButton", "wait 2", "tap horseLevelupButton", "tap Dialog/root/button0", "wait 1", "tap Dialog/root/button0", "wait 2");
		screen = Screen;
		Assert.Contains("titleLabel \"dialog.breedFarm.upgraded\"", screen);
		Assert.Contains("houseLvLabel \"Lv.2\"", screen);
		Assert.Contains("houseCapacityLabel \"(2/9)\"", screen);

		Do("tap Dialog/root/button0", "tap childLevelupButton", "tap Dialog/root/button0", "wait 1", "tap Dialog/root/button0", "wait 2");
		screen = Screen;
		Assert.Contains("titleLabel \"dialog.childFarm.upgraded\"", screen);
		Assert.Contains("farmLvLabel \"Lv.2\"", screen);
		Assert.Contains("farmCapacityLabel \"(2/7)\"", screen);
		// 28100 less the two farm upgrades leaves 24600, so they cost 3500 together.
		Assert.Contains("goldLabel \"24600\"", screen);

		UserState u = ServerUser;
		Assert.Equal((2, 11, 2, 9, 2, 7), (u.HouseLV, u.HouseCapacity, u.FarmLV, u.FarmCapacity, u.ChildFarmLV, u.ChildFarmCapacity));
		Assert.Equal(24600, u.Currency[E.CurGold]);
		AssertNoErrors();
	}

	[Fact]
	public void OwnerBelowTheRequiredLevelOrABuildingAtLevelFiveIsToldSoAndNothingIsSent()
	{
		ToMainMenu();
		UserState u = ServerUser;
		// These levels are written straight into the server record and reach the client only
		// through Restart.
		u.HouseLV = 3;
		u.FarmLV = 5;
		u.ChildFarmLV = 4;
		Restart();
		// The owner's level is 3, so a stable at 3 and a foal farm at 4 are both blocked, while
		// the breed farm at 5 hits its cap.
		Assert.Equal(3, Game.RuntimeData.user.lv);

		// Stable 3 -> 4 needs owner level 4.
		Do("tap horseLevelupButton");
		string screen = Screen;
		Assert.Contains("titleLabel \"dialog.ownerLvReqire\"", screen);
		// With no button1 the dialog offers no way to confirm, so no request can follow.
		Assert.DoesNotContain("button1", screen);
		Do("tap Dialog/root/button0", "tap farmButton", "wait 2", "tap horseLevelupButton");
		Assert.Contains("titleLabel \"dialog.reachLvLimit\"", Screen);
		// Foal farm 4 -> 5 needs owner level 5.
		Do("tap Dialog/root/button0", "tap childLevelupButton");
		Assert.Contains("titleLabel \"dialog.ownerLvReqire\"", Screen);
		Do("tap Dialog/root/button0");

		Assert.Equal((3, 5, 4), (u.HouseLV, u.FarmLV, u.ChildFarmLV));
		// Gold is still the start balance of 30100, so none of the refused upgrades charged
		// anything.
		Assert.Equal(30100, u.Currency[E.CurGold]);
		// The breed farm screen is open at this point and shows its level 5 in houseLvLabel.
		Assert.Contains("houseLvLabel \"Lv.5\"", Screen);
		AssertNoErrors();
	}

	[Fact]
	public void ExtendStableBreedFarmAndFoalFarm()
	{
		ToMainMenu();
		Do("tap houseScrollView/arrangeContainer/HorseInfoCard_Add");
		// Extending the stable offers 6 to 7 slots.
		Assert.Contains("contentLabel \"6 > 7", Screen);
		Do("tap Dialog/root/button0", "wait 2");
		string screen = Screen;
		Assert.Contains("titleLabel \"dialog.house.extended\"", screen);
		Assert.Contains("houseCapacityLabel \"(3/7)\"", screen);

		Do("tap Dialog/root/button0", "tap farmButton", "wait 2", "tap houseScrollView/arrangeContainer/HorseInfoCard_Add", "tap Dialog/root/button0", "wait 2");
		screen = Screen;
		Assert.Contains("titleLabel \"dialog.breedFarm.extended\"", screen);
		Assert.Contains("houseCapacityLabel \"(2/5)\"", screen);
		Do("tap Dialog/root/button0", "tap chidlFarmScrollView/arrangeContainer/HorseInfoCard_Add", "tap Dialog/root/button0", "wait 2");
		screen = Screen;
		Assert.Contains("titleLabel \"dialog.childFarm.extended\"", screen);
		Assert.Contains("farmCapacityLabel \"(2/5)\"", screen);
		// Three extensions take 30100 to 29600, 500 in total.
		Assert.Contains("goldLabel \"29600\"", screen);

		UserState u = ServerUser;
		Assert.Equal((7, 5, 5), (u.HouseCapacity, u.FarmCapacity, u.ChildFarmCapacity));
		Assert.Equal(29600, u.Currency[E.CurGold]);
		AssertNoErrors();
	}

	[Fact]
	public void NotEnoughGoldShowsTheInsufficientDialogAndSendsNothing()
	{
		ToMainMenu();
		UserState u = ServerUser;
		// 120 gold is too little for both extensions tried below.
		u.Currency[E.CurGold] = 120;
		Restart();
		Do("tap houseScrollView/arrangeContainer/HorseInfoCard_Add");
		string screen = Screen;
		Assert.Contains("titleLabel \"dialog.insufficient\"", screen);
		Assert.DoesNotContain("button1", screen);
		Do("tap Dialog/root/button0", "wait 2", "tap chidlFarmScrollView/arrangeContainer/HorseInfoCard_Add");
		Assert.Contains("titleLabel \"dialog.insufficient\"", Screen);
		Do("tap Dialog/root/button0", "wait 2");

		// After the last dialog is closed, no dialog is left on the screen and the stable still
		// holds 3 of 6.
		Assert.DoesNotContain("DialogLayer/Dialog", Screen);
		Assert.Contains("houseCapacityLabel \"(3/6)\"", Screen);
		Assert.Equal((6, 4, 120), (u.HouseCapacity, u.ChildFarmCapacity, u.Currency[E.CurGold]));
		AssertNoErrors();
	}

	[Fact]
	public void UpgradeTrainingFacility()
	{
		ToMainMenu();
		Do("tap houseButton", "wait 2", "tap dirtButton", "wait 1");
		string screen = Screen;
		Assert.Contains("levelContentLabel \"1\"", screen);
		// At level 1 the next upgrade costs 1000; after it the cost shown is 3000.
		Assert.Contains("cashLabel \"1000\"", screen);
		Do("tap upgradeButton", "tap Dialog/root/button0", "wait 1", "tap Dialog/root/button0", "wait 2");
		screen = Screen;
		Assert.Contains("titleLabel \"dialog.facility.upgraded\"", screen);
		Assert.Contains("levelContentLabel \"2\"", screen);
		Assert.Contains("cashLabel \"3000\"", screen);
		Assert.Contains("goldLabel \"29100\"", screen);
		// The server holds 1 for this facility while the screen's level label reads 2.
		Assert.Equal(1, ServerUser.Facilities[E.Dirt]);
		Assert.Equal(29100, ServerUser.Currency[E.CurGold]);
		AssertNoErrors();
	}
}
