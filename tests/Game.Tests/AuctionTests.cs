/*
 * Drives the auction screen through scripted taps and waits, then checks both the screen text and
 * the in-memory server state. OpenAuction registers, closes the daily popup if shown, opens the
 * auction and taps through any TalkDialog. One test buys the first foal lot and checks that the
 * price is charged, the horse changes owner and leaves the auction, and the client lists it. The
 * other checks the empty-selection and insufficient-funds dialogs and that nothing changes on the
 * server.
 */
using System.Linq;
using Xunit;

public class AuctionTests : GameTest
{
	/// <summary>Registers a user and opens the auction from the bottom bar (Auction.GetList).</summary>
	void OpenAuction()
	{
		Register();
		if (Screen.Contains("Daily_ViewPrefab")) Do("tap Daily_ViewPrefab/closeButton", "wait 1");
		Do("tap auctionButton", "wait 2");
		while (Screen.Contains("TalkDialog")) Do("tap TalkDialog/button");
	}

	/// <summary>
	/// The cast throws if the current view is not Auction_View, so this is read only while the
	/// auction is on top.
	/// </summary>
	Auction_View View { get { return (Auction_View)ViewController.GetCurrentView(); } }

	/// <summary>
	/// The server's own record of the user, so the checks see what was stored, not the client's
	/// copy.
	/// </summary>
	GameServer.UserState ServerUser { get { return Server.State.UserByID(Game.RuntimeData.user.userID); } }

	[Fact]
	public void BidOnAFoalPaysItsPriceAndTheFoalComesHome()
	{
		OpenAuction();
		Assert.Contains("auctionScrollView_Child", Screen);
		// tabList1 switches to the foal list; the first card's button selects its lot.
		Do("tap Auction_ViewPrefab/tabPanel/tabList1", "tap auctionScrollView_Child/arrangeContainer/HorseInfoCard/button", "wait 1");
		while (Screen.Contains("TalkDialog")) Do("tap TalkDialog/button");
		Data.AuctionProductData lot = View.selectedData;
		Assert.Contains("horseName \"" + lot.horseData.name + "\"", Screen);

		Do("tap lineageButton", "wait 2");
		Assert.Contains("HorseLineage_ViewPrefab", Screen);
		Assert.Contains("LineageCell/label \"" + lot.horseData.pedigree[0][0] + "\"", Screen);
		Do("tap wholeScreenButton", "wait 2");

		// The balance is taken before buying so the charge can be checked as exactly the lot's
		// cost.
		int before = ServerUser.Currency[lot.currency];
		Do("tap buyButton");
		// Buying first asks for confirmation; button0 confirms the bid.
		Assert.Contains("dialog.auction.bid", Screen);
		Do("tap Dialog/root/button0", "wait 2");

		Assert.Contains("titleLabel \"dialog.auction.bidded\"", Screen);
		// A successful bid clears the selection.
		Assert.Null(View.selectedData);
		Assert.Equal(before - lot.cost, ServerUser.Currency[lot.currency]);
		Assert.Contains(ServerUser.Horses, h => h.ID == lot.horseData.ID && h.OwnerID == ServerUser.UserID);
		Assert.DoesNotContain(Server.State.Auction, l => l.Product.ID == lot.horseData.ID);
		Assert.True(Game.RuntimeData.childHorseDict.ContainsKey(lot.horseData.ID));
		AssertNoErrors();
	}

	[Fact]
	public void AskBid_WithNothingSelectedOrTooLittleMoney_ShowsItsDialogAndBidsNothing()
	{
		OpenAuction();
		Do("tap buyButton");
		Assert.Contains("titleLabel \"dialog.auction.emptySelection\"", Screen);
		Do("tap Dialog/root/button0", "wait 1");

		// Changing the tab clears the selection too.
		Do("tap Auction_ViewPrefab/tabPanel/tabList0", "tap auctionScrollView_Mare/arrangeContainer/HorseInfoCard/button", "wait 1", "tap Auction_ViewPrefab/tabPanel/tabList1", "tap buyButton");
		Assert.Contains("titleLabel \"dialog.auction.emptySelection\"", Screen);
		Do("tap Dialog/root/button0", "wait 1");

		Do("tap Auction_ViewPrefab/tabPanel/tabList0", "tap auctionScrollView_Mare/arrangeContainer/HorseInfoCard/button", "wait 1");
		Data.AuctionProductData lot = View.selectedData;
		// cost - 1 leaves the user exactly one short of the price.
		UserControl.UpdateUserCurrency((CurrencyType)lot.currency, lot.cost - 1);
		int before = ServerUser.Currency[lot.currency];
		Do("tap buyButton");
		Assert.Contains("titleLabel \"dialog.insufficient\"", Screen);
		// The insufficient dialog shows instead of any spend reminder.
		Assert.DoesNotContain("dialog.SpendRemind", Screen);
		Do("tap Dialog/root/button0", "wait 2");

		Assert.Equal(before, ServerUser.Currency[lot.currency]);
		Assert.Contains(Server.State.Auction, l => l.Product.ID == lot.horseData.ID);
		Assert.DoesNotContain(ServerUser.Horses, h => h.ID == lot.horseData.ID);
		AssertNoErrors();
	}
}
