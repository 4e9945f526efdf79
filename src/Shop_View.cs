/*
 * Shop screen with two tabs, shop and gacha, each with its own row of sorting tabs and a scroll
 * list of item options. PreSetup requests the gacha list and then the shop list before it
 * completes. Setup sorts the gacha entries by priority and puts them into per-type lists. It then
 * builds both sorting rows and the first page of each list, and shows or hides the two banners.
 * LateSetup then builds the top tab panel. Each side remembers its current sort index, so
 * switching between shop and gacha rebuilds that side on the index last chosen.
 */
using UnityEngine;
using Data;
using System;
using System.Linq;
using System.Collections.Generic;

public class Shop_View : View
{
	public UITabPanel tabPanel;

	//Shop
	List<ShopItemData> shopDataList_AP = new List<ShopItemData>();
	List<ShopItemData> shopDataList_Token = new List<ShopItemData>();
	List<ShopItemData> shopDataList_Extend = new List<ShopItemData>();
	List<ShopItemData> shopDataList_Consumable = new List<ShopItemData>();
	List<ShopItemData> shopDataList_Food = new List<ShopItemData>();

	int shop_currentSortingId = 0;
	public UITabPanel shop_sortingTabPanel;
	public ScrollView shop_sortingScrollView;

	public List<UIComponent> shopItemList;

	//Gacha
	List<GachaData> gachaDataList_Event = new List<GachaData>();
	List<GachaData> gachaDataList_Gear = new List<GachaData>();
	List<GachaData> gachaDataList_Accessory = new List<GachaData>();
	List<GachaData> gachaDataList_Food = new List<GachaData>();
	List<GachaData> gachaDataList_HorseCard = new List<GachaData>();
	List<GachaData> gachaDataList_Inherit = new List<GachaData>();
	List<GachaData> gachaDataList_Train = new List<GachaData>();
	List<GachaData> gachaDataList_Fur = new List<GachaData>();
	List<GachaData> gachaDataList_Sp = new List<GachaData>();

	int gacha_currentSortingId = 0;
	public UITabPanel gacha_sortingTabPanel;
	public ScrollView gacha_sortingScrollView;

	public List<UIComponent> gachaItemList;
	public ScrollView shop_scrollView, gacha_scrollView;

	public URLImage shopBanner;
	public URLImage gachaBanner;

	public void GetGachaList(Action onComplete = null)
	{
		API.Shop.API_GetGacha api = new API.Shop.API_GetGacha(onComplete);
		api.Request();
	}

	public void GetShopList(Action onComplete = null)
	{
		API.Shop.ShopList api = new API.Shop.ShopList(onComplete);
		api.Request();
	}
 
	public override void PreSetup(Action onComplete = null)
	{
		// Runs the two requests one after another. The shop request starts only in the gacha
		// request's completion, and onComplete is handed on to the shop request.
		GetGachaList(() => GetShopList(onComplete));
	}

	public override void Setup(object obj = null)
	{
		// Sorting before splitting keeps each per-type list in descending priority. An entry whose
		// type has no case in the switch is put in no list.
		Game.RuntimeData.gachaList = Game.RuntimeData.gachaList.OrderByDescending(data => data.priority).ToList();

		foreach(GachaData data in Game.RuntimeData.gachaList)
		{
			switch(data.gachaType)
			{
				case GachaType.gear:
					gachaDataList_Gear.Add(data);
					break;

				case GachaType.accessory:
					gachaDataList_Accessory.Add(data);
					break;

				case GachaType.food:
					gachaDataList_Food.Add(data);
					break;

				case GachaType.horseCard:
					gachaDataList_HorseCard.Add(data);
					break;

				case GachaType.inherit:
					gachaDataList_Inherit.Add(data);
					break;

				case GachaType.train:
					gachaDataList_Train.Add(data);
					break;

				case GachaType.special:
					gachaDataList_Sp.Add(data);
					break;

				case GachaType.fur:
					gachaDataList_Fur.Add(data);
					break;

				case GachaType.gachaEvent:
					gachaDataList_Event.Add(data);
					break;
			}
		}

		SetupShopSorting();
		SetupShopScrollView(0);

		SetupGachaSorting();
		SetupGachaScrollView(0);


		// Each banner is set up only when its adhoc URL is non-empty; otherwise its GameObject is
		// deactivated.
		if(!string.IsNullOrEmpty(Game.RuntimeData.shopAdhoc.adhocUrl))
			shopBanner.Setup(Game.RuntimeData.shopAdhoc);
		else
			shopBanner.gameObject.SetActive(false);

		if(!string.IsNullOrEmpty(Game.RuntimeData.gachaAdhoc.adhocUrl))
			gachaBanner.Setup(Game.RuntimeData.gachaAdhoc);
		else
			gachaBanner.gameObject.SetActive(false);

		Game.GameBase.instance.SetGAScreen(Game.GameBase.GoogleAnalyticsScreen.Shop);
    }

