/*
 * Exercises the jockey list, a jockey's info popup and the silk popup through player commands,
 * checking the printed screen, the server's UserState and the client's RuntimeData after each
 * step. OpenJockeys registers, or keeps the current user when a test has restarted the game
 * itself, then clears the menu popups and opens the list; OpenHiro goes one step further into
 * Hiro's info. Card, Pattern and Colour read scroll views of a popup found through ViewController
 * to turn an item name or option ID into a touch name, so they work only while that popup is open.
 */
using System.Linq;
using GameServer;
using Xunit;

/// <summary>The jockey screens (Jockey_View, JockeySlot, JockeyInfo_View) and silks (JockeySilk_View), on the
/// starting stable: one jockey "Hiro" (70/100 stamina, two skills, a Leather Whip worn, three gears spare), two slots.</summary>
public class JockeyTests : GameTest
{
	/// <summary>
	/// The server's record of the registered account, read after commands to see what the server
	/// stored.
	/// </summary>
	UserState user;

	/// <summary>Registers, closes the menu's popups and opens the jockey list from the bottom bar.</summary>
	void OpenJockeys(bool register = true)
	{
		// Passing false keeps the user set earlier, for a test that restarted the game and entered
		// again.
		if (register) user = Server.State.UserByAccount(Register().account);
		foreach (string popup in new[] { "Daily_ViewPrefab", "Announcement_ViewPrefab" })
		{
			// Each popup is closed only when it is on the screen, so this works whether or not it
			// appeared.
			if (Screen.Contains(popup)) Do("tap " + popup + "/closeButton", "wait 1");
		}
		// The first button opens the jockey section and the second its list. Any talk dialogs that
		// follow are tapped away until none is left.
		Do("tap MainMenu_Bottom_ViewPrefab/jockeyButton", "wait 1", "tap Jockey_Bottom_ViewPrefab/jockeyButton", "wait 1");
		while (Screen.Contains("TalkDialog")) Do("tap TalkDialog/button");
	}

	/// <summary>Opens Hiro's JockeyInfo_View from his card.</summary>
	void OpenHiro()
	{
		OpenJockeys();
		Do("tap JockeySlot/cardRoot/JockeyCard/button", "wait 1");
	}

	/// <summary>
	/// Single throws when Hiro is gone, so the fire test reads his ID before firing.
	/// </summary>
	Jockey Hiro { get { return user.Jockeys.Single(j => j.Name == "Hiro"); } }

	/// <summary>The item cards share one name: a player picks the card in this list by the name printed on it.</summary>
	string Card(ScrollView list, string itemName)
	{
		// With several cards of one item, the last in the list is picked. The path joins the list
		// name without Unity's (Clone) suffix, the card's parent and ItemCard[NAME].
		ItemCard card = list.arrangeContainer.childList.Cast<ItemCard>().Last(c => c.itemData.name == itemName);
		return list.name.Replace("(Clone)", "") + "/" + card.transform.parent.name + "/ItemCard[" + itemName + "]/draggableButton";
	}

	JockeyInfo_View Info { get { return ViewController.GetPopupView<JockeyInfo_View>(ViewIdentifier.JockeyInfo_View); } }

	JockeySilk_View Silk { get { return ViewController.GetPopupView<JockeySilk_View>(ViewIdentifier.JockeySilk_View); } }

	/// <summary>The silk options show only art: a player picks the option of this pattern or colour by its place (NAME#N).</summary>
	string Pattern(int id)
	{
		var options = Silk.patternScrollView.arrangeContainer.childList.Cast<JockeySilk_PatternOption>().ToList();
		var o = options.Last(x => x.patternID == id);
		// IndexOf is zero-based, so an option in fourth place gives NAME/button#4.
		return o.name.Replace("(Clone)", "") + "/button#" + (options.IndexOf(o) + 1);
	}

	string Colour(int id)
	{
		var options = Silk.colorScrollView.arrangeContainer.childList.Cast<JockeySilk_ColorOption>().ToList();
		var o = options.Last(x => x.colorID == id);
		return o.name.Replace("(Clone)", "") + "/button#" + (options.IndexOf(o) + 1);
	}

