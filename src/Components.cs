/*
 * Unity UI components for a game's shop, team-event tables, race titles, trophies, remote images,
 * user icons, a web-view popup and a plain label. Each component is driven by one or more Setup
 * methods that fill its serialized sprite and text references, translating strings through
 * Translate and writing them through TextControl. Buttons are wired to callbacks that play sounds
 * and open dialogs through DialogController. Buying runs from a buy button to a confirmation
 * dialog, then to an API request or to IAPController, whose success callback shows the result.
 * ShopItemOption keeps a per-second timer with InvokeRepeating and stops it through CancelInvoke
 * once its end time passes.
 */
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;


//✎✎✎ Script/Component/UI/ShopItemOption.cs


public class ShopItemOption : UIComponent 
{
    /// <summary>
    /// Shop list entry showing either a real-money product (first Setup) or an in-game item or
    /// package (second Setup); whichever Setup ran last decides which roots, labels and buttons are
    /// visible.
    /// </summary>
    public TextMesh titleLabel;
    public tk2dSprite icon;
    /// <summary>
    /// Sprite names looked up in iconCollection for fixed item kinds and the two newbie package
    /// icons.
    /// </summary>
    const string AP_name = "Icon_Consumables_AP";
    const string HouseExtend_name = "Icon_StableExpand";
    const string FarmExtend_name = "Icon_FarmExpand";
    const string JockeyExtend_name = "Icon_JockeyExpand";
    const string Newbie1_name = "Icon_consumables_NewbiePackage";
    const string Newbie2_name = "Icon_consumables_NewbiePackage01";

    /// <summary>
    /// Tier sprite names that belong to iapCollection rather than iconCollection.
    /// </summary>
    const string Gold001_name = "IAP_Gold_Tier1";
    const string Gold002_name = "IAP_Gold_Tier2";
    const string Gold003_name = "IAP_Gold_Tier3";
    const string Gold004_name = "IAP_Gold_Tier4";
    const string Gold005_name = "IAP_Gold_Tier5";
    const string Gold006_name = "IAP_Gold_Tier6";
    const string Token001_name = "IAP_Token_Tier1";
    const string Token002_name = "IAP_Token_Tier2";
    const string Token003_name = "IAP_Token_Tier3";
    const string Token004_name = "IAP_Token_Tier4";
    const string Token005_name = "IAP_Token_Tier5";
    const string Token006_name = "IAP_Token_Tier6";
    public TextMesh numberLabel;

    public Transform hkdRoot;
    public TextMesh hkdLabel;

    public Transform costRoot;
    public TextMesh costLabel;
    public CurrencyIcon costIcon;
    public RankIcon rankIcon;


    public Transform limitRoot;
    public TextMesh limitLabel;

    public UIButton detailButton;
    public UIButton buyButton;
    public Button selfButton;

    public tk2dSpriteCollectionData iapCollection;
    public tk2dSpriteCollectionData iconCollection;
    bool isIAP = false;
    bool isPackage = false;
    /// <summary>
    /// Seconds left until baseData.endTime, refreshed once per second by UpdateTime.
    /// </summary>
    int remainTimeS = 0;
    ShopBaseItemData baseData;
    /// <summary>
    /// Both properties are plain casts of baseData, so each throws InvalidCastException for the
    /// other type; read itemData only when isPackage is false and itemPackageData only when it is
    /// true.
    /// </summary>
    public ShopItemData itemData
    {
        get { return (ShopItemData)baseData; }
    }
    public ShopPackageData itemPackageData
    {
        get { return (ShopPackageData)baseData; }
    }
    public void Setup(Data.IAPData iapData)
    {
        isIAP = true;
        // Real-money products use the same smaller 0.45 scale as token items.
        icon.scale = new Vector3(0.45f, 0.45f, 0.45f);
        icon.SetSprite(iapCollection, iapData.spriteName);
        TextControl.SetText(titleLabel, iapData.productName);
        hkdRoot.gameObject.SetActive(true);
        // The price row reads the translated currency keyword, a space, then the product price;
        // the in-game cost row is hidden instead.
        TextControl.SetText(hkdLabel, Translate.T("keyword.HKD") + " " + iapData.price);
        costRoot.gameObject.SetActive(false);
        TextControl.SetText(numberLabel, "x" + iapData.quantity);
        // Tapping buy opens a confirmation dialog; nothing is bought until it is accepted.
        buyButton.Setup(() =>
            {
                Purchase(iapData);
            }, Translate.T("keyword.buy"));
        limitRoot.gameObject.SetActive(false);
        detailButton.gameObject.SetActive(false);
        rankIcon.gameObject.SetActive(false);
    }

