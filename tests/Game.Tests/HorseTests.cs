/*
 * Drives the stable screens with the same tap, drag, type and wait commands a player uses, then
 * checks three things together: the printed screen text, the server's UserState and Horse objects,
 * and the client's RuntimeData dictionaries. Each test starts with Enter, which registers a fresh
 * account and keeps its server user. Some tests then change that server state before acting, to
 * reach a full farm, a low balance or a nearly full breed bar. Pick and Sees walk the live scene
 * tree to turn card names and expected screen lines into commands and assertions.
 */
using System.Collections.Generic;
using System.Linq;
using Game;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The stable's screens on the starting stable (Setup.cs): three race horses (to train, to feed, ready),
/// a sire and a dam, a grown named foal and a young unnamed one.</summary>
public class HorseTests : GameTest
{
	/// <summary>
	/// The server's record of the account Enter registered. Tests read it and set values on it
	/// directly. A Horse taken from it before a command shows the server's changes afterwards, as
	/// the assertions expect.
	/// </summary>
	UserState user;

	/// <summary>Registers and closes the daily bonus and the announcements: the main menu with the starting stable.</summary>
	UserState Enter()
	{
		var acc = Register();
		// After registering, the daily bonus and announcement popups cover the main menu, so both
		// are closed before any stable button is tapped.
		Do("tap Daily_ViewPrefab/closeButton", "wait 2", "tap Announcement_ViewPrefab/closeButton", "wait 1");
		return user = Server.State.UserByAccount(acc.account);
	}

	Horse ServerHorse(string name)
	{
		// First throws when the user has no horse of that name.
		return user.Horses.First(h => h.Name == name);
	}

	/// <summary>
	/// Cards of one kind share one object name: a player picks the card by what is written on it (NAME[TEXT]), or by
	/// its place among the cards (NAME#N) when it shows no name. Returns the touch name of its button.
	/// </summary>
	string Pick(string text, string within = null)
	{
		Transform found = null;
		string kind = null, button = null;
		// place is the 1-based position of the matched horse card among the live horse cards
		// walked so far.
		int place = 0, horseCards = 0;
		foreach (Transform t in Live(GameBase.instance.transform))
		{
			bool horseCard = t.name.StartsWith("HorseInfoCard") && !t.name.StartsWith("HorseInfoCard_Add");
			// Horse cards are counted before the within filter, so N in NAME#N is the card's place
			// among every live horse card on the screen, not only those inside within. The add
			// card is not counted.
			if (horseCard) horseCards++;
			if (within != null && !PathOf(t).Contains("/" + within + "/"))
			{
				continue;
			}
			// The loop keeps going after a match, so when two cards carry the same text the last
			// one in tree order wins.
			if (horseCard && t.GetComponent<HorseInfoCard>().nameLabel.text == text)
			{
				found = t;
				kind = "HorseInfoCard";
				button = "/button";
				place = horseCards;
			}
			else if (t.name.StartsWith("ItemCard") && t.GetComponent<ItemCard>().itemNameLabel.text == text)
			{
				found = t;
				kind = "ItemCard";
				button = "/draggableButton";
			}
		}
		Assert.True(found != null, "no card '" + text + "' on the screen");
		// An empty text matches a card that shows no name. For the third horse card walked, the
		// result is HorseInfoCard/button#3.
		if (text.Length == 0) return kind + button + "#" + place;
		// With within, the scroll view and the card's parent go in front, as in
		// maleScrollView/PARENT/HorseInfoCard[Ruby]/button.
		return (within != null ? within + "/" + found.parent.name + "/" : "") + kind + "[" + text + "]" + button;
	}

	/// <summary>Asserts the screen shows the lines (compared without their indent), printing the screen when it does not.</summary>
	void Sees(string lines)
	{
		string screen = Screen;
		// Both sides are trimmed line by line, so the expected lines must follow one another in
		// the screen text, whatever their indent.
		Assert.True(Flat(screen).Contains(Flat(lines)), "not on the screen: " + lines + "\n" + screen);
	}

