/*
 * Shows a popup with one jockey's details and, when editing is allowed, lets the player equip up
 * to two gears by drag and drop, use stamina items, reset skills and fire the jockey. Setup fills
 * the labels, bars, skill tabs and cards from a HostJockeyData, rebuilds the two gear cards and
 * the hex, and hooks most button handlers only once per view instance. Each change is sent as an
 * API.Jockey request, and its callback redraws the affected widgets and refreshes the jockey list
 * through GameFlow.RefreshJockeyView. Gear slot state lives in _gear1Data and _gear2Data, behind
 * properties that also show or hide the matching card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Data;
using Data.Enum;

public class JockeyInfo_View : View
{
    /// <summary>
    /// Argument passed to Setup: the jockey to display and whether the edit panel on the right is
    /// offered.
    /// </summary>
    public class Parameter
    {
        public HostJockeyData jockeyData;
        public bool canEdit = true;
    }

    private const float ContainerFullWidth = 900;
    /// <summary>
    /// Width used when editing is off, so that the popup shrinks to the left panel once the right
    /// panel is hidden.
    /// </summary>
    private const float ContainerCuttedWidth = 685;
    /// <summary>
    /// Fixed skill description text, shown both in the tap dialog and in the hold popup of
    /// skillDescButton.
    /// </summary>
    private const string jockeySkillDescription = "起步－座騎的起步是參賽馬匹中最高時, 提升賽事表現\r\n轉彎－座騎的轉彎是參賽馬匹中最高時, 提升賽事表現\r\n鬥志－座騎的鬥志是參賽馬匹中最高時, 提升賽事表現\r\n瞬發－座騎的爆發是參賽馬匹中最高時, 提升賽事表現\r\n高峰－提升座騎處於顛峰時期的表現\r\n重賞－提升座騎級際賽事表現\r\n前領－處於領頭時, 座騎提升表現\r\n新馬－提升座騎於新馬時期表現\r\n引發－提升S級以下座騎的表現\r\n舒緩－減低座騎出賽後疲勞度的累積\r\n活力－騎師體力上限增加\r\n雌馬－提升雌馬的表現";
    public HostJockeyData data;

    public UIComponent container;
    public Transform rightPanel;
    public UIButton closeButton;
    public UIButton fireButton;
    public TextMesh jockeyName;
    public UIProgressBar xpBar;
    public tk2dSprite image;
    public HorseTrackType trackType;
    public HorseRunType runType;
    public HorseDistanceType distanceType;
    public TextMesh battleCountLabel;
    public TextMesh winCountLabel;
    public TextMesh g1CountLabel;
    public TextMesh totalRewardLabel;
    public TextMesh levelLabel;
    public UIProgressBar staminaBar;
    public Button ItemDropArea;

    public Button gear1Button;
    public Button gear2Button;
    public Transform gear1Root;
    public Transform gear2Root;
    ItemCard gear1 = null;
    ItemCard gear2 = null;
    /// <summary>
    /// World IDs of the gears found worn by this jockey when Setup runs, or -1 when a slot has
    /// none.
    /// </summary>
    int _beginGear1ID = 0;
    ConsumableItemData _gear1Data = null;
    int _beginGear2ID = 0;
    ConsumableItemData _gear2Data = null;
    public Transform hexRoot;
    JockeyHex hex = null;

    public Button skillDescButton;
    public UITabButton skill1;
    public UITabButton skill2;
    public UITabButton skill3;
    public UITabButton skill4;
    public UITabButton skill5;
    public UITabButton skill6;
    public UITabButton skill7;
    public UITabButton skill8;
    public UITabButton skill9;
    public UITabButton skill10;
    public UITabButton skill11;
    public UITabButton skill12;
    public UIButton resetSkillButton;

    public UITabPanel tabPanel;
    public ScrollView gearScrollView;
    public ScrollView itemScrollView;
    List<UIComponent> gearUIComList = new List<UIComponent>();
    List<UIComponent> itemUIComList = new List<UIComponent>();

    private bool canEdit = false;
    /// <summary>
    /// Guards keep the lambdas and drop handlers from being added again when Setup runs more than
    /// once on the same view, which would stack duplicate handlers.
    /// </summary>
    private bool skillDescHandlersAdded = false;
    private bool dropHandlersAdded = false;

    Parameter param;
    /// <summary>
    /// Setting a slot also updates its card: null hides the card, any other value shows it and
    /// calls Setup with the item. The gear1 card must already exist, which Setup guarantees by
    /// creating it before the first assignment.
    /// </summary>
    public ConsumableItemData gear1Data
    {
        get { return _gear1Data; }
        set
        {
            _gear1Data = value;
            if (value == null)
            {
                gear1.gameObject.SetActive(false);
            }
            else
            {
                gear1.gameObject.SetActive(true);
                gear1.Setup(value);
            }
        }
    }

    public ConsumableItemData gear2Data
    {
        get { return _gear2Data; }
        set
        {
            _gear2Data = value;
            if (value == null)
            {
                gear2.gameObject.SetActive(false);
            }
            else
            {
                gear2.gameObject.SetActive(true);
                gear2.Setup(value);
            }
        }
    }



    /// <summary>
    /// A null obj keeps the previous param, data and canEdit, so the view can be refreshed without
    /// a new Parameter. canEdit starts false, so a first call with null shows the read-only layout.
    /// </summary>
    public override void Setup(object obj = null)
    {
        if (obj != null)
        {
            param = (Parameter)obj;
            data = param.jockeyData;
            canEdit = param.canEdit;
        }
        
        closeButton.Setup(() => { ViewController.ClosePopupView(); });

        // In read-only mode the container keeps its height but takes the narrower width, and the
        // right panel with gear, items and tabs is hidden.
        if (canEdit == false)
        {		
            container.rectT.sizeDelta = new UnityEngine.Vector2(ContainerCuttedWidth,container.rectT.sizeDelta.y);		
            rightPanel.gameObject.SetActive(false);
		}
		
        TextControl.SetText(jockeyName, data.name);

        #region LevelProgress
        var xpProgress = 0f;
        // GetJockeyLV returns the level and writes the progress toward the next level into
        // xpProgress. The label floors it as a percentage: 0.457 gives "45%".
        var level = GameLogic.GetJockeyLV(data.exp, out xpProgress);
        TextControl.SetText(levelLabel, "Lv" + level);
        xpBar.SetProgress(xpProgress, Mathf.FloorToInt(xpProgress*100).ToString() + "%", DirectionAxis.Horizontal);
        #endregion
        image.SetSprite(ZALLALOR_Common.GetJockeySpriteName(data));
        trackType.Setup((TrackType)data.track);
        runType.Setup((RunType)data.run);
        distanceType.Setup((DistanceType)data.distance);
        TextControl.SetText(battleCountLabel, "" + (data.raceRecord.all));
        TextControl.SetText(winCountLabel, "" + (data.raceRecord.win));
        
        staminaBar.SetProgress_WithLabel(data.stamina, data.maxStamina, DirectionAxis.Horizontal);
		
		// Old gear cards are destroyed before new ones are created, so that repeated Setup calls
		// leave only one card per slot. They must exist before gear1Data and gear2Data are
		// assigned below.
		if (gear1 != null) UnityEngine.Object.Destroy(gear1.gameObject);
		gear1 = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, gear1Root);
        gear1.ScaleTransformTo(0.7f);
        gear1.SetupOnHoldDetail(Direction.Right);
        if (gear2 != null) UnityEngine.Object.Destroy(gear2.gameObject);
        gear2 = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, gear2Root);
        gear2.ScaleTransformTo(0.7f);
        gear2.SetupOnHoldDetail(Direction.Right);

        _beginGear1ID = -1;
        _beginGear2ID = -1;
        // Finds the gears that userGearUsedDict (gear world ID to jockey ID) maps to this jockey.
        // The first match goes to slot 1 and each later match to slot 2, so with three matches the
        // third would replace the second. Which gear lands in which slot follows the dictionary's
        // enumeration order.
        foreach (var kv in Game.RuntimeData.userGearUsedDict)
        {
            if (kv.Value == data.ID)
            {
                if (_beginGear1ID == -1)
                {
                    _beginGear1ID = kv.Key;
                }
                else
                {
                    _beginGear2ID = kv.Key;
                }
            }
        }

        if (_beginGear1ID != -1)
        {
            gear1Data = Game.RuntimeData.userGearDict[_beginGear1ID];
        }
        else
        {
            gear1Data = null;
        }
        if (_beginGear2ID != -1)
        {
            gear2Data = Game.RuntimeData.userGearDict[_beginGear2ID];
        }
        else
        {
            gear2Data = null;
        }

        // The hex widget is rebuilt from scratch on every Setup, just as the gear cards are.
        if (hex != null) UnityEngine.Object.Destroy(hex.gameObject);
        hex = ZALLALOR_ResourcesController.Create<JockeyHex>(PrefabID.JockeyHex, hexRoot);
        hex.Setup(data);

        if (!skillDescHandlersAdded)
        {
            skillDescHandlersAdded = true;
            skillDescButton.OnTap += () =>
            {
                AudioController.PlaySFX(SFX_ID.UI_Click);
                DialogSetting descDialogSetting = new DialogSetting();
                descDialogSetting.title = Translate.T("keyword.jockeySkill");
                descDialogSetting.scrollText = jockeySkillDescription;
                descDialogSetting.AddButton(Translate.T("keyword.ok"), () =>
                {
                    DialogController.Close();
                });
                descDialogSetting.haveCloseButton = true;
                DialogController.Show(descDialogSetting);
            };
            skillDescButton.OnHold += () =>
            {
                AudioController.PlaySFX(SFX_ID.UI_Click);
                DetailPopup.GetInstance().Setup(skillDescButton.transform, Direction.Left, jockeySkillDescription);
            };
            skillDescButton.OnFingerUp += (v3) =>
            {
                DetailPopup.GetInstance().Dismiss();
            };
        }

        // Each of the twelve tabs is switched on when its number (1 to 12) appears in the jockey's
        // skill list. Any ID outside that range lights no tab.
        var activeSkillIDList = new List<int>();
        foreach (var skill in data.skillList)
        {
            activeSkillIDList.Add(skill);
        }

        skill1.Setup(Translate.T("keyword.jockey.skill.1"));
        skill1.Switch(activeSkillIDList.Contains(1));
        skill2.Setup(Translate.T("keyword.jockey.skill.2"));
        skill2.Switch(activeSkillIDList.Contains(2));
        skill3.Setup(Translate.T("keyword.jockey.skill.3"));
        skill3.Switch(activeSkillIDList.Contains(3));
        skill4.Setup(Translate.T("keyword.jockey.skill.4"));
        skill4.Switch(activeSkillIDList.Contains(4));
        skill5.Setup(Translate.T("keyword.jockey.skill.5"));
        skill5.Switch(activeSkillIDList.Contains(5));
        skill6.Setup(Translate.T("keyword.jockey.skill.6"));
        skill6.Switch(activeSkillIDList.Contains(6));
        skill7.Setup(Translate.T("keyword.jockey.skill.7"));
        skill7.Switch(activeSkillIDList.Contains(7));
        skill8.Setup(Translate.T("keyword.jockey.skill.8"));
        skill8.Switch(activeSkillIDList.Contains(8));
        skill9.Setup(Translate.T("keyword.jockey.skill.9"));
        skill9.Switch(activeSkillIDList.Contains(9));
        skill10.Setup(Translate.T("keyword.jockey.skill.10"));
        skill10.Switch(activeSkillIDList.Contains(10));
        skill11.Setup(Translate.T("keyword.jockey.skill.11"));
        skill11.Switch(activeSkillIDList.Contains(11));
        skill12.Setup(Translate.T("keyword.jockey.skill.12"));
        skill12.Switch(activeSkillIDList.Contains(12));
        // Reset is offered only in edit mode and only when the jockey has at least one skill. The
        // gold confirmation dialog calls Reset after it is confirmed.
        bool shouldShowResetButton = canEdit && activeSkillIDList.Count > 0;
        resetSkillButton.gameObject.SetActive(shouldShowResetButton);
        if (shouldShowResetButton)
        {
            var resetDialogSetting = DialogTemplete.GetAskGoldDialogSetting(Translate.T("dialog.confirm.resetJockey"), Game.Config.Cost_ResetJockey, Reset);
            resetSkillButton.Setup(() =>
            {
                DialogController.Show(resetDialogSetting);
            }, Translate.T("keyword.reset"));
        }
        // Drop handlers are added once, but both scroll views are rebuilt on every Setup so that
        // they match the current inventory.
        if (canEdit)
        {
            if (!dropHandlersAdded)
            {
                dropHandlersAdded = true;
                SetupGearDrop();
                SetupItemDrop();
            }
            SetupGearScrollView();
            SetupItemScrollView();
        }

        // The Yes button calls Fire; the No button has no action and only closes the dialog.
        var fireDialogSetting = new DialogSetting();
        fireDialogSetting.title = Translate.T("dialog.confirm.fireJockey");
        fireDialogSetting.buttons = new List<DialogSetting.ButtonSetting>
        {
            new DialogSetting.ButtonSetting(Translate.T("keyword.yes"), true, Fire),
            new DialogSetting.ButtonSetting(Translate.T("keyword.no"), true, null)
        };
        fireButton.Setup(() =>
        {
            DialogController.Show(fireDialogSetting);
        }, Translate.T("keyword.fire"));
    }
    /// <summary>
    /// Sends the fire request for the current jockey. FireSuccess runs only if the server accepts
    /// it.
    /// </summary>
    public void Fire()
    {
        var w = new API.Jockey.Fire(data.ID, FireSuccess);
        w.Request(true, true);
    }
    /// <summary>
    /// Closes this popup by its own identifier and refreshes the jockey list, passing true.
    /// </summary>
    public void FireSuccess()
    {
        DialogController.Show(new DialogSetting(Translate.T("dialog.jockey.fired"), Translate.T("keyword.ok")));
        ViewController.ClosePopupView(viewIdentifier);
        GameFlow.RefreshJockeyView(true);
    }

    public void Reset()
    {
        var w = new API.Jockey.Reset(data.ID, ResetSuccess);
        w.Request(true, true);
    }
    /// <summary>
    /// Animates each skill tab to its new state. Only the last tab's animation carries the callback
    /// that shows the "reset" dialog, so that the message appears after the animations. The reset
    /// button is hidden because the new skill set comes from the server.
    /// </summary>
    public void ResetSuccess(HostJockeyData newData)
    {
        var activeSkillIDList = new List<int>();
        foreach (var skill in newData.skillList)
        {
            activeSkillIDList.Add(skill);
        }

        skill1.SwitchAnimation(activeSkillIDList.Contains(1));
        skill2.SwitchAnimation(activeSkillIDList.Contains(2));
        skill3.SwitchAnimation(activeSkillIDList.Contains(3));
        skill4.SwitchAnimation(activeSkillIDList.Contains(4));
        skill5.SwitchAnimation(activeSkillIDList.Contains(5));
        skill6.SwitchAnimation(activeSkillIDList.Contains(6));
        skill7.SwitchAnimation(activeSkillIDList.Contains(7));
        skill8.SwitchAnimation(activeSkillIDList.Contains(8));
        skill9.SwitchAnimation(activeSkillIDList.Contains(9));
        skill10.SwitchAnimation(activeSkillIDList.Contains(10));
        skill11.SwitchAnimation(activeSkillIDList.Contains(11));
        skill12.SwitchAnimation(activeSkillIDList.Contains(12), () =>
        {
            DialogController.Show(new DialogSetting(Translate.T("dialog.jockey.reset"), Translate.T("keyword.ok")));
        });
        resetSkillButton.gameObject.SetActive(false);
        GameFlow.RefreshJockeyView(false);
    }

    /// <summary>
    /// Runs after Setup; the gear and item tabs are built only when the right panel is visible.
    /// </summary>
    public override void LateSetup()
    {
        if (canEdit)
        {
            tabPanel.Setup(Translate.T("keyword.gear_s"), Translate.T("keyword.item"));
        }
    }

    /// <summary>
    /// Each slot has two drop handlers: OnGearDropIn does the equipping and a second one plays the
    /// drop sound. Tapping a filled slot asks for confirmation, then sends the change request and
    /// clears the slot right away. The server reply or failure handler then sets both slots again.
    /// </summary>
    public void SetupGearDrop()
    {
        gear1Button.OnDropIn += OnGearDropIn;
        gear1Button.OnDropIn += (dButton, action) =>
        {
            AudioController.PlaySFX(SFX_ID.UI_ItemOn);
        };
        gear1Button.OnTap += () =>
        {
            if (gear1Data != null)
            {
                AudioController.PlaySFX(SFX_ID.UI_Click);
                DialogController.Show(new DialogSetting(Translate.T("dialog.removeGear"), Translate.T("keyword.ok"), () =>
                {
                    WearGear(gear1Data.worldID, false);
                    gear1Data = null;
                }, Translate.T("keyword.back"), null));
            }
        };
        gear2Button.OnDropIn += OnGearDropIn;
        gear2Button.OnDropIn += (dButton, action) =>
        {
            AudioController.PlaySFX(SFX_ID.UI_ItemOn);
        };
        gear2Button.OnTap += () =>
        {
            if (gear2Data != null)
            {
                AudioController.PlaySFX(SFX_ID.UI_Click);
                DialogController.Show(new DialogSetting(Translate.T("dialog.removeGear"), Translate.T("keyword.ok"), () =>
                {
                    WearGear(gear2Data.worldID, false);
                    gear2Data = null;
                }, Translate.T("keyword.back"), null));
            }
        };
    }

    /// <summary>
    /// Only cards dragged from the gear scroll view count. Cards from the item view are ignored
    /// here, as are objects with no ItemCard.
    /// </summary>
    public void OnGearDropIn(DraggableButton dButton, Action onComplete)
    {
        if (dButton.scrollView == gearScrollView)
        {
            ItemCard shopCard = dButton.GetComponent<ItemCard>();
            if (shopCard != null)
            {
                var data = shopCard.itemData;
                // A blackened card means a copy of that gear type is already worn, so a warning is
                // shown and no request is sent.
                if (shopCard.isBlack)
                {
                    WarnWearedGear(data);
                }
                else
                {
                    // Fills the first empty slot. If both are full, a gear with the same subType
                    // as slot 1 replaces slot 1, and any other gear replaces slot 2. With slot 1
                    // holding subType 3 and slot 2 subType 5, dropping a subType 5 gear replaces
                    // slot 2. The slot is updated locally before the request and corrected by
                    // ChangedSuccess or ChangedFail.
                    if (gear1Data == null)
                    {
                        gear1Data = data;
                    }
                    else if (gear2Data == null)
                    {
                        gear2Data = data;
                    }
                    else if (gear1Data.subType == data.subType)
                    {
                        gear1Data = data;
                    }
                    else
                    {
                        gear2Data = data;
                    }
                    WearGear(data.worldID, true);
                }
            }
        }
    }
    /// <summary>
    /// Names the wearer when the gear's world ID is in userGearUsedDict and that jockey is known;
    /// nothing is shown if the ID is there but the jockey is missing. If the ID is absent, the
    /// message is shown with an empty name.
    /// </summary>
    public void WarnWearedGear(ConsumableItemData data)
    {
        if (Game.RuntimeData.userGearUsedDict.ContainsKey(data.worldID))
        {
            int jockeyID = Game.RuntimeData.userGearUsedDict[data.worldID];
            HostJockeyData j = null;
            if (Game.RuntimeData.hostJockeyDict.ContainsKey(jockeyID))
            {
                j = Game.RuntimeData.hostJockeyDict[jockeyID];
            }
            if (j != null)
            {
                DialogController.Show(new DialogSetting(Translate.T("dialog.jockey.usedGear", "@name", j.name), Translate.T("keyword.ok")));
            }
        }
        else
        {
            DialogController.Show(new DialogSetting(Translate.T("dialog.jockey.usedGear", "@name", ""), Translate.T("keyword.ok")));
        }
    }

    public void SetupItemDrop()
    {
        ItemDropArea.OnDropIn += OnItemDropIn;
        ItemDropArea.OnDropIn += (dButton, action) =>
        {
            AudioController.PlaySFX(SFX_ID.UI_ItemOn);
        };
    }

    /// <summary>
    /// A stamina item dropped while stamina is full only shows a warning. Otherwise the player is
    /// asked to confirm before the item is used. The local data is the dropped item; this.data is
    /// the jockey.
    /// </summary>
    public void OnItemDropIn(DraggableButton dButton, Action onComplete)
    {
        if (dButton.scrollView == itemScrollView)
        {
            ItemCard shopCard = dButton.GetComponent<ItemCard>();
            if (shopCard != null)
            {
                var data = shopCard.itemData;
                if (this.data.stamina == this.data.maxStamina)
                {
                    WarnMaxStamina();
                }
                else if (data != null)
                {
                    AskUseItem(this.data.ID, data);
                }
            }
        }
    }
    public void WarnMaxStamina()
    {
        DialogController.Show(new DialogSetting(Translate.T("dialog.jockey.staminaFull"), Translate.T("keyword.ok")));
    }

    public void SetupGearScrollView()
    {
        // Both the scroll view and the backing list are cleared first, so that repeated calls do
        // not pile up cards.
        gearScrollView.Clear();
        gearUIComList.Clear();
        // Lists only gears not worn by any jockey. They are sorted by subType, then by ID, so copies
        // of the same gear sit next to each other and gears are grouped by subType.
        var itemList = Game.RuntimeData.userGearDict.Values
                    .Where(gear => Game.RuntimeData.userGearUsedDict.ContainsKey(gear.worldID) == false)
                    .OrderBy(gear => gear.subType).ThenBy(gear => gear.ID).ToList();

        // Walks the sorted list one step past its end and emits one card per run of equal gear
        // IDs, using the run's last item and its length as the count. For IDs [5,5,7]: steps 0 and
        // 1 raise count to 2; at step 2 the ID changes, so a card for the second 5 with count 2 is
        // emitted, count resets to 0 and then rises to 1; step 3 emits a card for 7 with count 1.
        if (itemList.Count != 0)
        {
            var gearId = itemList[0].ID;
            var count = 0;
            var isWeared = false;
            for (var i = 0; i < itemList.Count + 1; i++)
            {
                if (i == itemList.Count || gearId != itemList[i].ID)
                {
                    // i is never 0 here, since the first ID always equals gearId, so i - 1 is a
                    // valid index.
                    var data = itemList[i - 1];

                    var card = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard);
                    card.ScaleTransformTo(0.85f);
                    card.Setup_Draggable(data, gearScrollView);
                    // The card's UIID is the world ID of the run's last item, so dragging the card
                    // works on that copy.
                    card.UIID = data.worldID;

                    card.Setup_ItemCount(count);
                    card.SetupOnHoldDetail();
                    // The flag is set when either equipped slot has the same gear ID as any item
                    // in the run. That blackens the card, and OnGearDropIn then rejects it.
                    if (isWeared)
                    {
                        card.Blacken(true);
                    }

                    gearUIComList.Add(card);
                    if (i < itemList.Count)
                    {
                        gearId = itemList[i].ID;
                        count = 0;
                        isWeared = false;
                    }
                }
                // Runs after a flush, so the first item of a new run is checked against the
                // equipped gears too.
                if (i < itemList.Count)
                {
                    if (isWeared == false)
                    {
                        if (gear1Data != null && gear1Data.ID == itemList[i].ID)
                        {
                            isWeared = true;
                        }
                        if (gear2Data != null && gear2Data.ID == itemList[i].ID)
                        {
                            isWeared = true;
                        }
                    }
                }
                count++;
            }
        }

        gearScrollView.SetupAutoArrangeContainer(gearUIComList);
    }
    /// <summary>
    /// Both equip and unequip send the same request with the gear's world ID. toWear is not passed
    /// on.
    /// </summary>
    public void WearGear(int worldID, bool toWear)
    {
        ChangedGear(worldID);
    }
    /// <summary>
    /// The server reply gives this jockey's worn gear world IDs to ChangedSuccess, or calls
    /// ChangedFail on error.
    /// </summary>
    public void ChangedGear(int gearWorldID)
    {
        var w = new API.Jockey.UseGear(data.ID, gearWorldID, ChangedSuccess, ChangedFail);
        w.Request(true, true);
    }
    /// <summary>
    /// Rebuilds both slots from the server's list in its order; missing entries clear the slot. The
    /// gear list is then rebuilt, because worn gears drop out of it and blackened states change.
    /// </summary>
    public void ChangedSuccess(List<int> usedGearWorldList)
    {
        if (usedGearWorldList.Count > 0)
        {
            gear1Data = Game.RuntimeData.userGearDict[usedGearWorldList[0]];
        }
        else
        {
            gear1Data = null;
        }
        if (usedGearWorldList.Count > 1)
        {
            gear2Data = Game.RuntimeData.userGearDict[usedGearWorldList[1]];
        }
        else
        {
            gear2Data = null;
        }

        SetupGearScrollView();
    }
    /// <summary>
    /// Rolls back the slots changed locally by the drop or tap handlers, rebuilding them from
    /// userGearUsedDict just as Setup does, then refreshes the gear list.
    /// </summary>
    public void ChangedFail()
    {
        var gearWorldIDList = new List<int>();
        foreach (var kv in Game.RuntimeData.userGearUsedDict)
        {
            if (kv.Value == data.ID)
            {
                gearWorldIDList.Add(kv.Key);
            }
        }
        if (gearWorldIDList.Count > 0)
        {
            gear1Data = Game.RuntimeData.userGearDict[gearWorldIDList[0]];
        }
        else
        {
            gear1Data = null;
        }
        if (gearWorldIDList.Count > 1)
        {
            gear2Data = Game.RuntimeData.userGearDict[gearWorldIDList[1]];
        }
        else
        {
            gear2Data = null;
        }

        SetupGearScrollView();
    }


    public void SetupItemScrollView()
    {
        itemScrollView.Clear();
        itemUIComList.Clear();
        // Only health potions are listed, one card per item entry, with its stored count.
        var itemList = Game.RuntimeData.userConsumableItemDict.Values.Where(item => item.type == (int)ConsumableItemType.HealthPotion).ToList();
        foreach (var data in itemList)
        {
            var card = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard);
            card.ScaleTransformTo(0.85f);
            card.Setup_Draggable(data, itemScrollView);

            card.Setup_ItemCount(data.count);
            itemUIComList.Add(card);
        }
        itemScrollView.SetupAutoArrangeContainer(itemUIComList);
    }
    private void AskUseItem(int jockeyID, ConsumableItemData item)
    {
        DialogController.Show(new DialogSetting(Translate.T("dialog.useItem", "@name", item.name), Translate.T("keyword.ok"), () =>
        {
            UseItem(jockeyID, item);
        }, Translate.T("keyword.back"), null));
    }
    /// <summary>
    /// Sends the item ID, not its world ID, along with the jockey ID.
    /// </summary>
    private void UseItem(int jockeyID,ConsumableItemData item)
    {
        var w = new API.Jockey.UseItem(jockeyID, item.ID, UseItemSuccess);
        w.Request(true, true);
    }
    private void UseItemSuccess(HostJockeyData jData)
    {
        // The bar is animated to the new ratio: 30 out of 60 gives 0.5. Data is then replaced so
        // that the later full-stamina check in OnItemDropIn sees the new value. The item list is
        // rebuilt to show the reduced counts.
        staminaBar.ChangeValue((float)jData.stamina / (float)jData.maxStamina, UIProgressBar.DescType.intOverint);
        data = jData;
        DialogController.Show(new DialogSetting(Translate.T("dialog.jockey.staminaRecovered"), Translate.T("keyword.ok")));
        SetupItemScrollView();
        GameFlow.RefreshJockeyView(false);
    }

    /// <summary>
    /// Dims the popup layer over 0.5 seconds while the container scales in. onComplete fires when
    /// the scale animation ends.
    /// </summary>
    public override void Show(Action onComplete)
    {
        Game.GameBase.FadeInBlackAtPopupLayer(0.5f);
        container.ScaleIn(onComplete);
    }

    public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        Game.GameBase.FadeOutBlack();
        container.ScaleOut(onComplete);
    }
}