    public void Setup(ShopBaseItemData in_itemData)
    {
        isIAP = false;
        baseData = in_itemData;
        // Exact type comparison: only an object whose runtime type is ShopPackageData counts as a
        // package, not a subclass of it.
        if (baseData.GetType() == typeof(ShopPackageData))
        {
            isPackage = true;
        }
        else
        {
            isPackage = false;
        }
        // Short-circuit keeps the itemData cast from running on packages; packages and non-token
        // items use scale 0.7, token items 0.45.
        if (isPackage || itemData.itemType != ItemType.token)
        {
            icon.scale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        else
        {
            icon.scale = new Vector3(0.45f, 0.45f, 0.45f);
        }
        // Hidden first so that only the consumable and food branches, through SetupRankIcon, show
        // a rank.
        rankIcon.gameObject.SetActive(false);
        if (!isPackage)
        {
            switch (itemData.itemType)
            {
                case ItemType.AP:
                    icon.SetSprite(iconCollection, AP_name);
                    break;
                case ItemType.token:
                    // Every token item shows the first token tier sprite from iapCollection,
                    // whatever its quantity.
                    icon.SetSprite(iapCollection, Token001_name);
                    break;
                case ItemType.House_Capacity:
                    icon.SetSprite(iconCollection, HouseExtend_name);
                    break;
                case ItemType.Child_Capacity:
                case ItemType.Breed_Capacity:
                    icon.SetSprite(iconCollection, FarmExtend_name);
                    break;
                case ItemType.Jockey_Capacity:
                    icon.SetSprite(iconCollection, JockeyExtend_name);
                    break;
                case ItemType.consumable:
                    // Dictionary indexer throws KeyNotFoundException if itemTypeID has no entry;
                    // the same holds for foodDict below.
                    icon.SetSprite(iconCollection, Game.Database.consumableItemDict[itemData.itemTypeID].spriteName);
                    SetupRankIcon((Rank)Game.Database.consumableItemDict[itemData.itemTypeID].rank);
                    SetupOnHoldDetail();
                    break;
                case ItemType.food:
                    icon.SetSprite(iconCollection, Game.Database.foodDict[itemData.itemTypeID].spriteName);
                    SetupRankIcon((Rank)Game.Database.foodDict[itemData.itemTypeID].rank);
                    SetupOnHoldDetail();
                    break;
            }
        }
        else
        {
            // iconID 1 picks the first newbie sprite; any other value picks the second.
            icon.SetSprite(iconCollection, itemPackageData.iconID == 1 ? Newbie1_name : Newbie2_name);
        }
        TextControl.SetText(titleLabel, baseData.name);
        hkdRoot.gameObject.SetActive(false);
        costRoot.gameObject.SetActive(true);
        // Example: cost 30 in cash gives "30" followed by the translated ten-thousand keyword;
        // other currencies show the bare number.
        string costPrefix = string.Empty + baseData.cost;
        if (baseData.currencyType == CurrencyType.cash)
        {
            costPrefix += Translate.T("keyword.tenThousand");
        }
        TextControl.SetText(costLabel, costPrefix);
        costIcon.Setup(baseData.currencyType);
        numberLabel.gameObject.SetActive(!isPackage);
        // AP and capacity items read as an increase, e.g. qty 5 gives "+5"; other items read as a
        // count, "x5".
        if (!isPackage)
        {
            if (itemData.itemType == ItemType.AP || itemData.itemType == ItemType.House_Capacity || itemData.itemType == ItemType.Breed_Capacity
                || itemData.itemType == ItemType.Child_Capacity || itemData.itemType == ItemType.Jockey_Capacity)
            {
                TextControl.SetText(numberLabel, "+" + itemData.qty);
            }
            else
            {
                TextControl.SetText(numberLabel, "x" + itemData.qty);
            }
        }
        buyButton.Setup(() =>
            {
                Purchase(baseData);
            }, Translate.T("keyword.buy"));
        // The row is visible when a purchase limit or a start time is set; if both are set, the
        // countdown from UpdateTime overwrites the buy-limit text.
        limitRoot.gameObject.SetActive(baseData.limitSell > 0 || baseData.startTime > 0);
        if (baseData.limitSell > 0)
        {
            TextControl.SetText(limitLabel, Translate.T("keyword.buyLimit", "@num", baseData.limitSell));
        }
        if (baseData.startTime > 0)
        {
            // Started when startTime is positive, but the countdown itself is measured to endTime;
            // the first call comes at once and later ones every second.
            InvokeRepeating("UpdateTime", 0f, 1f);
        }
        if (isPackage)
        {
            detailButton.gameObject.SetActive(true);
            detailButton.Setup(() =>
                {
                    ShowDetail(itemPackageData.itemList);
                }, Translate.T("keyword.detail"));
        }
        else
        {
            detailButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Example: endTime 1000 and a timestamp of 940 give 60 seconds left, shown as translated time
    /// text; at 0 or below the label shows the timeout text.
    /// </summary>
    public void UpdateTime()
    {
        remainTimeS = baseData.endTime - (int)Common.timestamp;

        if (remainTimeS <= 0)
        {
            TextControl.SetText(limitLabel, Translate.T("keyword.timeout"));
            // CancelInvoke with no arguments stops every Invoke scheduled on this component, not
            // only UpdateTime.
            CancelInvoke();
        }
        else
        {
            TextControl.SetText(limitLabel, Translate.T("ui.remainTime", "@time", Common.TimeText_Translated(remainTimeS, false)));
        }
    }

    /// <summary>
    /// Builds one card per package entry, scaled to 0.7, and shows them in a vertical scroll area
    /// with 20 units of spacing inside an OK-only dialog.
    /// </summary>
    public void ShowDetail(List<ShopPackageItemData> itemList)
    {
        List<UIComponent> items = new List<UIComponent>();
        foreach (var item in itemList)
        {
            ItemBaseData data = item.GetData();
            if (item.itemType == ItemType.horseCard)
            {
                HorseInfoCard card = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard, null);
                card.ScaleTransformTo(new Vector2(0.7f, 0.7f));
                Data.HorseCardData horseCard = null;
                // A horse card whose ID is missing from horseCardDict is created but not added to
                // the list, so it does not appear in the dialog.
                if (Game.Database.horseCardDict.ContainsKey(item.ID))
                {
                    horseCard = Game.Database.horseCardDict[item.ID];
                    card.Setup_Card(horseCard);
                    card.ScaleTransformTo(0.7f);
                    items.Add(card);
                }
            }
            else if (item.itemType == ItemType.food)
            {
                Data.FoodData foodData = (Data.FoodData)data;
                ItemCard card = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, null);
                card.Setup(foodData);
                card.Setup_ItemCount(item.quantity);
                card.SetupOnHoldDetail(Direction.Right);
                card.ScaleTransformTo(0.7f);
                items.Add(card);
            }
            else
            {
                // Every entry that is not a horse card or food is treated as a consumable; the
                // cast throws if GetData returned some other type.
                Data.ConsumableItemData consumableData = (Data.ConsumableItemData)data;
                ItemCard card = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, null);
                card.Setup(consumableData);
                card.Setup_ItemCount(item.quantity);
                // Accessories and ID 0 get no hold-to-show detail popup.
                if (consumableData.consumableType != ConsumableType.accessory && consumableData.ID != 0)
                {
                    card.SetupOnHoldDetail(Direction.Right);
                }
                card.ScaleTransformTo(0.7f);
                items.Add(card);
            }
        }
        ScrollView.Setting setting = new ScrollView.Setting();
        setting.space = 20;
        setting.itemList = items;
        UIScrollArea scroll = ZALLALOR_ResourcesController.Create<UIScrollArea>(PrefabID.UIScrollArea, null);
        scroll.Setup(setting, DirectionAxis.Vertical);

        DialogSetting dSetting = new DialogSetting();
        dSetting.title = Translate.T("keyword.detail");
        dSetting.displayObjList.Add(scroll);
        dSetting.AddButton(Translate.T("keyword.ok"), null);
        DialogController.Show(dSetting);
    }