	static string Flat(string text)
	{
		return string.Join("\n", text.Split('\n').Select(l => l.Trim()));
	}

	static string PathOf(Transform t)
	{
		// Builds the root-first path, such as GameBase/.../HorseInfoCard, that Pick searches for
		// "/within/".
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static IEnumerable<Transform> Live(Transform t)
	{
		// An inactive object hides its whole subtree, so cards of a closed view are never picked.
		// The walk is depth-first, with each parent before its children.
		if (!t.gameObject.activeInHierarchy) yield break;
		yield return t;
		foreach (Transform child in t)
		{
			foreach (Transform c in Live(child)) yield return c;
		}
	}

	[Fact]
	public void FeedRaceHorse_UsesTheFoodAndRaisesItsStats()
	{
		Enter();
		Horse h = ServerHorse("Dawn");
		// Dawn starts in the state in which feeding a race horse is accepted.
		Assert.Equal(E.CanFeed, h.Status);
		float start = h.Start;
		Do("tap " + Pick("Dawn"), "wait 1");
		Do("drag " + Pick("Carrot") + " viewCover", "wait 1");
		Sees("ui.confirmUseFood");
		Do("tap Dialog/root/button0", "wait 2");
		// The carrot count drops from five to four, both on the card and in Foods under key 2. The
		// client then stores status 3 for the fed horse.
		Sees("itemNameLabel \"Carrot\"\n            itemCountLabel \"X4\"");
		Sees("tiredBar/label \"5%\"");
		Assert.Equal(4, user.Foods[2]);
		Assert.Equal(E.CanRace, h.Status);
		Assert.True(h.Start > start);
		Assert.Equal(3, RuntimeData.raceHorseDict[h.ID].status);
		Assert.Equal(h.Start, RuntimeData.raceHorseDict[h.ID].start);
		AssertNoErrors();
	}

	[Fact]
	public void FeedIsRefusedForAFedOrUntrainedHorse_AndNothingIsSent()
	{
		Enter();
		Do("tap " + Pick("Gale"), "wait 1");
		Do("drag " + Pick("Carrot") + " viewCover", "wait 1");
		// Gale has been fed already and Arrow is untrained. Each refusal shows a dialog instead of
		// the use confirm, so the carrot count stays at five and neither server status changes.
		Sees("contentLabel \"dialog.horse.status.feeded\"");
		Assert.DoesNotContain("ui.confirmUseFood", Screen);
		Do("tap TalkDialog/button", "tap HorseInfo_ViewPrefab/closeButton", "wait 2");
		Do("tap " + Pick("Arrow"), "wait 1");
		Do("drag " + Pick("Carrot") + " viewCover", "wait 1");
		Sees("contentLabel \"dialog.horse.status.FeedNotTrained\"");
		Assert.Equal(5, user.Foods[2]);
		Assert.Equal(E.CanRace, ServerHorse("Gale").Status);
		Assert.Equal(E.CanTrain, ServerHorse("Arrow").Status);
		AssertNoErrors();
	}

	[Fact]
	public void FeedBreedHorse_SliderPicksTheCountAndAFullBarRaisesTheLimit()
	{
		Enter();
		Horse dam = ServerHorse("Lucky");
		// This is set on the server after login, so the feed request works from 0.8. The asserts
		// expect the five carrots to take the bar past full, raising the limit to 4 and leaving
		// 0.3.
		dam.BreedProgress = 0.8f;
		Do("tap farmButton", "wait 2");
		Do("tap " + Pick("Lucky"), "wait 1");
		Do("drag " + Pick("Carrot") + " feedDropArea", "wait 1");
		Sees("maxLabel \"5\"");
		// Dragging the slider handle onto the max label picks the largest count, all five carrots.
		Do("drag slider/unit maxLabel", "tap SliderPopup_ViewPrefab/okButton", "wait 1");
		Sees("titleLabel \"ui.confirmUseXFood\"");
		Do("tap Dialog/root/button0", "wait 3");
		Sees("contentLabel \"dialog.breedLimitIncrease\"");
		Sees("bar/label \"0/4\"");
		Assert.DoesNotContain("\"Carrot\"", Screen);
		// Using the last carrot removes the key instead of leaving a zero count.
		Assert.False(user.Foods.ContainsKey(2));
		Assert.Equal(4, dam.BreedLimit);
		Assert.Equal(4, RuntimeData.breedHorseDict[dam.ID].breedLimit);
		Assert.Equal(0.3f, RuntimeData.breedHorseDict[dam.ID].breedProgress, 3);
		AssertNoErrors();
	}

	[Fact]
	public void TrainRaisesTheFacilitysStatAndTakesOneAP()
	{
		Enter();
		Horse h = ServerHorse("Arrow");
		float gut = h.Gut;
		Do("tap houseButton", "wait 2");
		// Dropping a horse card on a facility button opens training for that facility. The dirt
		// track raises Gut by 3.
		Do("drag " + Pick("Arrow") + " dirtButton", "wait 2");
		Sees("horseName \"Arrow\"");
		Do("tap Train_ViewPrefab/confirmButton", "wait 5");
		// Training takes one of the 20 AP, tires the horse to 18% and moves it to the can-feed
		// state, which the client stores as status 2.
		Sees("apBar/label \"19/20\"");
		Sees("tiredBar/label \"18%\"");
		Sees("horseNameLabel \"Arrow\"\n              horseStatusLabel \"ui.horse.status.canFeed\"");
		Assert.Equal(gut + 3, h.Gut);
		Assert.Equal(19, user.AP);
		Assert.Equal(19, RuntimeData.user.AP);
		Assert.Equal(2, RuntimeData.raceHorseDict[h.ID].status);
		AssertNoErrors();
	}

	[Fact]
	public void TrainRefusesAFoalAndATrainedHorse()
	{
		Enter();
		Do("tap houseButton", "wait 2");
		// Dusk is a foal and is refused by horse type. Dawn is already trained and is refused by
		// status. Neither opens the training view or spends AP.
		Do("drag " + Pick("Dusk") + " dirtButton", "wait 1");
		Sees("titleLabel \"ui.train.invalidHorseType\"");
		Do("tap Dialog/root/button0");
		Do("drag " + Pick("Dawn") + " grassButton", "wait 1");
		Sees("contentLabel \"dialog.horse.status.trained\"");
		Assert.DoesNotContain("Train_ViewPrefab", Screen);
		Assert.Equal(Cfg.MaxAP, user.AP);
		AssertNoErrors();
	}

	[Fact]
	public void BreedThenNameTheFoal_ItShowsInTheFarm()
	{
		Enter();
		Do("tap farmButton", "wait 2", "tap Farm_Bottom_ViewPrefab/breedButton", "wait 2");
		// Each parent is picked inside its own scroll view and dropped on the matching area before
		// the parents are confirmed.
		Do("drag " + Pick("Ruby", "maleScrollView") + " maleDropArea", "drag " + Pick("Lucky", "femaleScrollView") + " femaleDropArea", "tap confirmParentButton", "wait 1");
		Do("drag " + Pick("Colt Charm") + " usedItemScrollView/scrollArea", "wait 1");
		// The Colt Charm is placed in the used-item list before confirming, and the foal that
		// follows is expected to be male.
		Sees("usedItemScrollView\narrangeContainer\nboxCollider [button]\nItemCard\nitemNameLabel \"Colt Charm\"");
		Sees("itemNameLabel \"Colt Charm\"\nitemCountLabel \"X1\"");
		Do("tap confirmItemButton", "wait 10");
		Sees("subtitleLabel \"keyword.horseChildkeyword.naming\"");
		// The foal is added on the server as the last horse before it has a name, and the dam's
		// breed count becomes one.
		Horse foal = user.Horses.Last();
		Assert.Equal(E.Child, foal.Type);
		Assert.Equal(E.Male, foal.Sex);
		Assert.Equal(1, ServerHorse("Lucky").BreedUsed);
		Do("tap TalkDialog/button", "tap inputButton", "type Blazing", "tap confirmNameButton", "wait 3");
		// Blazing is stored as Blazi, five characters, on the server and in the client. The foal
		// farm then holds three of four.
		Sees("breedNameLabel \"Blazi\"");
		Sees("farmCapacityLabel \"(3/4)\"");
		Assert.Equal("Blazi", foal.Name);
		Assert.Equal("Blazi", RuntimeData.childHorseDict[foal.ID].name);
		AssertNoErrors();
	}

	[Fact]
	public void BreedAsksForBothParentsAndANonEmptyName()
	{
		Enter();
		Do("tap farmButton", "wait 2", "tap Farm_Bottom_ViewPrefab/breedButton", "wait 2");
		Do("drag " + Pick("Ruby", "maleScrollView") + " maleDropArea", "tap confirmParentButton", "wait 1");
		Sees("titleLabel \"ui.breed.ParentEmpty\"");
		Sees("subtitleLabel \"keyword.selectkeyword.parent\"");
		// After the missing-parent error, both parents are set and the item step is confirmed
		// without an item.
		Do("tap Dialog/root/button0", "drag " + Pick("Lucky", "femaleScrollView") + " femaleDropArea", "tap confirmParentButton", "wait 1", "tap confirmItemButton", "wait 10");
		Do("tap TalkDialog/button", "tap confirmNameButton", "wait 1");
		Sees("contentLabel \"ui.breed.pleaseNaming\"");
		Sees("subtitleLabel \"keyword.horseChildkeyword.naming\"");
		// The foal already exists with an empty name, so naming is its own step, and that step
		// refuses an empty input.
		Assert.Equal("", user.Horses.Last().Name);
		// A random name from the data asset is accepted and names the foal.
		Do("tap TalkDialog/button", "tap randomButton", "tap confirmNameButton", "wait 3");
		Assert.Contains(user.Horses.Last().Name, Database.instance.randomNameList);
		Sees("breedNameLabel \"" + user.Horses.Last().Name + "\"");
		AssertNoErrors();
	}

	[Fact]
	public void BreedIntoAFullFoalFarmShowsTheSpaceError()
	{
		Enter();
		// The starting stable already holds two foals, so a capacity of two leaves no room. The
		// refusal comes after the item step, with no foal made and the dam's breed count still
		// zero.
		user.ChildFarmCapacity = 2;
		Do("tap farmButton", "wait 2", "tap Farm_Bottom_ViewPrefab/breedButton", "wait 2");
		Do("drag " + Pick("Ruby", "maleScrollView") + " maleDropArea", "drag " + Pick("Lucky", "femaleScrollView") + " femaleDropArea", "tap confirmParentButton", "wait 1");
		Do("tap confirmItemButton", "wait 2");
		Sees("titleLabel \"error.32\"");
		Sees("subtitleLabel \"keyword.horseChildkeyword.predict\"");
		Assert.Equal(2, user.HorsesOfType(E.Child).Count());
		Assert.Equal(0, ServerHorse("Lucky").BreedUsed);
		AssertNoErrors();
	}

	[Fact]
	public void SpeedUpAnUnnamedFoal_NamedFirstThenPaidInGold()
	{
		Enter();
		// The unnamed young foal. The expected cost comes from HorseApi.GoHouseCost applied to the
		// seconds left.
		Horse foal = user.HorsesOfType(E.Child).First(h => !h.Renamed);
		int gold = user.Currency[E.CurGold];
		int cost = HorseApi.GoHouseCost(foal.EndTime - (int)Common.timestamp);
		Do("tap farmButton", "wait 2");
		// Its card shows no name, so Pick("") returns its place as HorseInfoCard/button#N.
		Do("tap " + Pick(""), "wait 1", "tap houseButton", "wait 1");
		Sees("titleLabel \"dialog.confirm.GoHouseNow\"");
		// Confirming the speed-up first asks for a name. An empty one is refused, then Comet names
		// the horse while it is still a foal, before any gold is taken.
		Do("tap Dialog/root/button0", "wait 1", "tap InputPopup_ViewPrefab/okButton", "wait 1");
		Sees("contentLabel \"ui.breed.pleaseNaming\"");
		Sees("InputPopup_ViewPrefab");
		Do("tap TalkDialog/button", "tap textInputButton", "type Comet", "tap InputPopup_ViewPrefab/okButton", "wait 1");
		Assert.True(foal.Renamed);
		Assert.Equal(E.Child, foal.Type);
		Do("tap Dialog/root/button0", "wait 2");
		Sees("titleLabel \"ui.horseGoHouse\"");
		Sees("goldLabel \"" + (gold - cost) + "\"");
		// Paying makes it a race horse: the client drops it from childHorseDict and adds it to
		// raceHorseDict under the new name.
		Assert.Equal(E.Race, foal.Type);
		Assert.Equal("Comet", RuntimeData.raceHorseDict[foal.ID].name);
		Assert.False(RuntimeData.childHorseDict.ContainsKey(foal.ID));
		Assert.Equal(gold - cost, user.Currency[E.CurGold]);
		AssertNoErrors();
	}

	[Fact]
	public void SpeedUpChargesEveryHourLeft_ADayAndMoreCostsMoreThanASmallBalance()
	{
		Enter();
		Horse foal = ServerHorse("Dusk");
		foal.EndTime = (int)Common.timestamp + 30 * 3600; // 30 started hours: 150 gold (30 if the whole day were dropped)
		user.Currency[E.CurGold] = 100;
		// Start runs the game again with the same data folder, so the client loads the changed end
		// time and balance. Tapping start then enters without registering again.
		Start();
		Do("tap startButton", "wait 3", "tap Daily_ViewPrefab/closeButton", "wait 2", "tap Announcement_ViewPrefab/closeButton", "wait 1");
		Do("tap farmButton", "wait 2", "tap " + Pick("Dusk"), "wait 1", "tap houseButton", "wait 1");
		// The charge is more than the 100 gold, so the insufficient dialog shows, the foal stays a
		// foal and the balance is untouched.
		Sees("titleLabel \"dialog.insufficient\"");
		Do("tap Dialog/root/button0", "wait 1");
		Assert.Equal(E.Child, foal.Type);
		Assert.Equal(100, user.Currency[E.CurGold]);
		AssertNoErrors();
	}

	[Fact]
	public void GrowAFoalWhoseTimeIsUp_ForFree()
	{
		Enter();
		Horse foal = ServerHorse("Dusk");
		int gold = user.Currency[E.CurGold];
		Do("tap farmButton", "wait 2");
		Do("tap " + Pick("Dusk"), "wait 1");
		// Dusk's time is already up, so its button reads go-house and moving it costs nothing. The
		// foal farm then drops to one of four.
		Sees("houseButton [button]\n        text \"ui.goHouse\"");
		Do("tap houseButton", "wait 2");
		Sees("titleLabel \"ui.horseGoHouse\"");
		Sees("farmCapacityLabel \"(1/4)\"");
		Assert.Equal(E.Race, foal.Type);
		Assert.True(RuntimeData.raceHorseDict.ContainsKey(foal.ID));
		Assert.Equal(gold, user.Currency[E.CurGold]);
		AssertNoErrors();
	}

	[Fact]
	public void RetireMovesTheHorseToTheBreedFarm()
	{
		Enter();
		Horse h = ServerHorse("Gale");
		Do("tap " + Pick("Gale"), "wait 1", "tap retireButton", "wait 1");
		Sees("titleLabel \"dialog.horse.retire\"");
		Do("tap Dialog/root/button0", "wait 2");
		Sees("titleLabel \"dialog.horse.retired\"");
		// The race house drops to two of six, and Gale then shows in the breed farm as a retired
		// horse.
		Sees("houseCapacityLabel \"(2/6)\"");
		Assert.DoesNotContain("Gale", Screen);
		Do("tap Dialog/root/button0", "tap farmButton", "wait 2");
		Sees("breedNameLabel \"Gale\"");
		Assert.Equal(E.Retire, h.Type);
		Assert.True(RuntimeData.breedHorseDict.ContainsKey(h.ID));
		AssertNoErrors();
	}

	[Fact]
	public void RetireIntoAFullBreedFarmIsRefused()
	{
		Enter();
		// The sire and the dam already fill a capacity of two, so the retirement is refused. The
		// info view stays open under a dialog and Gale remains a race horse.
		user.FarmCapacity = 2;
		Do("tap " + Pick("Gale"), "wait 1", "tap retireButton", "wait 1", "tap Dialog/root/button0", "wait 2");
		Sees("HorseInfo_ViewPrefab");
		Sees("DialogLayer/Dialog");
		Assert.Equal(E.Race, ServerHorse("Gale").Type);
		Assert.True(RuntimeData.raceHorseDict.ContainsKey(ServerHorse("Gale").ID));
		AssertNoErrors();
	}

	[Fact]
	public void SellAFoal_ItIsGoneAndThePriceIsPaid()
	{
		Enter();
		Horse foal = ServerHorse("Dusk");
		int cash = user.Currency[E.CurCash];
		Do("tap farmButton", "wait 2");
		Do("tap " + Pick("Dusk"), "wait 1", "tap sellButton", "wait 1");
		Sees("titleLabel \"dialog.SellChilddialog.sellPredict\"");
		Do("tap Dialog/root/button0", "wait 2");
		Sees("titleLabel \"dialog.sellSuccess\"");
		// The cash label adds a ten-thousand unit key after the number, and the foal pays
		// Cfg.SellTrainCost.
		Sees("cashLabel \"" + (cash + Cfg.SellTrainCost) + "keyword.tenThousand\"");
		Assert.DoesNotContain("Dusk", Screen);
		Assert.DoesNotContain(foal, user.Horses);
		Assert.False(RuntimeData.childHorseDict.ContainsKey(foal.ID));
		Assert.Equal(cash + Cfg.SellTrainCost, user.Currency[E.CurCash]);
		AssertNoErrors();
	}

	[Fact]
	public void EquipAnAccessory_AWornOneIsRefused_TapTheSlotToRemove()
	{
		Enter();
		Horse h = ServerHorse("Gale");
		Do("tap " + Pick("Gale"), "wait 1", "tap tabList2", "wait 1");
		Do("drag " + Pick("White Bandages", "accessoryScrollView") + " viewCover", "wait 1");
		// Dropping the bandages on the view puts them in the foot slot, with one accessory worn on
		// the server.
		Sees("footRoot/ItemCard\n        itemNameLabel \"White Bandages\"");
		Assert.DoesNotContain("dialog.horse.status.feeded", Screen);
		Assert.Single(h.Accessory);
		// The same bandages dropped on the head slot are refused as already worn. Tapping the foot
		// slot then asks to remove them, after which none is worn.
		Do("drag " + Pick("White Bandages", "accessoryScrollView") + " headButton", "wait 1");
		Sees("titleLabel \"dialog.horse.usedAccessory\"");
		Do("tap Dialog/root/button0", "tap footButton", "wait 1");
		Sees("titleLabel \"dialog.horse.removeAccessory\"");
		Do("tap Dialog/root/button0", "wait 1");
		Assert.DoesNotContain("footRoot/ItemCard", Screen);
		Assert.Empty(h.Accessory);
		AssertNoErrors();
	}
}
