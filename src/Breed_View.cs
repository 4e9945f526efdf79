/*
 * Runs the breeding screen in three steps: pick a father and a mother, add consumable items, then
 * name the foal. Setup reads the player's horses, horse cards and items from Game.RuntimeData,
 * builds the drag-and-drop lists and wires every button, then opens the parent step through
 * ChangeStep. Drops set maleData and femaleData, and their setters redraw the parent panels.
 * ComfirmItem sends both parents and the IDs in usedItemList to the Breed API. On success it
 * stores the returned foal in child and runs a chain of callbacks (LightenParentCard,
 * MoveParentCardToCenter, LightenScreen) that ends in the Naming step, where ComfirmName sends the
 * Rename request for child.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Data;

public class Breed_View : View
{
    /// <summary>
    /// The stored value in currentStep decides which root sits on screen and how Dismiss leaves the
    /// view.
    /// </summary>
    public enum Step
    {
        SelectParent = 0,
        UseItem = 1,
        Naming = 2
    }

    private HorseBaseData _maleData;
    /// <summary>
    /// Assigning a value redraws the father panel. Null hides the card, the six rank icons, track
    /// and distance and shows the drop prompt instead. A value fills and shows them all.
    /// ConfirmParent's null test relies on every selection passing through this setter.
    /// </summary>
    public HorseBaseData maleData
    {
        get { return _maleData; }
        set
        {
            _maleData = value;
            if (value == null)
            {
                maleCard.gameObject.SetActive(false);
                foreach (var rank in maleRankList)
                {
                    rank.gameObject.SetActive(false);
                }
                maleTrack.gameObject.SetActive(false);
                maleDistance.gameObject.SetActive(false);
                maleDropAreaGO.SetActive(true);
            }
            else
            {
                maleCard.gameObject.SetActive(true);
                foreach (var rank in maleRankList)
                {
                    rank.gameObject.SetActive(true);
                }
                // Slot order has to match attrLabelList as labelled in Setup (speed, stamina,
                // boost, gut, turn, start), or ranks sit beside the wrong caption.
                maleRankList[0].Setup(value.GetRank(HorseStatus.speed));
                maleRankList[1].Setup(value.GetRank(HorseStatus.stamina));
                maleRankList[2].Setup(value.GetRank(HorseStatus.boost));
                maleRankList[3].Setup(value.GetRank(HorseStatus.gut));
                maleRankList[4].Setup(value.GetRank(HorseStatus.turn));
                maleRankList[5].Setup(value.GetRank(HorseStatus.start));
                
                maleTrack.gameObject.SetActive(true);
                // track and distance are stored as plain numbers, so they are cast to the enums
                // the icons expect.
                maleTrack.Setup((TrackType)value.track);
                maleDistance.gameObject.SetActive(true);
                maleDistance.Setup((DistanceType)value.distance);

                maleDropAreaGO.SetActive(false);

                // Exact runtime type comparison. Only an object whose type is exactly
                // HorseCardData takes the card branch; any other object goes through the HorseData
                // cast, which throws if the object is not a HorseData.
                if (value.GetType() == typeof(Data.HorseCardData))
                {
                    maleCard.Setup_Card((Data.HorseCardData)value);
                    // Undoes the distance icon shown just above: a card father shows track only,
                    // while a farm horse shows both track and distance.
                    maleDistance.gameObject.SetActive(false);
                }
                else
                {
                    maleCard.Setup((Data.HorseData)value);
                    maleDistance.gameObject.SetActive(true);
                }
            }
        }
    }

    private HorseBaseData _femaleData;
    /// <summary>
    /// Same redraw as maleData, applied to the mother panel's card, rank icons, track, distance and
    /// drop prompt.
    /// </summary>
    public HorseBaseData femaleData
    {
        get { return _femaleData; }
        set
        {
            _femaleData = value;
            if (value == null)
            {
                femaleCard.gameObject.SetActive(false);
                foreach (var rank in femaleRankList)
                {
                    rank.gameObject.SetActive(false);
                }
                femaleTrack.gameObject.SetActive(false);
                femaleDistance.gameObject.SetActive(false);
                femaleDropAreaGO.SetActive(true);
            }
            else
            {
                femaleCard.gameObject.SetActive(true);
                foreach (var rank in femaleRankList)
                {
                    rank.gameObject.SetActive(true);
                }
                femaleRankList[0].Setup(value.GetRank(HorseStatus.speed));
                femaleRankList[1].Setup(value.GetRank(HorseStatus.stamina));
                femaleRankList[2].Setup(value.GetRank(HorseStatus.boost));
                femaleRankList[3].Setup(value.GetRank(HorseStatus.gut));
                femaleRankList[4].Setup(value.GetRank(HorseStatus.turn));
                femaleRankList[5].Setup(value.GetRank(HorseStatus.start));

                femaleTrack.gameObject.SetActive(true);
                femaleTrack.Setup((TrackType)value.track);
                femaleDistance.gameObject.SetActive(true);
                femaleDistance.Setup((DistanceType)value.distance);

                femaleDropAreaGO.SetActive(false);

                if (value.GetType() == typeof(Data.HorseCardData))
                {
                    femaleCard.Setup_Card((Data.HorseCardData)value);
                    femaleDistance.gameObject.SetActive(false);
                }
                else
                {
                    femaleCard.Setup((Data.HorseData)value);
                    femaleDistance.gameObject.SetActive(true);
                }
            }
        }
    }

    private List<Data.ConsumableItemData> itemDataList = new List<Data.ConsumableItemData>();
    /// <summary>
    /// One draggable card for each owned breeding item. Its count badge goes down when a unit moves
    /// to the used list and back up when the unit is returned or reset.
    /// </summary>
    private List<ItemCard> itemList = new List<ItemCard>();
    /// <summary>
    /// Items chosen for this breed, each ID and each type at most once (the used-list drop handler
    /// enforces this). Its IDs go into the Breed request.
    /// </summary>
    public List<Data.ConsumableItemData> usedItemList = new List<Data.ConsumableItemData>();

    /// <summary>
    /// Sorted by rank, highest first. The same card ID may appear more than once; the father card
    /// tab shows it only once.
    /// </summary>
    private List<Data.HorseCardData> horseCardList = new List<Data.HorseCardData>();
    /// <summary>
    /// Farm horses split by sex in Setup, highest overallRank first; they feed the father and
    /// mother scroll lists.
    /// </summary>
    private List<Data.HorseData> maleDataList = new List<Data.HorseData>();
    private List<Data.HorseData> femaleDataList = new List<Data.HorseData>();
    /// <summary>
    /// Foal returned by the Breed API, and null until that call succeeds. The 3D farm scene, the
    /// naming header and the Rename request all read it.
    /// </summary>
    private Data.HorseData child;

    public TextMesh titleLabel;
    public TextMesh subtitleLabel;
    public UIButton shopButton;

    public RectTransform selectParentRoot;

    public TextMesh maleScrollLabel;
    public TextMesh femaleScrollLabel;

    public UITabPanel maleTabPanel;
    public ScrollView maleScrollView;
    public ScrollView maleScrollView2;
    public ScrollView femaleScrollView;

    public Transform maleCardRoot;
    public Transform femaleCardRoot;
    /// <summary>
    /// Created in Setup under maleCardRoot. It shows the chosen father, and the maleData setter
    /// assumes it exists.
    /// </summary>
    HorseInfoCard maleCard;
    HorseInfoCard femaleCard;
    public TextMesh[] attrLabelList;
    public RankIconSmall[] maleRankList;
    public RankIconSmall[] femaleRankList;
    public HorseTrackType maleTrack;
    public HorseDistanceType maleDistance;
    public HorseTrackType femaleTrack;
    public HorseDistanceType femaleDistance;

    public TextMesh maleDropAreaLabel;
    public TextMesh femaleDropAreaLabel;
    public GameObject maleDropAreaGO;
    public GameObject femaleDropAreaGO;
    public Button maleDropArea;
    public Button femaleDropArea;

    public UIButton suggestButton;
    public UIButton confirmParentButton;

    public RectTransform useItemRoot;

    public UIButton backButton;
    public UIButton confirmItemButton;
    public UIButton resetItemButton;

    public ScrollView itemScrollView;
    public ScrollView usedItemScrollView;

    public Transform selectedMaleCardRoot;
    public Transform selectedFemaleCardRoot;
    /// <summary>
    /// Built in Setup and filled on entering UseItem. These cards are what the breeding animation
    /// fades, flashes and walks to animCenterRoot.
    /// </summary>
    HorseInfoCard selectedMaleCard;
    HorseInfoCard selectedFemaleCard;

    /// <summary>
    /// Shared target point both selected parent cards walk to before the white flash.
    /// </summary>
    public Transform animCenterRoot;

    public RectTransform namingRoot;
    public RectTransform namingHeaderRoot;

    public UIButton randomButton;
    public TextMesh newNameLabel;
    public TextMesh nameInstructionLabel;
    public Button inputButton;
    public UIButton confirmNameButton;

    public TextMesh childFatherNameLabel;
    public TextMesh childMotherNameLabel;

    public RankIcon childRank;
    public HorseSex childSex;
    public tk2dSprite childAttr;

    private FarmScene farmScene;
    public tk2dSlicedSprite viewCover;

    /// <summary>
    /// Camera that renders the 3D farm model into the UI. It is set to full screen during the
    /// reveal, resized to viewCover for naming, and faded and deactivated in Dismiss.
    /// </summary>
    private Camera3Dto2D camera3D;
    /// <summary>
    /// Last size of viewCover, written by _Show3DCamera each time the naming step opens.
    /// </summary>
    public float coverX;
    public float coverY;

    /// <summary>
    /// Switched on when Breed succeeds and off again in the Naming step, so input is held back for
    /// the whole animation chain.
    /// </summary>
    public Button screenBlock;
    public tk2dSprite black;

    /// <summary>
    /// Dismiss reads this to choose between a direct walk-out and fading the 3D camera first.
    /// </summary>
    public Step currentStep;

    /// <summary>
    /// Kept as fields so the completion callback of the cover tween can destroy both flashes it
    /// created.
    /// </summary>
    private GameObject flashEffect1;
    private GameObject flashEffect2;

    /// <summary>
    /// Call order matters here. The parent cards must exist before their drop events are wired and
    /// before maleData and femaleData are set to null. _SetupSelectItemScrollView must run before
    /// ChangeStep, because the parent step calls _ResetItem, which clears usedItemScrollView.
    /// </summary>
    public override void Setup(object obj = null)
    {
        itemDataList = Game.RuntimeData.userConsumableItemDict.Values.ToList();

        horseCardList = Game.RuntimeData.horseCardList.OrderByDescending(data => data.rank).ToList();
        var breedHorseList = Game.RuntimeData.breedHorseDict.Values.OrderByDescending(data => data.overallRank).ToList();
        // A horse whose sex is neither Male nor Female goes into neither list, so it is not
        // offered as a parent.
        foreach (Data.HorseData data in breedHorseList)
        {
            if (data.sex == Sex.Male)
            {
                maleDataList.Add(data);
            }
            else if (data.sex == Sex.Female)
            {
                femaleDataList.Add(data);
            }
        }

        // All three roots stay active. ChangeStep switches steps by moving roots on or off screen,
        // not by toggling them.
        selectParentRoot.gameObject.SetActive(true);
        useItemRoot.gameObject.SetActive(true);
        namingRoot.gameObject.SetActive(true);
        
        screenBlock.gameObject.SetActive(false);
        // Fully transparent white. LightenParentCard raises the alpha later, so the overlay has to
        // start invisible.
        black.color = new Color(1f, 1f, 1f, 0f);
        black.gameObject.SetActive(false);

        //set text
        titleLabel.SetText(Translate.T("keyword.breed"));

        attrLabelList[0].SetText(Translate.T("keyword.status.speed"));
        attrLabelList[1].SetText(Translate.T("keyword.status.stamina"));
        attrLabelList[2].SetText(Translate.T("keyword.status.boost"));
        attrLabelList[3].SetText(Translate.T("keyword.status.gut"));
        attrLabelList[4].SetText(Translate.T("keyword.status.turn"));
        attrLabelList[5].SetText(Translate.T("keyword.status.start"));

        maleDropAreaLabel.SetText(Translate.T("keyword.father"));

        femaleDropAreaLabel.SetText(Translate.T("keyword.mother"));

        // The father panel card is slightly smaller than full size. The mother card below uses the
        // same 0.9 scale, so the two panels match.
        maleCard = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard, maleCardRoot);
        maleCard.transform.localScale = new Vector3(0.9f, 0.9f, 1f);

        femaleCard = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard, femaleCardRoot);
        femaleCard.transform.localScale = new Vector3(0.9f, 0.9f, 1f);

        _SetupSelectParentScrollView();
        _SetupSelectParentDropEvent();

        suggestButton.Setup(() =>
        {
            DialogController.ShowTalk(0, new List<string>() { "...", "....", "....." });
        }, Translate.T("keyword.secretary") + Translate.T("keyword.promote"));
        // The suggest button is wired with its talk lines but kept hidden; UseItem and Naming also
        // hide it.
        suggestButton.gameObject.SetActive(false);

        shopButton.Setup(() =>
        {
            ViewController.Show(ViewIdentifier.Shop_View);
        }, Translate.T("keyword.shop"));

        confirmParentButton.Setup(ConfirmParent, Translate.T("keyword.nextstep"));

        // Running both setters with null starts the screen with empty parent panels and both drop
        // prompts visible.
        maleData = null;
        femaleData = null;

        //selected parent
        selectedMaleCard = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard, selectedMaleCardRoot);
        selectedMaleCard.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        
        selectedFemaleCard = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard, selectedFemaleCardRoot);
        selectedFemaleCard.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);

        _SetupSelectItemScrollView();
        _SetupSelectItemDropEvent();

        backButton.Setup(() => { ChangeStep(Step.SelectParent); }, Translate.T("keyword.back"));

        resetItemButton.Setup(_ResetItem, Translate.T("keyword.reset"));

        confirmItemButton.Setup(ComfirmItem, Translate.T("keyword.nextstep"));


        randomButton.Setup(RandomName, Translate.T("keyword.random"));

        confirmNameButton.Setup(ComfirmName, Translate.T("keyword.nextstep"));

        newNameLabel.SetText(string.Empty);
        nameInstructionLabel.SetText(Translate.T("ui.inputName"));
        // Adds a handler with +=, so calling Setup a second time on the same instance would open
        // the input twice per tap.
        inputButton.OnTap += _TriggerInput;

        camera3D = Game.GameBase.instance.camera3Dto2D;

        farmScene = ModelController.Setup<FarmScene>(ModelType.Farm);

        // _ResetItem runs inside this call. usedItemList is still empty at this point, so that
        // call changes nothing.
        ChangeStep(Step.SelectParent);

        AudioController.PlayBGM(BGM_ID.BGM_Breeding);

        // google analytics screen
        Game.GameBase.instance.SetGAScreen(Game.GameBase.GoogleAnalyticsScreen.Breed);
    }

    /// <summary>
    /// Two tab titles for the father selector: farm horses first, horse cards second.
    /// </summary>
    public override void LateSetup()
    {
        maleTabPanel.Setup(new string[] { Translate.T("keyword.farm"), Translate.T("keyword.horseCard") });
    }

    private void _SetupSelectParentScrollView()
    {
        maleScrollLabel.SetText(Translate.T("keyword.father"));
        femaleScrollLabel.SetText(Translate.T("keyword.mother"));

        // Every farm male gets a card bound to maleScrollView. A horse that cannot breed is
        // darkened but still listed and draggable; the father drop area rejects it with a dialog.
        List<UIComponent> _maleUICompList = new List<UIComponent>();
        for (int k = 0; k < maleDataList.Count; k++)
        {
            HorseInfoCard card = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard);
            card.Setup(maleDataList[k]);
            card.button.Setup(maleScrollView);
            card.ScaleTransformTo(new Vector2(0.65f, 0.65f));
            if (!maleDataList[k].CanBreed)
            {
                card.Blacken();
            }
            _maleUICompList.Add(card);
        }
        maleScrollView.SetupAutoArrangeContainer(_maleUICompList);

        List<UIComponent> _maleUICompList2 = new List<UIComponent>();
        // IDs already given a card, so only the first entry of a repeated card ID is shown.
        // Example: card IDs in sorted order 7, 7, 3 give two cards, 7 then 3.
        List<int> horseCardCheck = new List<int>();
        
        for (int k = 0; k < horseCardList.Count; k++)
        {
            if (horseCardCheck.Contains(horseCardList[k].ID))
            {
                continue;
            }
            HorseInfoCard card = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard);
            card.Setup_Card(horseCardList[k]);
            card.button.Setup(maleScrollView2);
            card.ScaleTransformTo(new Vector2(0.65f, 0.65f));
            // Only card IDs found in the user's horseCardDict get a count badge; any other card
            // shows none.
            if (Game.RuntimeData.user.horseCardDict.ContainsKey(horseCardList[k].ID))
            {
                card.Setup_ItemCount(Game.RuntimeData.user.horseCardDict[horseCardList[k].ID]);
            }
            _maleUICompList2.Add(card);
            horseCardCheck.Add(horseCardList[k].ID);
        }
        maleScrollView2.SetupAutoArrangeContainer(_maleUICompList2);

        List<UIComponent> _femaleUICompList = new List<UIComponent>();
        for (int k = 0; k < femaleDataList.Count; k++)
        {
            HorseInfoCard card = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard);
            card.Setup(femaleDataList[k]);
            card.button.Setup(femaleScrollView);
            card.ScaleTransformTo(new Vector2(0.65f, 0.65f));
            if (!femaleDataList[k].CanBreed)
            {
                card.Blacken();
            }
            _femaleUICompList.Add(card);
        }
        femaleScrollView.SetupAutoArrangeContainer(_femaleUICompList);
        
    }

    /// <summary>
    /// Wires both ways of changing a parent. Dropping into a drop area selects a parent, and
    /// dropping onto a list clears one. Each handler first checks where the dragged button came
    /// from (its scrollView) before it reads the card.
    /// </summary>
    private void _SetupSelectParentDropEvent()
    {
        maleCard.button.Setup();
        femaleCard.button.Setup();
        // Acts only on dragged buttons with no scroll view, so list cards, which carry
        // maleScrollView or maleScrollView2, never match. A male card with no scroll view dropped
        // here clears the father.
        maleScrollView.scrollArea.OnDropIn += (button, action) => {
            if (button.scrollView == null)
            {
                HorseInfoCard card = button.GetComponent<HorseInfoCard>();
                if (card != null)
                {
                    HorseBaseData data = card.baseData;
                    if (data.sex == Sex.Male)
                    {
                        maleData = null;
                    }
                }
            }
        };
        // Mother-list version of the same clear-on-drop handler. It reads the card's HorseData and
        // clears femaleData for a female.
        femaleScrollView.scrollArea.OnDropIn += (button, action) =>
        {
            if (button.scrollView == null)
            {
                HorseInfoCard card = button.GetComponent<HorseInfoCard>();
                if (card != null)
                {
                    HorseData data = card.data;
                    if (data.sex == Sex.Female)
                    {
                        femaleData = null;
                    }
                }
            }
        };

        // Accepts cards from either father tab. Example: a farm male with CanBreed false shows
        // error.22 and leaves maleData unchanged. A horse card skips that test because isCard is
        // true. A dragged card that is not male is ignored by the sex check.
        maleDropArea.OnDropIn += (button, action) => {
                if (button.scrollView == maleScrollView || button.scrollView == maleScrollView2)
                {
                    HorseInfoCard card = button.GetComponent<HorseInfoCard>();
                    if (card != null)
                    {
                        HorseBaseData data = card.baseData;
                        if (!card.isCard && !card.data.CanBreed )
                        {
                            DialogController.Show(Translate.T("error.22"));
                            return;
                        }
                        if (data.sex == Sex.Male)
                        {
                            maleData = data;
                        }
                    }
                }
            };
        // Only cards from femaleScrollView count. The breedability test is guarded by
        // card.isBreed, and a female card sets femaleData.
        femaleDropArea.OnDropIn += (button, action) =>
        {
            if (button.scrollView == femaleScrollView)
            {
                HorseInfoCard card = button.GetComponent<HorseInfoCard>();
                if (card != null)
                {
                    if (card.isBreed && !card.data.CanBreed)
                    {
                        DialogController.Show(Translate.T("error.22"));
                        return;
                    }
                    HorseBaseData data = card.baseData;
                    if (data.sex == Sex.Female)
                    {
                        femaleData = data;
                    }
                }
            }
        };

    }

    /// <summary>
    /// Lists the six item types used for breeding. The sort key 100*type + 10*rank makes type
    /// dominate: type 2 rank 3 gives 230 and comes before type 1 rank 5 at 150. While rank is below
    /// 10, rank only orders items that share a type.
    /// </summary>
    private void _SetupSelectItemScrollView()
    {
        itemList.Clear();
        List<ConsumableItemData> dataList = Game.RuntimeData.userConsumableItemDict.Values
            .Where(item => item.consumableType == ConsumableType.flur
            || item.consumableType == ConsumableType.inherit
            || item.consumableType == ConsumableType.sex
            || item.consumableType == ConsumableType.track
            || item.consumableType == ConsumableType.racespan
            || item.consumableType == ConsumableType.skillfactor)
            .OrderByDescending(i => (100 * i.type + 10 * i.rank)).ToList();

        foreach (Data.ConsumableItemData data in dataList)
        {
            ItemCard card = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard);
            // UIID is the item ID. The copy placed in the used list reuses it, so
            // usedItemScrollView.Remove can find that copy by the same key.
            card.UIID = data.ID;
            card.ScaleTransformTo(0.85f);
            card.Setup_Draggable(data, itemScrollView);
            card.Setup_ItemCount(data.count);
            card.SetupOnHoldDetail(Direction.Right);
            itemList.Add(card);
        }
 
        List<UIComponent> _UICompList = new List<UIComponent>();
        foreach (var card in itemList)
        {
            _UICompList.Add(card);
        }
        itemScrollView.SetupAutoArrangeContainer(_UICompList);
        // The used list starts empty. The drop handler adds cards to it one by one.
        usedItemScrollView.Setup();
    }

    private void _SetupSelectItemDropEvent()
    {
        // Returns an item that was dragged out of the used list. It drops the item's entry from
        // usedItemList, gives one unit back to the matching owned card and removes the used copy
        // by UIID.
        itemScrollView.scrollArea.OnDropIn += (button, action) =>
        {
            if (button.scrollView != itemScrollView)
            {
                ItemCard item = button.GetComponent<ItemCard>();
                if (item != null)
                {
                    Data.ConsumableItemData data = item.itemData;
                    int i = usedItemList.FindIndex(x => (x.ID == item.itemData.ID));
                    if (i!=-1)
                    {
                        usedItemList.RemoveAt(i);
                    }

                    foreach (var card in itemList)
                    {
                        if (card.itemData.ID == data.ID)
                        {
                            card.Setup_ItemCount(card.count + 1);
                            usedItemScrollView.Remove(item.UIID);
                        }
                    }
                }
            }
        };

        // Adds one unit of an owned item to this breed. i detects the same item ID and j the same
        // item type. Example: the list holds ID 5 of type 2. Dropping ID 8 of type 2 gives the
        // same-type dialog. Dropping ID 5 gives the already-selected dialog, which is checked
        // first. An item with count 0 is ignored without a message.
        usedItemScrollView.scrollArea.OnDropIn += (button, action) =>
        {
            if (button.scrollView != usedItemScrollView)
            {
                ItemCard item = button.GetComponent<ItemCard>();
                if (item != null)
                {
                    Data.ConsumableItemData data = item.itemData;
                    int i = usedItemList.FindIndex(x => (x.ID == item.itemData.ID));
                    int j = usedItemList.FindIndex(x => (x.type == item.itemData.type));
                    
                    if (i == -1 && j == -1)
                    {
                        if (item.count >= 1)
                        {
                            item.Setup_ItemCount(item.count - 1);
                            usedItemList.Add(item.itemData);

                            ItemCard card = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard);
                            card.ScaleTransformTo(0.85f);
                            card.Setup_Draggable(item.itemData, usedItemScrollView);
                            card.UIID = item.UIID;
                            // The count is hidden because each used entry is exactly one unit.
                            card.DisableItemCount();

                            card.SetupOnHoldDetail(Direction.Down);
                            usedItemScrollView.Add(card);
                        }
                    }
                    else if (i != -1)
                    {
                        DialogController.Show(new DialogSetting(Translate.T("ui.breed.ItemIsSelected"), Translate.T("keyword.ok")));
                    }
                    else if (j != -1)
                    {
                        DialogController.Show(new DialogSetting(Translate.T("ui.breed.SameTypeSelected"), Translate.T("keyword.ok")));
                    }
                }
            }
        };
    }
     
    /// <summary>
    /// Gives every used item back in one go. Example: with IDs 4 and 9 used, the owned cards 4 and
    /// 9 each gain one count, then the used view and the list are emptied. Does nothing when
    /// nothing is used.
    /// </summary>
    private void _ResetItem()
    {
        if (usedItemList.Count > 0)
        {
            List<int> usedItemID = new List<int>();
            usedItemID = usedItemList.Select(i => i.ID).ToList();

            foreach (int Id in usedItemID)
            {
                foreach (var card in itemList)
                {
                    if (card.itemData.ID == Id)
                    {
                        card.Setup_ItemCount(card.count + 1);
                    }
                }
            }

            usedItemScrollView.Clear();

            usedItemList.Clear();
        }
    }
    /// <summary>
    /// First link of the animation chain. The black overlay fades up while each selected card gets
    /// a flash and a fading cover. The tween callbacks write the tweened value v into the alpha
    /// channel only.
    /// </summary>
    private void LightenParentCard(Action onComplete = null)
    {
        AudioController.PlaySFX(SFX_ID.UI_Breeding_01);

        black.gameObject.SetActive(true);
        Common.iTweenChange(black.gameObject, 1f, 0f, 0f, 0.7f, iTween.LoopType.none, (v) =>
        {
            Color c = black.color;
            black.color = new Color(c.r, c.g, c.b, v);
        });

        selectedMaleCard.cover.color = new Color(0f, 0f, 0f, 0f);
        selectedMaleCard.cover.gameObject.SetActive(true);
        flashEffect1 = ZALLALOR_ResourcesController.Create(PrefabID.Vfx_BreedFlash1, selectedMaleCard.transform);
        Common.iTweenChange(selectedMaleCard.gameObject, 1.5f, 0f, 0f, 1f, iTween.LoopType.none, (v) =>
        {
            Color c = selectedMaleCard.cover.color;
            selectedMaleCard.cover.color = new Color(c.r, c.g, c.b, v);
        });

        selectedFemaleCard.cover.color = new Color(0f, 0f, 0f, 0f);
        selectedFemaleCard.cover.gameObject.SetActive(true);
        flashEffect2 = ZALLALOR_ResourcesController.Create(PrefabID.Vfx_BreedFlash1, selectedFemaleCard.transform);
        Common.iTweenChange(selectedFemaleCard.gameObject, 1.5f, 0f, 0f, 1f, iTween.LoopType.none, (v) =>
        {
            Color c = selectedFemaleCard.cover.color;
            selectedFemaleCard.cover.color = new Color(c.r, c.g, c.b, v);
        }, () =>
        {
            UnityEngine.Object.Destroy(flashEffect1);
            UnityEngine.Object.Destroy(flashEffect2);
            MoveParentCardToCenter();
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }
    /// <summary>
    /// Stops the cover tweens on both cards before WalkIn so they do not act on the same objects.
    /// Both cards walk to animCenterRoot over the same duration, and only the mother card's WalkIn
    /// callback continues the chain.
    /// </summary>
    private void MoveParentCardToCenter(Action onComplete = null)
    {
        AudioController.PlaySFX(SFX_ID.UI_Breeding_02);

        iTween.Stop(selectedMaleCard.gameObject);
        iTween.Stop(selectedFemaleCard.gameObject);
        selectedMaleCard.WalkIn(1f, selectedMaleCard.transform.position, animCenterRoot.transform.position);
        selectedFemaleCard.WalkIn(1f, selectedFemaleCard.transform.position, animCenterRoot.transform.position, () =>
        {
            AudioController.PlaySFX(SFX_ID.UI_Breeding_03);

            ZALLALOR_ResourcesController.Create(PrefabID.Vfx_BreedFlash2, animCenterRoot);
            if (onComplete != null)
            {
                onComplete();
            }
            // LightenScreen starts 1.2 seconds after the center flash is created.
            Game.GameBase.StartCoroutineAction(() =>
            {
                LightenScreen();
            }, 1.2f);
        });
    }
    /// <summary>
    /// The first callback hides the overlay and the parent cards, parks useItemRoot off screen and
    /// starts the full-screen foal model. The second waits 3 seconds, fades the 3D camera in and
    /// then opens the Naming step.
    /// </summary>
    private void LightenScreen(Action onComplete = null)
    {
        Game.GameBase.FadeInOutWhite(1f, () =>
        {
            black.gameObject.SetActive(false);
            selectedMaleCard.gameObject.SetActive(false);
            selectedFemaleCard.gameObject.SetActive(false);
            useItemRoot.transform.localPosition = new Vector3(10000, 0, 0);
            _ShowFullScreen3DCamera();
            if (onComplete != null)
            {
                onComplete();
            }
        }, () =>
        {
            Game.GameBase.StartCoroutineAction(() =>
            {
                camera3D.FadeIn(() =>
                {
                    ChangeStep(Step.Naming);
                });
            }, 3f);
        });
    }

    /// <summary>
    /// Random.Range with ints excludes its upper bound, so the index runs from 0 to Count-1.
    /// randomNameList must hold at least one name.
    /// </summary>
    private void RandomName()
    {
        nameInstructionLabel.gameObject.SetActive(false);
        int randomIndex = UnityEngine.Random.Range(0, Game.Database.instance.randomNameList.Count);
        string randomName = Game.Database.instance.randomNameList[randomIndex];
        newNameLabel.SetText(randomName);
    }
    /// <summary>
    /// Both callbacks cut the text to Max_HorseName_Length before showing it. Example: with a limit
    /// of 10, a 14-character entry shows its first 10 characters. The first callback also shows the
    /// instruction again when the text is empty, judged before the cut.
    /// </summary>
    private void _TriggerInput()
    {
        InputManager.Setup(string.Empty, text =>
        {
            if (text.Length == 0)
            {
                nameInstructionLabel.gameObject.SetActive(true);
            }
            else
            {
                nameInstructionLabel.gameObject.SetActive(false);
            }
            if (text.Length > Game.Config.Max_HorseName_Length)
            {
                text = text.Substring(0, Game.Config.Max_HorseName_Length);
            }
            newNameLabel.SetText(text);
        }, text =>
        {
            if (text.Length > Game.Config.Max_HorseName_Length)
            {
                text = text.Substring(0, Game.Config.Max_HorseName_Length);
            }
            newNameLabel.SetText(text);
        });
        
    }

    /// <summary>
    /// Needs child to be set, because the farm scene is drawn with the foal's color and mark. It
    /// covers the whole screen on PopUpLayer.
    /// </summary>
    private void _ShowFullScreen3DCamera()
    {
        camera3D.Setup(new Vector2(0f, 0f), Game.GameBase.ScreenSize, GameLayer.PopUpLayer);
        camera3D.ForceFadeOut();
        ZALLALOR_Common.PlayHorseSFX();
        farmScene.Setup(child.color, child.mark);
    }

    /// <summary>
    /// Places the 3D camera over viewCover. The cover's world position is turned into UI-root local
    /// space, whose origin is the center, then shifted by half the root size to a corner origin.
    /// Example: a 1280x720 root with the cover at local (0,0) gives (640,360).
    /// </summary>
    private void _Show3DCamera()
    {
        Vector3 viewPos = Vector3.zero;
        viewPos = Game.GameBase.GetUIRoot_T().InverseTransformPoint(viewCover.transform.position);
        viewPos.x += Game.GameBase.GetUIRoot_T().rect.width / 2f;
        viewPos.y += Game.GameBase.GetUIRoot_T().rect.height / 2f;

        coverX = viewCover.dimensions.x;
        coverY = viewCover.dimensions.y;


        camera3D.Setup(viewPos, new Vector2(viewCover.dimensions.x, viewCover.dimensions.y), GameLayer.ViewLayer);

        camera3D.FadeOut();
    }

    private void _ShowNameWarning()
    {
        DialogController.ShowTalk(0, new List<string>() { Translate.T("ui.breed.pleaseNaming") });
    }

    #region event
    /// <summary>
    /// Both parents must be set before the item step opens, because UseItem reads both of them
    /// without a null check.
    /// </summary>
    public void ConfirmParent()
    {
        if (maleData == null || femaleData == null)
        {
            DialogController.Show(new DialogSetting(Translate.T("ui.breed.ParentEmpty"), Translate.T("keyword.ok")));
        }
        else
        {
            ChangeStep(Step.UseItem);
        }
    }

    /// <summary>
    /// Only one of maleHorseID and maleCardID is filled, and the other stays 0. Example: a horse
    /// card with ID 12 sends horse 0, the mother's ID, card 12 and the item IDs. The mother is
    /// always sent as a horse ID.
    /// </summary>
    public void ComfirmItem()
    {
        int maleHorseID = 0;
        int maleCardID = 0;

        int femaleHorseID = femaleData.ID;

        int[] items = usedItemList.Select(i => i.ID).ToArray();

        if (maleData.GetType() == typeof(Data.HorseCardData))
        {
            maleCardID = maleData.ID;
        }
        else
        {
            maleHorseID = maleData.ID;
        }

        API.Horse.Breed api = new API.Horse.Breed(maleHorseID, femaleHorseID, maleCardID, items, (horse) =>
        {
            child = horse;
            screenBlock.gameObject.SetActive(true);
            LightenParentCard();
            ViewController.GetStaticView<MainMenu_HeaderButton_View>(ViewIdentifier.MainMenu_HeaderButton_View).WalkOut();
        }, error =>
        {
            var dialogSetting = APIDialog.GetErrorDialogSetting(error);
            DialogController.Show(dialogSetting);
        });
        api.Request(true);
    }

    /// <summary>
    /// An empty name shows the naming talk instead of a request. Otherwise the foal is renamed by
    /// child.ID, and on success the center panel is refreshed and ViewController.Show is called
    /// with ViewIdentifier.NONE.
    /// </summary>
    public void ComfirmName()
    {
        if (newNameLabel.text.Length == 0)
        {
            _ShowNameWarning();
        }
        else
        {
            API.Horse.Rename api = new API.Horse.Rename((horse) =>
            {
                GameFlow.RefreshCenterPanel(false, false);
                ViewController.Show(ViewIdentifier.NONE);
            }, child.ID, newNameLabel.text);
            api.Request(true);
        }
    }
    #endregion

    #region change state
    /// <summary>
    /// Steps are switched by moving roots to x 10000 and back to zero, not by deactivating them, so
    /// each step keeps its state. Going back to SelectParent also returns any used items.
    /// </summary>
    public void ChangeStep(Step step)
    {
        currentStep = step;
        if ((int)step == (int)Step.SelectParent)
        {
            subtitleLabel.SetText(Translate.T("keyword.select") + Translate.T("keyword.parent"));
            selectParentRoot.transform.localPosition = Vector3.zero;
            useItemRoot.transform.localPosition = new Vector3(10000, 0, 0);
            namingRoot.transform.localPosition = new Vector3(10000, 0, 0);

            shopButton.gameObject.SetActive(true);

            backButton.gameObject.SetActive(false);

            namingHeaderRoot.gameObject.SetActive(false);

            _ResetItem();
        }

        if (step == Step.UseItem)
        {
            subtitleLabel.SetText(Translate.T("keyword.horseChild") + Translate.T("keyword.predict"));
            useItemRoot.transform.localPosition = Vector3.zero;
            selectParentRoot.transform.localPosition = new Vector3(10000, 0, 0);
            namingRoot.transform.localPosition = new Vector3(10000, 0, 0);

            suggestButton.gameObject.SetActive(false);
            shopButton.gameObject.SetActive(true);

            backButton.gameObject.SetActive(true);

            namingHeaderRoot.gameObject.SetActive(false);

            // Reached only through ConfirmParent, which ensures both parents are non-null here.
            if (maleData.GetType() == typeof(Data.HorseCardData))
            {
                selectedMaleCard.Setup_Card((Data.HorseCardData)maleData);
            }
            else
            {
                selectedMaleCard.Setup((Data.HorseData)maleData);
            }

            if (femaleData.GetType() == typeof(Data.HorseCardData))
            {
                selectedFemaleCard.Setup_Card((Data.HorseCardData)femaleData);
            }
            else
            {
                selectedFemaleCard.Setup((Data.HorseData)femaleData);
            }
        }

        // Naming uses child and both parent names, so it can only follow a successful Breed call.
        if (step == Step.Naming)
        {
            screenBlock.gameObject.SetActive(false);
            subtitleLabel.SetText(Translate.T("keyword.horseChild") + Translate.T("keyword.naming"));
            useItemRoot.transform.localPosition = new Vector3(10000, 0, 0);
            selectParentRoot.transform.localPosition = new Vector3(10000, 0, 0);
            namingRoot.transform.localPosition = Vector3.zero;

            suggestButton.gameObject.SetActive(false);
            shopButton.gameObject.SetActive(false);
            backButton.gameObject.SetActive(false);

            namingHeaderRoot.gameObject.SetActive(true);

            childFatherNameLabel.SetText(Translate.T("keyword.father") + ":" + maleData.name);
            childMotherNameLabel.SetText(Translate.T("keyword.mother") + ":" + femaleData.name);

            childRank.Setup((Rank)child.overallRank);
            childSex.Setup(child.sex);

            _Show3DCamera();
            _ShowNameWarning();
        }

    }
    #endregion

    #region override method

    /// <summary>
    /// Hides every static view except the header button bar, and changes that bar's icon to x while
    /// this view is open.
    /// </summary>
    public override void Show(Action onComplete = null)
    {
        ViewController.WalkOutAllStaticView_Exclude(new ViewIdentifier[] { ViewIdentifier.MainMenu_HeaderButton_View });
        var headerButtonView = ViewController.GetStaticView<MainMenu_HeaderButton_View>(ViewIdentifier.MainMenu_HeaderButton_View);
        headerButtonView.Change(MainMenu_HeaderButton_View.IconType.x);
        WalkInFromBottom(onComplete);
    }

    /// <summary>
    /// Models are cleared first. In the Naming step the 3D camera is active, so it fades in and is
    /// deactivated before the static views and the gear icon return. In any other step the view
    /// walks out at once.
    /// </summary>
    public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        ModelController.Clear();
        ModelController.DisableChildHorse();
        
        if (currentStep != Step.Naming)
        {
            ViewController.WalkInAllStaticView_Exclude(new ViewIdentifier[] { ViewIdentifier.MainMenu_HeaderButton_View });
            var headerButtonView = ViewController.GetStaticView<MainMenu_HeaderButton_View>(ViewIdentifier.MainMenu_HeaderButton_View);
            headerButtonView.Change(MainMenu_HeaderButton_View.IconType.gear);
            WalkOut(onComplete);
        }
        else
        {
            camera3D.FadeIn(() =>
            {
                camera3D.Deactivate();
                var headerButtonView = ViewController.GetStaticView<MainMenu_HeaderButton_View>(ViewIdentifier.MainMenu_HeaderButton_View);
                headerButtonView.Change(MainMenu_HeaderButton_View.IconType.gear, true);
                ViewController.WalkInAllStaticView();
                WalkOut(onComplete);
            });
        }
    }

    /// <summary>
    /// Hands this view's identifier to GameFlow.GetGift once the dismissal has finished.
    /// </summary>
    public override void AfterDismiss()
    {
        GameFlow.GetGift(viewIdentifier);
    }
    #endregion
}