    /// <summary>
    /// Asks for confirmation with the product quantity in the message; OK hands the product to
    /// IAPController.Purchase, back does nothing.
    /// </summary>
    public void Purchase(Data.IAPData data)
    {
        DialogController.Show(new DialogSetting(Translate.T("dialog.purchaseIAP.confirm", "@num", data.quantity),
            Translate.T("keyword.ok"), () =>
            {
                IAPController.Purchase(data);
            }, Translate.T("keyword.back"), null));
    }
    public void Purchase(ShopBaseItemData data)
    {
        // Uses the shared spend-confirmation dialog with the item's currency and cost; confirming
        // sends the buy request for data.ID.
        DialogController.Show(DialogTemplete.GetAskSpendDialogSetting(
            data.currencyType,
            Translate.T("dialog.purchase.confirm", "@name", data.name),
            data.cost,
            () =>
            {
                BuyItem(data.ID);
            }));
    }
    public void BuyItem(int itemID)
    {
        // BuySuccess runs only when the request succeeds; the waiting dialog and error dialogs are
        // left to the request itself.
        API.Shop.Buy request = new API.Shop.Buy(itemID, BuySuccess);
        request.Request(haveWaitingDialog: true, autoHandleError: true);
    }

    public void BuySuccess()
    {
        DialogController.Show(Translate.T("dialog.shop.buySuccess"));
    }

