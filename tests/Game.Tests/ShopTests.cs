/*
 * Drives the shop, the draw machine and the inventory through the same touchscreen commands a
 * player types, then checks the printed screen text, the client's runtime data and the server's
 * record for the account. Each test starts with Enter, which registers a new account and leaves
 * the main menu showing, and taps rows and tabs found through Named by the text their labels show.
 * The server record is fetched once and read again after later commands, so the tests treat it as
 * live state. One test edits that record directly and calls Start, so the client boots again and
 * loads the changed balance.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>Registers and closes the daily bonus and the announcements: the main menu.</summary>
	UserState Enter()
	{
		var acc = Register();
		// Closes the daily bonus first and the announcements second, with waits so each view has
		// appeared before its close button is tapped.
		Do("tap Daily_ViewPrefab/closeButton", "wait 2", "tap Announcement_ViewPrefab/closeButton", "wait 1");
		// The server's record for the new account, looked up by account name, is what the tests
		// compare with the screen.
		return Server.State.UserByAccount(acc.account);
	}

	/// <summary>
	/// Rows and tabs of one kind share one name: a player picks the one whose label reads <paramref name="label"/> by what
	/// it says (NAME[TEXT]).
	/// </summary>
	string Named(string kind, string label)
	{
		// Searches the whole tree under the game's root for an active object whose name starts
		// with kind and which has an active descendant (or is itself one) with a TextMesh reading
		// exactly label. When several match, LastOrDefault takes the last one in depth-first
		// order.
		Transform found = All(Game.GameBase.instance.transform).LastOrDefault(t => t.name.StartsWith(kind) && t.gameObject.activeInHierarchy
			&& All(t).Any(l => l.gameObject.activeInHierarchy && l.GetComponent<TextMesh>() != null && l.GetComponent<TextMesh>().text == label));
		Assert.True(found != null, "no " + kind + " reads " + label + ":\n" + Screen);
		// For example, "ShopItemOption(Clone)" reading "Energy Drink" becomes
		// "ShopItemOption[Energy Drink]", the NAME[TEXT] form the commands accept.
		return found.name.Replace("(Clone)", "") + "[" + label + "]";
	}

	/// <summary>
	/// A pre-order walk: each node is yielded before its children, and t itself comes first.
	/// </summary>
	static IEnumerable<Transform> All(Transform t)
	{
		yield return t;
		foreach (Transform child in t)
		{
			foreach (Transform c in All(child)) yield return c;
		}
	}

	[Fact]
	public void BuyingAShopItemTakesItsPriceAndAddsItToTheInventory()
	{
		UserState u = Enter();
		Do("tap shopButton", "wait 1", "tap Shop_ViewPrefab/tabPanel/tabList0");
		Do("tap " + Named("ShopTabButton", "keyword.item"));
		Do("tap " + Named("ShopItemOption", "Training Whistle") + "/buyButton");
		// A buy only opens a confirm dialog, and nothing is charged until its button0 is tapped.
		Assert.Contains("titleLabel \"dialog.purchase.confirm\"", Screen);
		Do("tap Dialog/root/button0", "wait 2");

		Assert.Contains("titleLabel \"dialog.shop.buySuccess\"", Screen);
		Assert.Contains("tokenLabel \"4800\"", Screen);
		Assert.Equal(4800, u.Currency[E.CurToken]);
		// Item 21 is checked on the server and in the client's runtime dictionary, so both sides
		// must agree after the purchase.
		Assert.Equal(3, u.Consumables[21]);
		Assert.Equal(3, Game.RuntimeData.userConsumableItemDict[21].count);

		// A package's detail button lists what it holds.
		Do("tap Dialog/root/button0");
		Do("tap " + Named("ShopTabButton", "keyword.shop.package"));
		Do("tap " + Named("ShopItemOption", "Starter Pack") + "/detailButton");
		// Cutting the text at DialogLayer keeps the shop rows behind the dialog from satisfying
		// the label checks.
		string detail = Screen.Substring(Screen.IndexOf("DialogLayer"));
		Assert.Contains("titleLabel \"keyword.detail\"", detail);
		Assert.Contains("itemNameLabel \"Training Whistle\"", detail);
		Assert.Contains("itemNameLabel \"AP Recovery\"", detail);
		AssertNoErrors();
	}

	[Fact]
	public void ACardScaledTwiceKeepsItsSizeInStepWithItsScale()
	{
		// A package's horse card is scaled to 0.7 twice (as a Vector2, then as a float) before the detail list is laid out.
		UIComponent card = new GameObject("HorseInfoCard").AddComponent<UIComponent>();
		card.width = 100f;
		card.height = 50f;
		card.ScaleTransformTo(new Vector2(0.7f, 0.7f));
		card.ScaleTransformTo(0.7f);
		// Both calls scale 100×50 to 0.7, and the expected 70×35 (to three decimals) means the
		// second call does not compound the first, which would give 49×24.5.
		Assert.Equal(70f, card.width, 3);
		Assert.Equal(35f, card.height, 3);
	}

	[Fact]
	public void ACostAboveTheBalanceShowsInsufficientAndSendsNothing()
	{
		UserState u = Enter();
		int accessories = u.Accessories.Values.Sum();
		// The accessory draw's eleven costs 10 red tickets; the stable starts with 5.
		Do("tap shopButton", "wait 1");
		Do("tap " + Named("ShopTabButton", "keyword.horseTool"));
		Do("tap " + Named("GachaShopOption", "Accessory Draw") + "/buyButton2");
		Assert.Contains("titleLabel \"dialog.insufficient\"", Screen);
		// The insufficient dialog offers no back choice.
		Assert.DoesNotContain("keyword.back", Screen);
		Do("tap Dialog/root/button0", "wait 2");
		// Neither the draw view, the red ticket count nor the accessory total changes, which shows
		// no draw request went through.
		Assert.DoesNotContain("Gacha_ViewPrefab", Screen);
		Assert.Equal(5, u.Currency[E.CurRed]);
		Assert.Equal(accessories, u.Accessories.Values.Sum());

		// A stable with 150 tokens: the 400-token kit is refused on the spot, the 100-token drink still sells.
		u.Currency[E.CurToken] = 150;
		// Start reboots the client with the same data folder, so startButton logs back in without
		// registering, and the 150 tokens are loaded.
		Start();
		Do("tap startButton", "wait 3");
		// The announcement view may or may not appear after this login, so the command is chosen
		// by what the screen shows.
		Do(Screen.Contains("Announcement_ViewPrefab") ? "tap Announcement_ViewPrefab/closeButton" : "wait 1");
		Do("tap shopButton", "wait 1", "tap Shop_ViewPrefab/tabPanel/tabList0");
		Do("tap " + Named("ShopTabButton", "keyword.item"));
		Do("tap " + Named("ShopItemOption", "Pro Training Kit") + "/buyButton");
		Assert.Contains("titleLabel \"dialog.insufficient\"", Screen);
		Do("tap Dialog/root/button0", "wait 2");
		Assert.Equal(150, u.Currency[E.CurToken]);
		Assert.Equal(2, u.Consumables[23]);

		Do("tap " + Named("ShopItemOption", "Energy Drink") + "/buyButton", "tap Dialog/root/button0", "wait 2");
		// 150 − 100 = 50: the cheaper drink goes through at the same balance that refused the kit.
		Assert.Equal(50, u.Currency[E.CurToken]);
		AssertNoErrors();
	}

	[Fact]
	public void ElevenDrawsTurnTheHandleShowTheResultsAndFillTheInventory()
	{
		UserState u = Enter();
		int gears = u.Gears.Count;
		Do("tap shopButton", "wait 1");
		Do("tap " + Named("ShopTabButton", "keyword.gear"));
		Do("tap " + Named("GachaShopOption", "Gear Draw") + "/buyButton2");
		Assert.Contains("titleLabel \"dialog.confirm11Gacha\"", Screen);
		Do("tap Dialog/root/button0", "wait 3");
		Assert.Contains("Gacha_ViewPrefab", Screen);
		Assert.DoesNotContain("Gacha_ViewPrefab/screenButton", Screen);

		// Half a turn does not start the machine; a whole turn (clockwise, back near the start) does.
		Do("drag Gacha_ViewPrefab/handle 0,-100 -100,0", "wait 8");
		Assert.DoesNotContain("screenButton", Screen);
		Do("drag Gacha_ViewPrefab/handle 0,-100 -100,0 0,100 100,20", "wait 10");
		string results = Screen;
		Assert.Contains("screenButton", results);
		// Splitting on the label gives one more piece than there are occurrences, so 12 pieces
		// mean 11 gear results.
		Assert.Equal(11, results.Split("itemTypeLabel \"keyword.gear\"").Length - 1);

		Do("tap Gacha_ViewPrefab/screenButton", "wait 3");
		Assert.DoesNotContain("Gacha_ViewPrefab", Screen);
		Assert.Contains("tokenLabel \"0\"", Screen);
		Assert.Equal(0, u.Currency[E.CurToken]);
		Assert.Equal(gears + 11, u.Gears.Count);
		Assert.Equal(gears + 11, Game.RuntimeData.AllGearListWithCount().Sum(g => g.count));
		AssertNoErrors();
	}

	[Fact]
	public void StorePurchaseStaysUnpaid()
	{
		UserState u = Enter();
		Do("tap shopButton", "wait 1", "tap Shop_ViewPrefab/tabPanel/tabList0");
		string gold = Named("ShopItemOption", "Gold x550");
		Do("tap " + gold + "/buyButton");
		Assert.Contains("titleLabel \"dialog.purchaseIAP.confirm\"", Screen);
		Do("tap Dialog/root/button0", "wait 2");
		Assert.Contains("titleLabel \"" + IAP.NotAvailableMessage + "\"", Screen);
		Do("tap Dialog/root/button0");

		// Only a test's own call makes the store report a purchase; the server then refuses the token.
		IAP.TestOnlyReportNextPurchase("store-token", "");
		Do("tap " + gold + "/buyButton", "tap Dialog/root/button0", "wait 2");
		Assert.Contains("#" + ApiError.StoreUnpaid, Screen);
		Do("tap Dialog/root/button0");
		// Gold stays at 30100 in the header, on the server and in the runtime data.
		Assert.Contains("goldLabel \"30100\"", Screen);
		Assert.Equal(30100, u.Currency[E.CurGold]);
		Assert.Equal(30100, Game.RuntimeData.user.gold);
		AssertNoErrors();
	}

	[Fact]
	public void InventoryUsesATrainToolAndSellsGearOnTheBin()
	{
		UserState u = Enter();
		Do("tap storeButton", "wait 1", "tap Store_ViewPrefab/tabPanel/tabList3");
		Do("tap " + Named("ItemCard", "Training Whistle") + "/draggableButton");
		Assert.Contains("titleLabel \"dialog.useItem\"", Screen);
		Do("tap Dialog/root/button0", "wait 2");
		Assert.Contains("titleLabel \"dialog.usedTrainTool\"", Screen);
		Assert.Equal(1, u.Consumables[21]);
		// A positive ToolEndTime means the whistle started a timed training tool.
		Assert.True(u.ToolEndTime > 0);
		Do("tap Dialog/root/button0");

		// The bin button does not show on this tab; it appears on tabList4, where a gear card can
		// be dragged onto it.
		Assert.DoesNotContain("binButton", Screen);
		Do("tap Store_ViewPrefab/tabPanel/tabList4");
		int gears = u.Gears.Count, cash = u.Currency[E.CurCash];
		Do("drag " + Named("ItemCard", "Riding Goggles") + "/draggableButton binButton");
		Assert.Contains("titleLabel \"dialog.AskSellItem\"", Screen);
		Do("tap Dialog/root/button0", "wait 2");
		Assert.Contains("titleLabel \"dialog.itemSellSuccess\"", Screen);
		Assert.DoesNotContain("Riding Goggles", Screen);
		Assert.Equal(gears - 1, u.Gears.Count);
		// The sale credits Cfg.SellGearCost in cash and removes exactly one gear.
		Assert.Equal(cash + Cfg.SellGearCost, u.Currency[E.CurCash]);
		Do("tap Dialog/root/button0");

		// The train bar shows the tool's time left.
		Do("tap MainMenu_HeaderButton_ViewPrefab/settingButton", "wait 2", "tap houseButton", "wait 2");
		Assert.Contains("buffTimeLabel \"ui.remainTime\"", Screen);
		AssertNoErrors();
	}
}