	[Fact]
	public void HireAJockeyAndNameIt_AnEmptyNameIsAskedAgain()
	{
		OpenJockeys();
		int gold = user.Currency[E.CurGold];
		Do("tap JockeySlot/emptyCard");
		Assert.Contains("dialog.confirm.NewJockey", Screen);
		// The hire is charged and the jockey made on the server before naming, so the count is
		// already two while the name popup is open.
		Do("tap Dialog/root/button0", "wait 10");
		Assert.Contains("InputPopup_ViewPrefab", Screen);
		Assert.Equal(2, user.Jockeys.Count);
		Assert.Equal(gold - Cfg.JockeyHireCost, user.Currency[E.CurGold]);

		// An empty name is refused with a rename talk, and the jockey stays unrenamed until Kaito
		// is entered.
		Do("tap InputPopup_ViewPrefab/okButton");
		Assert.Contains("TalkDialog", Screen);
		Assert.Contains("dialog.jockey.rename", Screen);
		Assert.False(user.Jockeys.Last().Renamed);

		Do("tap TalkDialog/button", "tap textInputButton", "type Kaito", "tap InputPopup_ViewPrefab/okButton", "wait 2");
		string screen = Screen;
		Assert.Contains("dialog.jockeyHired", screen);
		Assert.DoesNotContain("InputPopup_ViewPrefab", screen);
		Assert.Contains("jockeyName \"Kaito\"", screen);
		Assert.Contains("hostNameLabel \"Kaito\"", screen);
		Assert.DoesNotContain("emptyCard", screen);
		Assert.Equal("Kaito", user.Jockeys.Last().Name);
		Assert.Equal("Kaito", Game.RuntimeData.hostJockeyDict[user.Jockeys.Last().ID].name);
		AssertNoErrors();
	}