    /// <summary>
    /// Holding the entry shows a detail popup to its right and lifting the finger dismisses it;
    /// handlers are added with +=, so each call adds another pair.
    /// </summary>
    public void SetupOnHoldDetail()
    {
        selfButton.OnHold += () =>
        {
            // The item data is looked up fresh on every hold from the current itemData type and
            // ID, with -1 passed as the third argument.
            ItemBaseData itemData_base = ZALLALOR_Common.GetItemData(itemData.itemType, itemData.itemTypeID, -1);
            ItemPopup popup = ZALLALOR_ResourcesController.Create<ItemPopup>(PrefabID.ItemPopup, null);
            // Only food and gear, accessory or consumable types fill the popup; other types show
            // it without content.
            if (itemData.itemType == ItemType.food)
            {
                popup.Setup(((Data.FoodData)itemData_base).effectDict);
            }
            else if (itemData.itemType == ItemType.gear || itemData.itemType == ItemType.accessory || itemData.itemType == ItemType.consumable)
            {
                popup.Setup(((Data.ConsumableItemData)itemData_base).detail);
            }
            DetailPopup.GetInstance().Setup(this.transform, Direction.Right, popup);
        };
        selfButton.OnFingerUp += (pos) =>
        {
            DetailPopup.GetInstance().Dismiss();
        };
    }

    public void SetupRankIcon(Rank rank)
    {
        // Reverses the hide done at the start of the second Setup.
        rankIcon.gameObject.SetActive(true);
        rankIcon.Setup(rank);
    }
}
//✎✎✎ Script/Component/UI/ShopItemOption_MyCard.cs
public class ShopItemOption_MyCard : UIComponent
{
    /// <summary>
    /// Shop entry for entering a prepaid card ID and password; tapping the entry or its buy button
    /// opens the input popup, and the detail button shows the exchange table.
    /// </summary>
    public TextMesh titleLabel;
    public tk2dSprite icon;

    public Button selfButton;

    public UIButton detailButton;
    public UIButton buyButton;
    public void Setup()
    {
        TextControl.SetText(titleLabel, Translate.T("ui.shop.mycard.title"));
        // Both tap handlers run, in the order they were added: the input popup opens, then the
        // click sound plays.
        selfButton.OnTap += InputMyCard;
        selfButton.OnTap += () =>
            {
                AudioController.PlaySFX(SFX_ID.UI_Click);
            };

        detailButton.Setup(PopExchangeTable, Translate.T("ui.shop.mycard.exchangeTable"));
        buyButton.Setup(InputMyCard, Translate.T("ui.shop.mycard.description"));
    }

    public void PopExchangeTable()
    {
        // One translated line per entry of Game.Config.myCardExchangeTable, filling @num1 with the
        // key and @num2 with the value.
        string content = string.Empty;
        foreach (var item in Game.Config.myCardExchangeTable)
        {
            content += Translate.T("dialog.mycard.exchangeTable.content", "@num1", item.Key, "@num2", item.Value) + "\n";
        }
        if (content.Length > 0)
        {
            // Drops the trailing newline left by the last line; an empty table leaves content
            // empty and skips this step.
            content = content.Remove(content.Length - 1);
        }
        UIScrollText scrollText = ZALLALOR_ResourcesController.Create<UIScrollText>(PrefabID.UIScrollText, null);
        scrollText.Setup(content);
        DialogSetting dSetting = new DialogSetting();
        dSetting.title = Translate.T("dialog.mycard.exchangeTable.title");
        dSetting.displayObjList = new List<UIComponent> { scrollText };
        dSetting.AddButton(Translate.T("keyword.ok"), null);
        DialogController.Show(dSetting);
    }