	public override void LateSetup()
	{
		tabPanel.Setup(SwitchShop_Gacha, new string[] { Translate.T("keyword.shop"), Translate.T("keyword.gacha") });
		// Starts the view on index 1, the gacha tab.
		tabPanel.OnSwitch(1, false);
	}

	void SetupShopSorting()
	{
		// Creates seven tab buttons, one per label below. The label order sets the sortId passed
		// to ChangeShopSorting and read by SetupShopScrollView, e.g. index 2 is AP and index 6 is
		// packages.
		List<UITabButton> tabList = new List<UITabButton>();

		//Gold, Token, AP, Extend, Consumable, Food, Package
		UITabButton tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		shop_sortingTabPanel.Setup(tabList, ChangeShopSorting, new string[]
		{
			Translate.T("keyword.gold"),
			Translate.T("keyword.token"),
			Translate.T("keyword.ap"),
			Translate.T("keyword.extend"),
			Translate.T("keyword.item"),
			Translate.T("keyword.food"),
			Translate.T("keyword.shop.package")
		});

		// The same buttons are handed to the sorting scroll view to be arranged.
		shop_sortingScrollView.SetupAutoArrangeContainer(tabList.Cast<UIComponent>().ToList());
	}

	void SetupGachaSorting()
	{
		// Always creates eight tab buttons, plus a ninth only when at least one event gacha
		// exists.
		List<UITabButton> tabList = new List<UITabButton>();

		//Event, HorseCard, Gear, Accessory, Food, Inherit, Train, Fur, Special
		UITabButton tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
		tabList.Add(tab);

		if(gachaDataList_Event.Count > 0)
		{
			tab = ZALLALOR_ResourcesController.Create<UITabButton>(PrefabID.ShopTabButton);
			tabList.Add(tab);
		}

		// A count of 8 means there is no event tab, so the labels start at horse cards. With 9, an
		// event label comes first and every later label moves up one index, which matches the two
		// switch tables in SetupGachaScrollView.
		if(tabList.Count == 8)
		{
			gacha_sortingTabPanel.Setup(tabList, ChangeGachaSorting, new string[]
			{
				Translate.T("keyword.horseCard"),
				Translate.T("keyword.gear"),
				Translate.T("keyword.horseTool"),
				Translate.T("keyword.food"),
				Translate.T("keyword.breedTool"),
				Translate.T("keyword.trainTool"),
				Translate.T("keyword.furBall"),
				Translate.T("keyword.other")
			});
		}
		else
		{
			gacha_sortingTabPanel.Setup(tabList, ChangeGachaSorting, new string[]
			{
				Translate.T("keyword.event"),
				Translate.T("keyword.horseCard"),
				Translate.T("keyword.gear"),
				Translate.T("keyword.horseTool"),
				Translate.T("keyword.food"),
				Translate.T("keyword.breedTool"),
				Translate.T("keyword.trainTool"),
				Translate.T("keyword.furBall"),
				Translate.T("keyword.other")
			});
		}
		
		gacha_sortingScrollView.SetupAutoArrangeContainer(tabList.Cast<UIComponent>().ToList());
	}


	void SetupShopScrollView(int tapID)
	{
		// Clears the scroll view and the item list before rebuilding, so each call shows only the
		// chosen category.
		shop_scrollView.Clear();
		shopItemList.Clear();

		// Index 0 lists the IAP gold entries and index 6 the packages, both from RuntimeData.
		// Indexes 1 to 5 map to the RuntimeData shop lists in the switch below.
		if(tapID == 0)
		{
			foreach(IAPData data in Game.RuntimeData.iapGoldList)
			{
				ShopItemOption item = ZALLALOR_ResourcesController.Create<ShopItemOption>(PrefabID.ShopItemOption);
				item.Setup(data);
				shopItemList.Add(item);
			}
		}
		else if(tapID == 6)
		{
			for(int i = 0; i < Game.RuntimeData.shopPackageList.Count; i++)
			{
				ShopItemOption item = ZALLALOR_ResourcesController.Create<ShopItemOption>(PrefabID.ShopItemOption);
				item.Setup(Game.RuntimeData.shopPackageList[i]);
				shopItemList.Add(item);
			}
		}
		else
		{
			List<ShopItemData> dataList = null;

			switch(tapID)
			{
				case 1:
					dataList = Game.RuntimeData.shopDataList_Token;
					break;

				case 2:
					dataList = Game.RuntimeData.shopDataList_AP;
					break;

				case 3:
					dataList = Game.RuntimeData.shopDataList_Extend;
					break;

				case 4:
					dataList = Game.RuntimeData.shopDataList_Consumable;
					break;

				case 5:
					dataList = Game.RuntimeData.shopDataList_Food;
					break;
			}

			for(int i = 0; i < dataList.Count; i++)
			{
				ShopItemOption item = ZALLALOR_ResourcesController.Create<ShopItemOption>(PrefabID.ShopItemOption);
				item.Setup(dataList[i]);
				shopItemList.Add(item);
			}
		}

		shop_scrollView.SetupAutoArrangeContainer(shopItemList);
	}