	[Fact]
	public void FireAJockey_TheSlotIsEmptyAndHisGearComesBack()
	{
		OpenHiro();
		int id = Hiro.ID;
		Do("tap fireButton");
		Assert.Contains("dialog.confirm.fireJockey", Screen);
		Do("tap Dialog/root/button0", "wait 2");
		string screen = Screen;
		Assert.Contains("dialog.jockey.fired", screen);
		Assert.DoesNotContain("JockeyInfo_ViewPrefab", screen);
		Assert.DoesNotContain("Hiro", screen);
		// Firing the only jockey empties his slot, so both slots show emptyCard, and no gear on
		// the server still points at him.
		Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("emptyCard")));
		Assert.Empty(user.Jockeys);
		Assert.DoesNotContain(user.Gears, g => g.JockeyID == id);
		Assert.False(Game.RuntimeData.hostJockeyDict.ContainsKey(id));
		AssertNoErrors();
	}

	[Fact]
	public void ResetSkills_TheSkillsClearAndTheButtonGoes()
	{
		OpenHiro();
		int gold = user.Currency[E.CurGold];
		Assert.Equal(2, Info.data.skillList.Length);
		Do("tap resetSkillButton");
		Assert.Contains("dialog.confirm.resetJockey", Screen);
		Do("tap Dialog/root/button0", "wait 3");
		string screen = Screen;
		Assert.Contains("dialog.jockey.reset", screen);
		Assert.DoesNotContain("resetSkillButton", screen);
		// Both skills are cleared on the server and in the client, JockeyRebuildCost is taken and
		// the reset button is no longer shown.
		Assert.Empty(Hiro.Skill);
		Assert.Empty(Game.RuntimeData.hostJockeyDict[Hiro.ID].skillList);
		Assert.Equal(gold - Cfg.JockeyRebuildCost, user.Currency[E.CurGold]);
		AssertNoErrors();
	}

	[Fact]
	public void WearGearByDragAndRemoveItByTap()
	{
		OpenHiro();
		Do("drag " + Card(Info.gearScrollView, "Riding Goggles") + " gear2Button", "wait 1");
		Assert.Contains("gear2Root/ItemCard", Screen);
		// Hiro now wears gear 1, his starting Leather Whip, and gear 4 from the drop.
		Assert.Equal(new[] { 1, 4 }, user.Gears.Where(g => g.JockeyID == Hiro.ID).Select(g => g.GearID).OrderBy(x => x));

		// Removing the whip from slot one moves the goggles up into gear1Root and empties slot
		// two, leaving one worn gear in userGearUsedDict.
		Do("tap gear1Button");
		Assert.Contains("dialog.removeGear", Screen);
		Do("tap Dialog/root/button0", "wait 1");
		string screen = Screen;
		Assert.Contains("itemNameLabel \"Riding Goggles\"", screen.Substring(screen.IndexOf("gear1Root")));
		Assert.DoesNotContain("gear2Root", screen);
		Assert.Equal(new[] { 4 }, user.Gears.Where(g => g.JockeyID == Hiro.ID).Select(g => g.GearID));
		Assert.Single(Game.RuntimeData.userGearUsedDict);
		AssertNoErrors();
	}

	[Fact]
	public void GearOfAnIdTheJockeyWearsIsRefusedAndNothingIsSent()
	{
		user = Server.State.UserByAccount(Register().account);
		// A second Leather Whip (as bought in the shop) while Hiro wears the first; the game starts again to load it.
		user.Gears.Add(new Gear { WorldID = Server.State.NextGearWorldID++, GearID = 1 });
		// Start runs the game again with the same data folder so the client loads the added gear.
		// OpenJockeys(false) keeps the user, since no new account is registered.
		Start();
		Do("tap startButton", "wait 3");
		OpenJockeys(false);
		Do("tap JockeySlot/cardRoot/JockeyCard/button", "wait 1");
		string card = Card(Info.gearScrollView, "Leather Whip");
		// A gear whose ID Hiro already wears is refused: slot two stays empty and only one gear is
		// on him on the server.
		Do("drag " + card + " gear2Button", "wait 1");
		Assert.Contains("dialog.jockey.usedGear", Screen);
		Assert.Null(Info.gear2Data);
		Assert.Single(user.Gears, g => g.JockeyID == Hiro.ID);
		AssertNoErrors();
	}

	[Fact]
	public void StaminaItemFillsTheBar_AtFullStaminaItIsRefused()
	{
		OpenHiro();
		Do("drag " + Card(Info.itemScrollView, "Vitality Drink") + " ItemDropArea");
		Assert.Contains("dialog.useItem", Screen);
		// The drink raises Hiro from 70 to a full 100 stamina on the server, in the client and on
		// the bar.
		Do("tap Dialog/root/button0", "wait 4");
		Assert.Contains("dialog.jockey.staminaRecovered", Screen);
		Assert.Contains("staminaBar/label \"100/100\"", Screen);
		Assert.Equal("100/100", Info.staminaBar.label.text);
		Assert.Equal(100, Hiro.Stamina);
		Assert.Equal(100, Game.RuntimeData.hostJockeyDict[Hiro.ID].stamina);
		int left = user.Consumables.Values.Sum();

		// At full stamina a second drink is refused before the use confirm, so the consumable
		// total is unchanged.
		Do("tap Dialog/root/button0", "drag " + Card(Info.itemScrollView, "Energy Drink") + " ItemDropArea");
		Assert.Contains("dialog.jockey.staminaFull", Screen);
		Assert.DoesNotContain("dialog.useItem", Screen);
		Assert.Equal(left, user.Consumables.Values.Sum());
		AssertNoErrors();
	}

	[Fact]
	public void ExtendTheSlots_OneMoreEmptySlotShows()
	{
		OpenJockeys();
		int gold = user.Currency[E.CurGold];
		Do("tap levelupButton");
		Assert.Contains("dialog.jockey.ExtendConfirm", Screen);
		Do("tap Dialog/root/button0", "wait 2");
		string screen = Screen;
		Assert.Contains("dialog.jockey.extended", screen);
		// One slot was empty before. The extension is expected to add one more empty card, a
		// capacity of BaseJockeyCapacity plus JockeyExCapacity, for JockeyExCost gold.
		Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("emptyCard")));
		Assert.Equal(Cfg.BaseJockeyCapacity + Cfg.JockeyExCapacity, user.JockeyCapacity);
		Assert.Equal(user.JockeyCapacity, Game.RuntimeData.user.jockeyCapacity);
		Assert.Equal(gold - Cfg.JockeyExCost, user.Currency[E.CurGold]);
		AssertNoErrors();
	}

	[Fact]
	public void BuyAPatternPickColoursAndCloseToChangeTheSilk()
	{
		OpenJockeys();
		Do("tap Jockey_ViewPrefab/closeButton", "wait 1", "tap jSilkButton", "wait 2");
		int tokens = user.Currency[E.CurToken];
		// Pattern 3 is not owned yet, so tapping it offers a purchase, which costs 300 tokens.
		Do("tap " + Pattern(3));
		Assert.Contains("dialog.confirmBuyPattern", Screen);
		Do("tap Dialog/root/button0", "wait 2");
		Assert.Contains("dialog.shop.buySuccess", Screen);
		Assert.Contains(3, user.Silks);
		Assert.Equal(tokens - 300, user.Currency[E.CurToken]);

		// Colour 5 is set on the first colour tab, then tabList1 switches tabs for colour 12.
		// After the popup closes, the server and the client hold pattern 3 with main colour 5 and
		// sub colour 12.
		Do("tap Dialog/root/button0", "tap " + Colour(5), "tap colorTabPanel/tabList1", "tap " + Colour(12),
			"tap JockeySilk_ViewPrefab/closeButton", "wait 2");
		Assert.DoesNotContain("JockeySilk_ViewPrefab", Screen);
		Assert.Equal(new[] { 3, 5, 12 }, new[] { user.SilkP, user.SilkMain, user.SilkSub });
		var u = Game.RuntimeData.user;
		Assert.Equal(new[] { 3, 5, 12 }, new[] { u.silkPatternID, u.silkMainColorID, u.silkSubColorID });
		AssertNoErrors();
	}
}