    public void InputMyCard()
    {
        InputPopupMulti_View.Parameter para = new InputPopupMulti_View.Parameter();
        para.title = Translate.T("dialog.mycard.title");
        para.onOK = OnConfirm;
        // Each of the two fields accepts at most 20 characters.
        para.maxLength = 20;
        para.inputTitleList = new List<string> { Translate.T("keyword.mycard.id"), Translate.T("keyword.mycard.pwd") };
        ViewController.ShowPopupView(ViewIdentifier.InputPopupMulti_View, para);
    }

    public void OnConfirm(List<string> inputList)
    {
        bool lengthTooShort = false;
        // Any entry of 14 characters or fewer fails, so with the 20-character limit each value
        // must be 15 to 20 characters long.
        foreach (var item in inputList)
        {
            if (item.Length <= 14)
            {
                lengthTooShort = true;
                break;
            }
        }
        // Exactly two values are required, card ID first and password second; otherwise a warning
        // is shown and no request is sent.
        if (inputList.Count != 2 || lengthTooShort)
        {
            DialogController.Show(Translate.T("dialog.mycard.InputWarning"));
            return;
        }
        string cardID = inputList[0];
        string password = inputList[1];
        API.IAP.MyCard request = new API.IAP.MyCard(cardID, password, IAPController.PurchaseSuccess, OnException);
        // Automatic error handling is off, so failures reach OnException and success goes straight
        // to IAPController.PurchaseSuccess.
        request.Request(haveWaitingDialog: true, autoHandleError: false);
    }

    public void OnException(int errorCode, string errorMessage)
    {
        // Codes 61 and 63 show the server's message as given; 62 and 64 show the translation under
        // "error." plus the code; any other code shows nothing.
        if (errorCode == 61 || errorCode == 63)
        {
            DialogController.Show(errorMessage);
        }
        else if (errorCode == 62 || errorCode == 64)
        {
            DialogController.Show(Translate.T("error." + errorCode));
        }
    }
}
//✎✎✎ Script/Component/UI/TeamEventGroup.cs
public class TeamEventGroup : UIComponent
{
    /// <summary>
    /// Team badge whose sprite colour is chosen by group number.
    /// </summary>
    public tk2dSprite sprite;
    public TextMesh label;
    public const string blueSprite = "Icon_BattleEvent_03";
    public const string redSprite = "Icon_BattleEvent_04";
    public const string yellowSprite = "Icon_BattleEvent_05";
    public const string greenSprite = "Icon_BattleEvent_06";
    /// <summary>
    /// Groups 1 to 4 each pick a fixed sprite at full opacity; any other ID makes the sprite fully
    /// transparent, leaving only the name label visible.
    /// </summary>
    public void Setup(int groupID, string name)
    {
        switch (groupID)
        {
            case 1:
                sprite.SetSprite(blueSprite);
                sprite.color = new Color(1, 1, 1, 1);
                break;
            case 2:
                sprite.SetSprite(redSprite);
                sprite.color = new Color(1, 1, 1, 1);
                break;
            case 3:
                sprite.SetSprite(yellowSprite);
                sprite.color = new Color(1, 1, 1, 1);
                break;
            case 4:
                sprite.SetSprite(greenSprite);
                sprite.color = new Color(1, 1, 1, 1);
                break;
            default:
                sprite.color = new Color(1, 1, 1, 0);
                break;

        }
        TextControl.SetText(label, name);
    }

