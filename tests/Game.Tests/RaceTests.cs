/*
 * Plays races end to end. Enter registers and picks a race horse with CanRace status, and
 * EnterBetView drags that horse's card onto the race button and picks the first race and a jockey.
 * The tests then bet, run or skip the race and read the results. Part and Between cut the Screen
 * text down to one view so a label is matched in the right place. Assertions compare the server's
 * UserState, Horse and RaceResult with the client's RuntimeData and the labels shown.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// A ready horse dropped on the race button, a race and a jockey, the bet, the race played from the
/// server's section times on the placeholder course, the results and the records.
/// </summary>
public class RaceTests : GameTest
{
	/// <summary>
	/// Set by Enter, which every test calls first, either directly or through EnterBetView.
	/// </summary>
	UserState user;
	Horse horse;

	/// <summary>Registers and closes the daily bonus and the announcements: the main menu with the starting stable.</summary>
	void Enter()
	{
		var acc = Register();
		Do("tap Daily_ViewPrefab/closeButton", "wait 2", "tap Announcement_ViewPrefab/closeButton", "wait 1");
		user = Server.State.UserByAccount(acc.account);
		// First throws when the starting stable has no race horse ready to race.
		horse = user.Horses.First(h => h.Type == E.Race && h.Status == E.CanRace);
	}

	/// <summary>The horse cards share one name: a player picks the card by the horse's name on it.</summary>
	string Card(string horseName)
	{
		// Last throws when no active card shows the name, so a missing or hidden card fails here
		// rather than in the drag; the returned path selects the card by that name in brackets.
		HorseInfoCard card = Cards<HorseInfoCard>(Game.GameBase.instance.transform).Last(c => c.gameObject.activeInHierarchy && c.nameLabel.text == horseName);
		return "HorseInfoCard[" + horseName + "]/button";
	}

	static System.Collections.Generic.IEnumerable<T> Cards<T>(Transform t) where T : Component
	{
		// Matches GameObjects whose name starts with the component's type name, skipping names
		// containing _Add, then recurses into each child depth first, so Last gives the match that
		// comes last in hierarchy order.
		if (t.name.StartsWith(typeof(T).Name) && !t.name.Contains("_Add")) yield return t.GetComponent<T>();
		foreach (Transform child in t)
		{
			foreach (T c in Cards<T>(child)) yield return c;
		}
	}

	/// <summary>The ready horse onto the race button, the G1 race, the free guest jockey (the last card), confirm.</summary>
	void EnterBetView()
	{
		Enter();
		Do("drag " + Card(horse.Name) + " raceButton", "wait 2",
			"tap raceRegularScrollView/arrangeContainer/RaceOption/selectButton", "wait 1",
			"tap jockeyScrollView/arrangeContainer/JockeyCard/button", "wait 1",
			"tap confirmButton", "wait 3");
	}

	string Part(string view)
	{
		string s = Screen;
		int i = s.IndexOf(view);
		// On a miss, the whole screen text goes into the failure message.
		Assert.True(i >= 0, view + " is not on the screen:\n" + s);
		// Returns everything from the view's first occurrence to the end, so later views are
		// included too; Between trims that tail.
		return s.Substring(i);
	}

	string Between(string from, string to)
	{
		string s = Part(from);
		// Cuts at the first occurrence of to after from; if to is missing, IndexOf gives -1 and
		// Substring throws.
		return s.Substring(0, s.IndexOf(to));
	}

	[Fact]
	public void ReadyHorseDroppedOnRaceButtonGoesThroughRaceAndJockeyToBetView()
	{
		EnterBetView();
		string bet = Part("Bet_ViewPrefab");
		Assert.Contains("horseName \"" + horse.Name + "\"", bet);
		Assert.Contains("raceName \"Grand Prix\"", bet);
		Assert.Contains("jockeyName \"keyword.jockey: Joe", bet);
		Assert.NotNull(user.Pending);
		Assert.Equal(horse.ID, user.Pending.HorseID);
		Assert.Equal(21, user.Pending.JockeyID);
		// The client holds 16 runners, and its entry index for the player's horse equals the
		// server's pending runner index.
		Assert.Equal(16, Game.RuntimeData.attendHouseDict.Count);
		Assert.Equal(user.Pending.Runners.First(r => r.HorseID == horse.ID).Index, Game.RuntimeData.currentEntry.horseAttendIndex);
		AssertNoErrors();
	}

	[Fact]
	public void ConfirmWithoutRaceOrJockeyIsRefusedAndAnUntrainedHorseIsNotLetIn()
	{
		Enter();
		Horse untrained = user.Horses.First(h => h.Type == E.Race && h.Status == E.CanTrain);
		Do("drag " + Card(untrained.Name) + " raceButton", "wait 2");
		// An untrained horse is stopped with a talk before the race view opens.
		Assert.Contains("\"dialog.horse.status.raceNotTrained\"", Part("TalkDialog"));
		Assert.DoesNotContain("Race_ViewPrefab", Screen);
		Do("tap TalkDialog/button", "wait 1");

		Do("drag " + Card(horse.Name) + " raceButton", "wait 2");
		// The main tabs show their lists: "other" opens on the masters, back to "regular" on G1.
		Do("tap raceRegularTabPanel/tabList1", "tap raceTabPanel/tabList1", "wait 1");
		Assert.Contains("raceNameLabel \"Masters\"", Between("raceOtherScrollView", "raceOptionRoot"));
		Do("tap raceTabPanel/tabList0", "wait 1");
		Assert.Contains("raceNameLabel \"Grand Prix\"", Between("raceRegularScrollView", "raceOtherTabPanel"));
		// Confirm checks the race first, then the jockey: with neither picked the race warning
		// shows, with only a race the jockey warning shows, and nothing reaches the server, so
		// Pending stays null.
		Do("tap confirmButton", "wait 1");
		Assert.Contains("titleLabel \"ui.race.warnSelectRace\"", Part("DialogLayer/Dialog"));
		Do("tap Dialog/root/button0", "tap raceRegularScrollView/arrangeContainer/RaceOption/selectButton", "wait 1", "tap confirmButton", "wait 1");
		Assert.Contains("titleLabel \"ui.race.warnSelectJockey\"", Part("DialogLayer/Dialog"));
		Do("tap Dialog/root/button0", "wait 1");
		Assert.Contains("Race_ViewPrefab", Screen);
		Assert.Null(user.Pending);

		// Holding the own jockey's card shows the jockey (ViewIdentifier.JockeyInfo_Host_View).
		Jockey own = user.Jockeys.First();
		// Last throws if the player's own jockey card is not active, failing before the hold;
		// guest cards are excluded through isGuest.
		JockeyCard card = Cards<JockeyCard>(Game.GameBase.instance.transform).Last(c => c.gameObject.activeInHierarchy && !c.isGuest && c.nameLabel.text == own.Name);
		Do("hold JockeyCard[" + own.Name + "]/button", "wait 1");
		Assert.Contains("\"" + own.Name + "\"", Part("JockeyInfo_ViewPrefab"));
		AssertNoErrors();
	}

	[Fact]
	public void HorsesWithZeroStakeAreRefusedThenAStakeStartsTheRace()
	{
		EnterBetView();
		int tokens = user.Currency[E.CurToken];
		// Picking a horse without a stake is refused with the noBet dialog, and the pending race
		// stays on the server.
		Do("tap form/scrollView/arrangeContainer/FormOption/radioButton", "wait 1", "tap startButton", "wait 1");
		Assert.Contains("titleLabel \"dialog.betWarning.noBet\"", Part("DialogLayer/Dialog"));
		Assert.NotNull(user.Pending);

		// Dragging the slider's unit as far as startButton sets the stake to 5000.
		Do("tap Dialog/root/button0", "drag slider/unit startButton", "wait 1");
		Assert.Contains("betNumLabel \"5000\"", Part("Bet_ViewPrefab"));
		// A pick in the full-screen form replaces the inline one and gives the bet's rate.
		Do("tap fullScreenButton", "wait 1", "tap HorseForm_ViewPrefab/form/scrollView/arrangeContainer/FormOption[2]/radioButton", "tap HorseForm_ViewPrefab/closeButton", "wait 1");
		// The rate label shows the betRatio of runner 2 from attendHouseDict.
		Assert.Contains("finalRateLabel \"" + Game.RuntimeData.attendHouseDict[2].betRatio + "keyword.rate\"", Part("Bet_ViewPrefab"));
		Do("tap startButton", "wait 5");
		Assert.Contains("GamePlay_ViewPrefab", Screen);
		Assert.Null(user.Pending);
		Assert.Equal(5000, Game.RuntimeData.betAmmount);
		Assert.Equal(new System.Collections.Generic.List<int> { 2 }, Game.RuntimeData.betList);
		// Tokens after the race are the starting tokens minus the 5000 stake plus the race prize
		// and the bet payout. With 20000 tokens, a 3000 prize and no payout, that is 18000.
		Assert.Equal(tokens - 5000 + Game.RuntimeData.racePrize.token + Game.RuntimeData.racePrize.betToken, user.Currency[E.CurToken]);
		AssertNoErrors();
	}

	[Fact]
	public void TheRaceRunsOnTheServerTimesAndSkipFastForwardsThenSkips()
	{
		EnterBetView();
		Do("tap startButton", "wait 20");
		string race = Part("GamePlay_ViewPrefab");
		Assert.Contains("skipButton [button]", race);
		Assert.Contains("timeLabel \"0:", race);
		Assert.Equal(16, Course.instance.horseList.Count);
		// The fastest runner's total time is the finish the timer is compared with.
		float fastest = Game.RuntimeData.raceRecordDict.Values.Min(r => r.totalTime);

		Do("tap skipButton", "wait 2");
		GamePlay_View view = (GamePlay_View)ViewController.GetCurrentView();
		// After the fast-forward, the timer must sit in the 20 seconds before that finish. With a
		// fastest time of 95, any count from 75 up to just under 95 passes.
		Assert.True(view.countTime >= fastest - 20f && view.countTime < fastest, "timer " + view.countTime + " after the fast-forward, fastest " + fastest);
		Do("tap skipButton", "wait 5");
		Assert.Contains("RaceRecord_ViewPrefab", Screen);
		AssertNoErrors();
	}

	[Fact]
	public void WatchedToTheFinishResultsLeadBackToTheMainMenu()
	{
		EnterBetView();
		user.Exp = 440; // 20 short of owner level 4: the race's exp brings the level-up popup
		// The 110-second wait lets the race run unskipped to the record view.
		Do("tap startButton", "wait 110");
		string record = Part("RaceRecord_ViewPrefab");
		// The record shows the player's finish time as formatted by TimeTextMs.
		Assert.Contains("myTimeLabel \"" + Common.TimeTextMs(Game.RuntimeData.racePrize.finishTime) + "\"", record);
		Assert.Contains("myHorseLabel \"" + horse.Name + "\"", record);

		Do("tap RaceRecord_ViewPrefab/screenButton", "wait 4");
		string end = Part("RaceEnd_ViewPrefab");
		Assert.Contains("raceName \"Grand Prix\"", end);
		Assert.Contains("horseLabel \"" + horse.Name + "\"", end);
		Do("tap RaceEnd_ViewPrefab/screenButton", "wait 1");
		Assert.Contains("titleLabel \"ui.leaveView\"", Part("DialogLayer/Dialog"));
		// Leaving brings up the level-up effect with the header at Lv4; four seconds later the
		// effect is gone and the bottom menu is back.
		Do("tap Dialog/root/button0", "wait 1.5");
		Assert.Contains("PopupEffect_ViewPrefab/screenButton", Screen);
		Assert.Contains("lvLabel \"Lv4\"", Part("MainMenu_UserInfo_ViewPrefab"));
		Do("wait 4");
		Assert.DoesNotContain("PopupEffect_ViewPrefab", Screen);
		Assert.DoesNotContain("RaceEnd_ViewPrefab", Screen);
		Assert.Contains("raceButton [button]", Part("MainMenu_Bottom_ViewPrefab"));
		// The client's last record ID matches the server's, and the horse is back to CanTrain
		// after racing.
		Assert.Equal(user.LastRecordID, Game.RuntimeData.user.lastRecordID);
		Assert.Equal(E.CanTrain, horse.Status);
		AssertNoErrors();
	}

	[Fact]
	public void LastRaceTabAndHorseRecordTabShowTheRace()
	{
		EnterBetView();
		// Skips twice, then leaves through the record, the results and the leave dialog to the
		// menu.
		Do("tap startButton", "wait 20", "tap skipButton", "wait 2", "tap skipButton", "wait 5",
			"tap RaceRecord_ViewPrefab/screenButton", "wait 4", "tap RaceEnd_ViewPrefab/screenButton", "wait 1", "tap Dialog/root/button0", "wait 5");
		RaceResult result = Server.State.Results[user.LastRecordID];

		Do("tap userIcon/button", "wait 2", "tap mainTabPanel/tabList3", "wait 2");
		string records = Part("recordScrollView");
		// The winner is the record whose four section times sum lowest, and its attendHorseIndex
		// is looked up in Attend to get the name. For example, sections 20, 22, 24 and 25 total 91
		// and beat any higher total.
		string winner = (string)result.Attend.First(a => (int)a["attendHorseIndex"] == (int)result.Records.OrderBy(r => (float)r["secOne"] + (float)r["secTwo"] + (float)r["secThree"] + (float)r["secFour"]).First()["attendHorseIndex"])["hName"];
		Assert.Contains("rankLabel \"1\"", records);
		Assert.Contains("horseLabel \"" + winner + "\"", records);
		Assert.Contains("horseLabel \"" + horse.Name + "\"", records);

		Do("tap UserInfo_ViewPrefab/closeButton", "wait 2", "tap " + Card(horse.Name), "wait 2", "tap HorseInfo_ViewPrefab/tabPanel/tabList1", "wait 1");
		// The horse's record tab counts one battle.
		Assert.Contains("battleCountLabel \"1\"", Part("HorseInfo_ViewPrefab"));
		AssertNoErrors();
	}
}