	void SetupGachaScrollView(int sortId)
	{
		gacha_scrollView.Clear();
		gachaItemList.Clear();

		List<GachaData> dataList = null;

		// The mapping depends on whether an event tab exists. With events, sortId 0 is events and
		// horse cards are 1; without, horse cards are 0. For example, sortId 2 shows gear when
		// there are events but accessories when there are none.
		if(gachaDataList_Event.Count > 0)
		{
			switch(sortId)
			{
				case 0:
					dataList = gachaDataList_Event;
					break;

				case 1:
					dataList = gachaDataList_HorseCard;
					break;

				case 2:
					dataList = gachaDataList_Gear;
					break;

				case 3:
					dataList = gachaDataList_Accessory;
					break;

				case 4:
					dataList = gachaDataList_Food;
					break;

				case 5:
					dataList = gachaDataList_Inherit;
					break;

				case 6:
					dataList = gachaDataList_Train;
					break;

				case 7:
					dataList = gachaDataList_Fur;
					break;

				case 8:
					dataList = gachaDataList_Sp;
					break;
			}
		}
		else
		{
			switch(sortId)
			{
				case 0:
					dataList = gachaDataList_HorseCard;
					break;

				case 1:
					dataList = gachaDataList_Gear;
					break;

				case 2:
					dataList = gachaDataList_Accessory;
					break;

				case 3:
					dataList = gachaDataList_Food;
					break;

				case 4:
					dataList = gachaDataList_Inherit;
					break;

				case 5:
					dataList = gachaDataList_Train;
					break;

				case 6:
					dataList = gachaDataList_Fur;
					break;

				case 7:
					dataList = gachaDataList_Sp;
					break;
			}
		}
		

		for(int i = 0; i < dataList.Count; i++)
		{
			GachaShopOption item = ZALLALOR_ResourcesController.Create<GachaShopOption>(PrefabID.GachaShopOption);
			item.Setup(dataList[i]);
			gachaItemList.Add(item);
		}

		// The rebuilt options are handed to the scroll view for arranging, as in
		// SetupShopScrollView.
		gacha_scrollView.SetupAutoArrangeContainer(gachaItemList);
	}


	public void SwitchShop_Gacha(int tabID)
	{
		// Rebuilds the chosen side with that side's remembered sort index, so returning to the
		// shop after picking Food shows Food again.
		if(tabID == 0)
			SetupShopScrollView(shop_currentSortingId);
		else
			SetupGachaScrollView(gacha_currentSortingId);
	}

	public void ChangeShopSorting(int sortId)
	{
		// Only rebuilds on a real change. Since the list starts on index 0, tapping the first tab
		// again does nothing.
		if(shop_currentSortingId != sortId)
		{
			shop_currentSortingId = sortId;
			SetupShopScrollView(sortId);
		}
	}

	public void ChangeGachaSorting(int sortId)
	{
		// Same rule as ChangeShopSorting, for the gacha side.
		if(gacha_currentSortingId != sortId)
		{
			gacha_currentSortingId = sortId;
			SetupGachaScrollView(sortId);
		}
	}

	public override void Show(Action onComplete = null)
	{
		// Hides every static view except the user info and header button views and sets the header
		// icon to x; Dismiss reverses both and restores the gear icon.
		ViewController.WalkOutAllStaticView_Exclude(ViewIdentifier.MainMenu_UserInfo_View, ViewIdentifier.MainMenu_HeaderButton_View);
		ViewController.GetStaticView<MainMenu_HeaderButton_View>(ViewIdentifier.MainMenu_HeaderButton_View).Change(MainMenu_HeaderButton_View.IconType.x);

		WalkInFromBottom(onComplete);
	}

	public override void AfterShow()
	{
		ShowTutorial();
	}

	public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
	{
		ViewController.WalkInAllStaticView_Exclude(ViewIdentifier.MainMenu_UserInfo_View, ViewIdentifier.MainMenu_HeaderButton_View);
		ViewController.GetStaticView<MainMenu_HeaderButton_View>(ViewIdentifier.MainMenu_HeaderButton_View).Change(MainMenu_HeaderButton_View.IconType.gear);

		WalkOut(onComplete);
	}

	public void ShowTutorial()
	{
		// The flag is cleared before the talk is shown, so this tutorial line appears only on the
		// first visit to the shop.
		if(PlayerPrefController.firstInShop)
		{
			PlayerPrefController.firstInShop = false;
			DialogController.ShowTalk(0, new List<string> { Translate.T("secretary.tutorial.039") });
		}
	}
}