    /// <summary>
    /// Fills unassigned references from this object or its children when Unity resets the
    /// component; assigned references are kept.
    /// </summary>
    public void Reset()
    {
        if (sprite == null)
        {
            sprite = GetComponent<tk2dSprite>();
        }
        if (label == null)
        {
            label = GetComponentInChildren<TextMesh>();
        }
    }
}
//✎✎✎ Script/Component/UI/TeamEventHeader.cs
public class TeamEventHeader : UIComponent
{
    public Transform vs2Root;
    public Transform vs4Root;
    public TeamEventGroup vs2_1_Group;
    public TeamEventGroup vs2_2_Group;
    public TeamEventGroup vs4_1_Group;
    public TeamEventGroup vs4_2_Group;
    public TeamEventGroup vs4_3_Group;
    public TeamEventGroup vs4_4_Group; 
    /// <summary>
    /// Exactly two names use the two-group layout; any other count uses the four-group layout and
    /// reads indexes 0 to 3, so it needs at least four names.
    /// </summary>
    public void Setup(string[] groupNames)
    {
        vs2Root.gameObject.SetActive(groupNames.Length == 2);
        vs4Root.gameObject.SetActive(groupNames.Length != 2);
        if (groupNames.Length == 2)
        {
            // Groups are numbered from 1 in array order, which also fixes each badge's sprite.
            vs2_1_Group.Setup(1, groupNames[0]);
            vs2_2_Group.Setup(2, groupNames[1]);
        }
        else
        {
            vs4_1_Group.Setup(1, groupNames[0]);
            vs4_2_Group.Setup(2, groupNames[1]);
            vs4_3_Group.Setup(3, groupNames[2]);
            vs4_4_Group.Setup(4, groupNames[3]);
        }
    }
}
//✎✎✎ Script/Component/UI/TeamEventRow.cs
public class TeamEventRow : UIComponent
{
    /// <summary>
    /// One table row with a name and up to four per-group values, a highlight on the viewer's group
    /// and a movable winner marker.
    /// </summary>
    public TextMesh nameLabel;
    public TextMesh g1Label;
    public TextMesh g2Label;
    public TextMesh g3Label;
    public TextMesh g4Label;
    public tk2dSlicedSprite[] groupSprites;
    const string offSprite = "Frame_BattleEvent_02";
    const string onSprite = "Frame_BattleEvent_03";
    public UIComponent winSprite;
    /// <summary>
    /// Numeric values have unit appended, e.g. 120 with unit "m" becomes "120m"; both four-column
    /// overloads hide the winner marker.
    /// </summary>
    public void Setup(int myGroupID, string name, int g1, int g2, int g3, int g4, string unit)
    {
        TextControl.SetText(nameLabel, name);
        for (int i = 0; i < groupSprites.Length; i++)
        {
            // Group IDs start at 1 while the array starts at 0, so myGroupID 3 highlights
            // groupSprites[2]; an ID outside the array leaves every frame unhighlighted.
            if (i + 1 == myGroupID)
            {
                groupSprites[i].SetSprite(onSprite);
            }
            else
            {
                groupSprites[i].SetSprite(offSprite);
            }
        }
        TextControl.SetText(g1Label, g1 + unit);
        TextControl.SetText(g2Label, g2 + unit);
        TextControl.SetText(g3Label, g3 + unit);
        TextControl.SetText(g4Label, g4 + unit);
        winSprite.gameObject.SetActive(false);
    }

    public void Setup(int myGroupID, string name, string g1Content, string g2Content, string g3Content, string g4Content)
    {
        TextControl.SetText(nameLabel, name);
        for (int i = 0; i < groupSprites.Length; i++)
        {
            if (i + 1 == myGroupID)
            {
                groupSprites[i].SetSprite(onSprite);
            }
            else
            {
                groupSprites[i].SetSprite(offSprite);
            }
        }
        TextControl.SetText(g1Label, g1Content);
        TextControl.SetText(g2Label, g2Content);
        TextControl.SetText(g3Label, g3Content);
        TextControl.SetText(g4Label, g4Content);
        winSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Team IDs outside 1 to 4 are ignored; otherwise the marker is moved under that group's frame,
    /// so groupSprites needs at least teamID entries.
    /// </summary>
    public void SetWin(int teamID)
    {
        if (teamID <= 0 || teamID > 4)
        {
            return;
        }
        winSprite.gameObject.SetActive(true);
        switch (teamID)
        {
            case 1:
                winSprite.transform.SetParent(groupSprites[0].transform);
                break;
            case 2:
                winSprite.transform.SetParent(groupSprites[1].transform);
                break;
            case 3:
                winSprite.transform.SetParent(groupSprites[2].transform);
                break;
            case 4:
                winSprite.transform.SetParent(groupSprites[3].transform);
                break;
        }
        // Position is reset after reparenting so the marker sits centred on the new frame, 70
        // units along negative z.
        winSprite.transform.localPosition = new Vector3(0, 0, -70);
        // Plays a scale animation from 3 down to 1 each time a winner is set.
        winSprite.ScaleFromTo(3, 1);
    }

    /// <summary>
    /// Two-column form: fills only the first two values and leaves the third, fourth and winner
    /// marker as they were.
    /// </summary>
    public void Setup(int myGroupID, string name, string g1Content, string g2Content)
    {

        TextControl.SetText(nameLabel, name);
        for (int i = 0; i < groupSprites.Length; i++)
        {
            if (i + 1 == myGroupID)
            {
                groupSprites[i].SetSprite(onSprite);
            }
            else
            {
                groupSprites[i].SetSprite(offSprite);
            }
        }
        TextControl.SetText(g1Label, g1Content);
        TextControl.SetText(g2Label, g2Content);
    }
}
//✎✎✎ Script/Component/UI/TitleIcon.cs
public class TitleIcon : UIComponent
{
    /// <summary>
    /// Small race-grade or title badge.
    /// </summary>
    public tk2dSprite sprite;
    public const string G1 = "Icon_RaceRankSmall_G1";
    public const string G2 = "Icon_RaceRankSmall_G2";
    public const string G3 = "Icon_RaceRankSmall_G3";
    public const string New = "Icon_RaceRankSmall_New";
    public const string Open = "Icon_RaceRankSmall_OP";
    public const string Champion3 = "Icon_RaceRankTitle_3Champ";
    /// <summary>
    /// Maps each race grade to the matching title; race types not listed leave the current sprite
    /// unchanged.
    /// </summary>
    public void Setup(RaceType type)
    {
        switch (type)
        {
            case RaceType.G1:
                Setup(TitleType.G1);
                break;
            case RaceType.G2:
                Setup(TitleType.G2);
                break;
            case RaceType.G3:
                Setup(TitleType.G3);
                break;
            case RaceType.New:
                Setup(TitleType.New);
                break;
            case RaceType.Open:
                Setup(TitleType.Open);
                break;
        }

    }
    /// <summary>
    /// Champion3 is reachable only through this overload, not from a race type.
    /// </summary>
    public void Setup(TitleType type)
    {
        switch (type)
        {
            case TitleType.G1:
                sprite.SetSprite(G1);
                break;
            case TitleType.G2:
                sprite.SetSprite(G2);
                break;
            case TitleType.G3:
                sprite.SetSprite(G3);
                break;
            case TitleType.New:
                sprite.SetSprite(New);
                break;
            case TitleType.Open:
                sprite.SetSprite(Open);
                break;
            case TitleType.Champion3:
                sprite.SetSprite(Champion3);
                break;
        }
    }

