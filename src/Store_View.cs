/*
 * Shows the player's inventory as six tabs: sires, food, accessories, train tools, gear and other
 * tools, each with its own scroll view. Setup builds every tab once with the current sort, and
 * LateSetup names the tabs in the same index order. SetupScrollView creates cards for one tab,
 * attaches its tap, hold and drop handlers, sorts them by rank or by owned count, and lays them
 * out. Changing the sort rebuilds only the visible tab. A successful use of a train tool or sale
 * of a gear item rebuilds that one tab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Data;
using Prebattle;
using System.Linq;

public class Store_View : View
{

    public UITabPanel tabPanel;

    /// <summary>
    /// 0 sorts by rank and 1 by owned quantity, matching the order of the two sorting tab labels.
    /// </summary>
    private int currentSortingId = 0;
    public UITabPanel sortingTabPanel;
    public ScrollView sortingScrollView;
    public GameObject sortingButton_Prefab;

    public ScrollView[] itemScrollViews;

    public Button binButton;


    public override void Setup(object obj = null)
    {
        //sorting
        List<UITabButton> sortingTabList = new List<UITabButton>();
        // Two buttons from one prefab, labelled in order by the string array given to
        // sortingTabPanel.Setup.
        var _tab = ResourcesController.Create<UITabButton>(sortingButton_Prefab);
        sortingTabList.Add(_tab);
        _tab = ResourcesController.Create<UITabButton>(sortingButton_Prefab);
        sortingTabList.Add(_tab);
        sortingTabPanel.Setup(sortingTabList, ChangeSorting,
                new string[]{ Translate.T("keyword.rare"),
                              Translate.T("keyword.quantity")
                              });
        // SetupAutoArrangeContainer takes UIComponent items, so the tab buttons are cast first.
        sortingScrollView.SetupAutoArrangeContainer(sortingTabList.Cast<UIComponent>().ToList());

        //items
        for (int i = 0; i < 6; i++)
        {
            // Every tab is built up front, so itemScrollViews must hold at least six entries,
            // indexed as the tab labels in LateSetup.
            SetupScrollView(i, currentSortingId);
        }

        binButton.gameObject.SetActive(false);
        // The bin runs whatever action the dropped button hands over and does nothing when that
        // action is null.
        binButton.OnDropIn += (DraggableButton button, Action action) =>
        {
            if (action != null)
                action.Invoke();
        };

        Game.GameBase.instance.SetGAScreen(Game.GameBase.GoogleAnalyticsScreen.Store);
    }

    public override void LateSetup()
    {
        tabPanel.Setup(OnSwitchTab,
            new string[]{ Translate.T("keyword.sire"),
                          Translate.T("keyword.food"),
                          Translate.T("keyword.horseTool_s"),
                          Translate.T("keyword.trainTool"),
                          Translate.T("keyword.gear"),
                          Translate.T("keyword.other") + Translate.T("keyword.tool")
                          });
    }


    public void OnSwitchTab(int index)
    {
        // Tab 4 is Gear in the LateSetup label order, and only there is the sell bin shown.
        if (index == 4) //Gear
        {
            binButton.gameObject.SetActive(true);
        }
        else
        {
            binButton.gameObject.SetActive(false);
        }
    }

    public void SetupScrollView(int index, int sortingID)
    {
        List<UIComponent> itemCardList = new List<UIComponent>();
        // The old cards are cleared first, so a rebuild replaces the tab's content instead of
        // adding to it.
        itemScrollViews[index].Clear();

        switch (index)
        {
            case 0:
                //Sires
                List<int> addedSireIDList = new List<int>();
                foreach (HorseCardData sire in Game.RuntimeData.horseCardList)
                {
                    // horseCardList can list one sire ID more than once, and only the first is
                    // turned into a card; IDs 3, 3, 5 give two cards.
                    if (addedSireIDList.Contains(sire.ID))
                        continue;
                    var sireItemCard = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard);
                    sireItemCard.Setup_Card(sire);
                    sireItemCard.button.Setup(itemScrollViews[index]);

                    // Copied into a local so each card's tap and long-tap closures open their own
                    // sire's info popup.
                    var sireCardData = sire;
                    sireItemCard.button.OnTap += () =>
                    {
                        ViewController.ShowPopupView(ViewIdentifier.HorseCardInfo_View, sireCardData);
                    };
                    sireItemCard.button.OnLongTap += () =>
                    {
                        ViewController.ShowPopupView(ViewIdentifier.HorseCardInfo_View, sireCardData);
                    };
                    // The owned count is shown only for sires in the user's horseCardDict; other
                    // sires get no count.
                    if (Game.RuntimeData.user.horseCardDict.ContainsKey(sire.ID))
                    {
                        sireItemCard.Setup_ItemCount(Game.RuntimeData.user.horseCardDict[sire.ID]);
                    }
                    itemCardList.Add(sireItemCard);

                    addedSireIDList.Add(sire.ID);
                }

                // Sort 0 orders by rank, highest first; sort 1 orders by how many copies the user
                // owns, with unowned sires counted as 0.
                if (sortingID == 0)
                    itemCardList = itemCardList.OrderByDescending(item => (item as HorseInfoCard).cardData.rank ).ToList();
                else
                    itemCardList = itemCardList.OrderByDescending(item =>
                    {
                        int cardID = (item as HorseInfoCard).cardData.ID;
                        return Game.RuntimeData.user.horseCardDict.ContainsKey(cardID) ? Game.RuntimeData.user.horseCardDict[cardID] : 0;
                    }).ToList();
          
                break;

            case 1:
                //Food
                foreach (FoodData food in Game.RuntimeData.userfoodDict.Values)
                {
                    var itemCard = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard);
                    itemCard.Setup_Draggable(food, itemScrollViews[index]);

                    _SetupItemCard(itemCard, food);

                    FoodData tmp = food;
                    itemCard.draggableButton.OnTap += () =>
                    {
                        AudioController.PlaySFX(SFX_ID.UI_Click);

                        var detail = ZALLALOR_ResourcesController.Create<ItemPopup>(PrefabID.ItemPopup);
                        // The popup shows the food's effectDict, the same data the hold popup in
                        // _SetupItemCard uses.
                        detail.Setup(tmp.effectDict);

                        DialogSetting setting = new DialogSetting();
                        setting.title = tmp.name;
                        setting.displayObjList = new List<UIComponent> { detail };
                        setting.width = 240;

                        setting.AddButton(Translate.T("keyword.ok"),
                        () =>
                        {
                            DialogController.Close();
                        });

                        DialogController.Show(setting);
                    };
                    itemCardList.Add(itemCard);
                }
                break;

            case 2:
                //Accessory
                foreach (ConsumableItemData item in Game.RuntimeData.userAccessoryDict.Values)
                {
                    var itemCard = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard);
                    itemCard.Setup_Draggable(item, itemScrollViews[index]);

                    _SetupItemCard(itemCard, item);

                    itemCardList.Add(itemCard);
                }
                break;

            case 3:
                //Train Tool
                var trainToolList = Game.RuntimeData.userConsumableItemDict.Values.Where(i => i.type == 7).ToList();
                foreach (ConsumableItemData item in trainToolList)
                {
                    var itemCard = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard);
                    itemCard.Setup_Draggable(item, itemScrollViews[index]);

                    _SetupItemCard(itemCard, item);

                    var itemData = item;
                    itemCard.draggableButton.OnTap += () =>
                    {
                        AskUseItem(itemData);
                    };
                    itemCardList.Add(itemCard);
                }
                break;

            case 4:
                //Gear
                var gearList = Game.RuntimeData.AllGearListWithCount();
                foreach (ConsumableItemData item in gearList)
                {
                    var itemCard = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard);
                    itemCard.Setup_Draggable(item, itemScrollViews[index]);

                    _SetupItemCard(itemCard, item);

                    var itemData = item;
                    // Dropping a gear card onto a drop target asks whether to sell it; the sale
                    // happens only after the dialog is confirmed.
                    itemCard.draggableButton.OnItemDrop += () =>
                    {
                        AskSellItem(itemData);
                    };

                    itemCard.draggableButton.OnTap += () =>
                    {
                        AudioController.PlaySFX(SFX_ID.UI_Click);
                        DialogController.Show(itemData.detail);
                    };

                    itemCardList.Add(itemCard);
                }
                break;

            case 5:
                //Other tool 
                var toolList = Game.RuntimeData.userConsumableItemDict.Values.Where(i => i.type != 7).ToList();
                foreach (ConsumableItemData item in toolList)
                {
                    var itemData = item;

                    var itemCard = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard);
                    itemCard.Setup_Draggable(item, itemScrollViews[index]);

                    _SetupItemCard(itemCard, item);

                    itemCard.draggableButton.OnTap += () =>
                    {
                        AudioController.PlaySFX(SFX_ID.UI_Click);
                        DialogController.Show(itemData.detail);
                    };
                    itemCardList.Add(itemCard);
                }
                break;

        }

        // Tab 0 is already sorted in its case; the other tabs sort here, food by foodData.rank and
        // the rest by itemData.rank, or by card count when sortingID is 1. Because
        // OrderByDescending is stable, tied cards keep their build order.
        if (index != 0)
        {
            if (index == 1) //Food
            {
                if (sortingID == 0)
                    itemCardList = itemCardList.OrderByDescending(item => (item as ItemCard).foodData.rank).ToList();
                else
                    itemCardList = itemCardList.OrderByDescending(item => (item as ItemCard).count).ToList();
            }
            else
            {
                if (sortingID == 0)
                    itemCardList = itemCardList.OrderByDescending(item => (item as ItemCard).itemData.rank).ToList();
                else
                    itemCardList = itemCardList.OrderByDescending(item => (item as ItemCard).count).ToList();
            }
        }

        // Every tab uses 15 units of spacing between cards.
        ScrollView.Setting setting = new ScrollView.Setting();
        setting.space = 15;
        setting.itemList = itemCardList;
        itemScrollViews[index].Setup(setting);
    }

    private void _SetupItemCard(ItemCard itemCard, FoodData foodData)
    {
        // The shared overload adds the finger-up handler that closes the hold popup.
        _SetupItemCard(itemCard);
        itemCard.Setup_ItemCount(foodData.count);

        //hold
        itemCard.draggableButton.OnHold += () =>
        {
            var detail = ZALLALOR_ResourcesController.Create<ItemPopup>(PrefabID.ItemPopup);
            detail.Setup(foodData.effectDict);

            DetailPopup.GetInstance().Setup(itemCard.transform, Direction.Right, detail);
        };
    }
    private void _SetupItemCard(ItemCard itemCard, ConsumableItemData consumableItemData)
    {
        _SetupItemCard(itemCard);
        itemCard.Setup_ItemCount(consumableItemData.count);

        //hold
        if (consumableItemData.consumableType != ConsumableType.accessory && consumableItemData.ID != 0)
        {
            itemCard.draggableButton.OnHold += () =>
            {
                var detail = ZALLALOR_ResourcesController.Create<ItemPopup>(PrefabID.ItemPopup);
                detail.Setup(consumableItemData.detail);

                DetailPopup.GetInstance().Setup(itemCard.transform, Direction.Right, detail);
            };
        }
    }
    /// <summary>
    /// Lifting the finger always dismisses the shared DetailPopup, whichever hold popup opened it.
    /// </summary>
    private void _SetupItemCard(ItemCard itemCard)
    {
        //holdEnd
        itemCard.draggableButton.OnFingerUp += (pos) =>
        {
            DetailPopup.GetInstance().Dismiss();
        };
    }


    void AskUseItem(ConsumableItemData item)
    {
        // "@name" in the translated text is replaced by the item's name.
        var setting = new DialogSetting(Translate.T("dialog.useItem", "@name", item.name),
            Translate.T("keyword.ok"), () =>
            {
                UseItem(item);
            },
            Translate.T("keyword.back"));

        DialogController.Show(setting);
    }
    void UseItem(ConsumableItemData item)
    {
        API.User.UseItem request = new API.User.UseItem(item.ID, UseItemSuccess);
        request.Request();
    }
    void UseItemSuccess()
    {
        // The remaining time is toolEndTime minus the current timestamp, so an end of 1000 at time
        // 400 passes 600 to TimeText_Translated.
        int remainTime = Game.RuntimeData.user.toolEndTime - (int)Common.timestamp;

        DialogController.Show(new DialogSetting(Translate.T("dialog.usedTrainTool", "@time", Common.TimeText_Translated(remainTime, false)),
            Translate.T("keyword.ok")));

        GameFlow.RefreshJockeyView(false);

        // Only the train-tool tab, index 3, is rebuilt after a use.
        SetupScrollView(3, currentSortingId); //Refresh trainToolList
    }

    void AskSellItem(ConsumableItemData item)
    {
        var setting = new DialogSetting(Translate.T("dialog.AskSellItem", "@name", item.name, "@num", Game.Config.sellGearCost),
        Translate.T("keyword.ok"), () =>
        {
            SellItem(item);
        },
        Translate.T("keyword.back"));

        DialogController.Show(setting);
    }

    void SellItem(ConsumableItemData item)
    {
        // The sale request identifies the item by worldID, not by its ID.
        API.User.ItemSell request = new API.User.ItemSell(item.worldID, SellItemSuccess);
        request.Request();
    }

    void SellItemSuccess()
    {
        DialogController.Show(Translate.T("dialog.itemSellSuccess"));
        // Only the gear tab is rebuilt after a sale.
        SetupScrollView(4, currentSortingId);  //Gear Index
    }

    public override void Show(Action onComplete = null)
    {
        // Every static view except the user info and header button views walks out, and the header
        // icon changes to x; Dismiss reverses both.
        ViewController.WalkOutAllStaticView_Exclude(ViewIdentifier.MainMenu_UserInfo_View, ViewIdentifier.MainMenu_HeaderButton_View);
        ViewController.GetStaticView<MainMenu_HeaderButton_View>(ViewIdentifier.MainMenu_HeaderButton_View).Change(MainMenu_HeaderButton_View.IconType.x, false);
        WalkInFromBottom(onComplete);
    }

    public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        ViewController.WalkInAllStaticView_Exclude(ViewIdentifier.MainMenu_UserInfo_View, ViewIdentifier.MainMenu_HeaderButton_View);
        ViewController.GetStaticView<MainMenu_HeaderButton_View>(ViewIdentifier.MainMenu_HeaderButton_View).Change(MainMenu_HeaderButton_View.IconType.gear, false);
        WalkOut(onComplete);
    }

    public void ChangeSorting(int sortId)
    {
        // Picking the same sort again does nothing; a new sort rebuilds only the visible tab, and
        // the other tabs keep their earlier order until they are rebuilt.
        if (currentSortingId != sortId)
        {
            currentSortingId = sortId;
            SetupScrollView(tabPanel.currentIndex, currentSortingId);
        }
    }

}