    public void Reset()
    {
        if (sprite == null)
        {
            sprite = GetComponent<tk2dSprite>();
        }
    }
}
//✎✎✎ Script/Component/UI/TrophyOption.cs
public class TrophyOption : UIComponent
{
    /// <summary>
    /// Gallery entry for one race: name, course, track, distance, and a dark cover when the race is
    /// not owned.
    /// </summary>
    public Data.RaceGalaryData data;
    public tk2dSprite icon;
    public TextMesh titleLabel;
    public TextMesh contentLabel;
    public RacePlace place;
    public RaceTrackObject track;
    public TextMesh distance;
    public tk2dSlicedSprite cover;
    bool isBlack = false;
    public void Setup(Data.RaceGalaryData rData)
    {
        data = rData;
        TextControl.SetText(titleLabel, data.raceName);
        place.Setup((RaceCourse)data.raceCourse);
        track.Setup((RaceTrack)data.raceTrack);
        // Example: distance 1600 shows "1600" followed by the translated meter keyword.
        TextControl.SetText(distance, data.raceDistance + Translate.T("keyword.meter"));
        if (!data.isOwned)
        {
            Blacken(true);
        }
        else
        {
            Blacken(false);
        }
    }

    public void Blacken(bool activate)
    {
        // The cover's tint is set to 150 of 255 opacity on every call, whether it ends up shown or
        // hidden.
        cover.color = new Color32(255, 255, 255, 150);
        isBlack = activate;
        if (activate)
        {
            cover.gameObject.SetActive(true);
        }
        else
        {
            cover.gameObject.SetActive(false);
        }
    }
}
//✎✎✎ Script/Component/UI/URLImage.cs
public class URLImage : UIComponent
{
    /// <summary>
    /// Image loaded from url, showing a loading image until the texture arrives.
    /// </summary>
    public string url;
    public string redirectUrl;
    public Renderer texRenderer;

    public GameObject loadingImage;

    public Button selfButton;

    public void Setup(string in_url, System.Action onClick = null)
    {
        url = in_url;

        loadingImage.gameObject.SetActive(true);

        // The loading image stays visible until SetTexture is called back by the loader.
        URLTextureLoader.LoadTexture(url, SetTexture);
        if(onClick != null)
        {
            // Handlers are added with +=, so the click sound plays before onClick; without
            // onClick, tapping does nothing new.
            selfButton.OnTap += () =>
            {
                AudioController.PlaySFX(SFX_ID.UI_Click);
            };
            selfButton.OnTap += onClick;
        }
    }

    /// <summary>
    /// Ad entry: loads the ad image and, when a redirect target exists, opens it on tap with suffix
    /// appended.
    /// </summary>
    public void Setup(Data.AdHocData adhocData, string suffix = "")
    {
        url = adhocData.adhocUrl;
        redirectUrl = adhocData.adhocTarget;
        if(!string.IsNullOrEmpty(suffix))
        {
            redirectUrl += suffix;
        }
        loadingImage.gameObject.SetActive(true);
        URLTextureLoader.LoadTexture(url, SetTexture);
        if (!string.IsNullOrEmpty(redirectUrl))
        {
            // Plain assignment replaces every earlier tap handler before the sound and URL
            // handlers are added; with an empty redirect the existing handlers are left as they
            // were.
            selfButton.OnTap = () =>
            {
                AudioController.PlaySFX(SFX_ID.UI_Click);
            };
            selfButton.OnTap += () =>
            {
                GameBase.OpenURL(redirectUrl);
            };
        }
    }

    /// <summary>
    /// Hides the loading image and puts the texture on the renderer's material instance.
    /// </summary>
    public void SetTexture(Texture2D tex)
    {
        loadingImage.gameObject.SetActive(false);
        texRenderer.material.mainTexture = tex;
    }
}
//✎✎✎ Script/Component/UI/UserIcon.cs
public class UserIcon : UIComponent
{
    public Renderer icon_Renderer;
    public Transform lvRoot;
    public TextMesh lvLabel;

    public Button button;

    /// <summary>
    /// Icon only, with the level badge hidden.
    /// </summary>
    public void Setup(int iconID)
    {
        lvRoot.gameObject.SetActive(false);
        icon_Renderer.material.mainTexture = GetIcon(iconID);
    }

    public void Setup(Data.BaseUser user, bool showLv = true)
    {
        lvRoot.gameObject.SetActive(showLv);
        // Unity object truth test: the level text is filled whenever lvRoot exists, even when
        // showLv has hidden it.
        if (lvRoot)
        {
            float percentage = 0;
            // Level comes from the user's experience; the progress fraction is computed but not
            // shown here.
            int ownerLV = GameLogic.GetOwnerLV(user.exp, out percentage);
            TextControl.SetText(lvLabel, "Lv" + ownerLV);
        }
        icon_Renderer.material.mainTexture = GetIcon(user.iconID);
    }

    /// <summary>
    /// IDs are padded to three digits, so 7 gives "UserIcon_007" while 1234 stays "UserIcon_1234".
    /// </summary>
    public string GetIconName(int id)
    {
        return "UserIcon_" + string.Format("{0:000}", id);
    }

    public Texture2D GetIcon(int id)
    {
        // Loads from Resources by name; a missing asset or one that is not a Texture2D yields
        // null.
        return Resources.Load(GetIconName(id)) as Texture2D;
    }
}
//✎✎✎ Script/Component/View/WebView_View.cs

public class WebView_View : View
{
    /// <summary>
    /// Argument for Setup; onClose may be null.
    /// </summary>
    public class Parameter
    {
        public System.Action onClose;
    }

    public UIComponent barRoot;

    public Button closeButton;

    /// <summary>
    /// obj must be a Parameter; a null or other object makes the cast or the field read throw.
    /// </summary>
    public override void Setup(object obj = null)
    {
        var para = (Parameter)obj;
        System.Action onClose = para.onClose;
        // On close tap: sound, then the optional onClose callback, then this popup view is closed
        // by its own identifier.
        closeButton.OnTap += () =>
        {
            AudioController.PlaySFX(SFX_ID.UI_Close);
            if (onClose != null)
            {
                onClose();
            }
            ViewController.ClosePopupView(viewIdentifier);
        };
    }

    /// <summary>
    /// Slides the bar in from the top before reporting completion.
    /// </summary>
    public override void Show(System.Action onComplete = null)
    {
        barRoot.WalkInFromTop_Half(onComplete);
    }

    public override void Dismiss(System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        // Dismiss runs no animation and reports completion at once.
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
//✎✎✎ Script/Component/UI/gap_rod.cs
public class GapRod : UIComponent
{
	/// <summary>
	/// Plain label whose text is set through TextControl.
	/// </summary>
	public TextMesh label;
	public void Setup(string str)
	{
		TextControl.SetText(label, str);
	}
}
