/*
 * Shows a popup with one horse's details, and lets the owner feed it, fit or remove accessories,
 * read its race record, open its lineage and retire it. Setup fills every panel from a parameter.
 * LateSetup builds the tabs, and OnChangeTab swaps between the food and accessory scroll views.
 * Drag-and-drop and button events send API requests, and their success callbacks replace the
 * shared data field and redraw the affected widgets. ShowTutorial is called from the show, drop,
 * feed and dismiss hooks, and each call moves the training tutorial forward by one step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HorseInfo_View : View
{
	#region Inner Class
	/// <summary>
	/// Argument for Setup. horseData picks the horse, and isMyHorse decides whether the owner-only
	/// parts are shown: retire, food list, life curve, prize money, records and lineage.
	/// </summary>
	public class parameter
	{
		public Data.HorseData horseData;
		public bool isMyHorse = true;
	}
	#endregion
	public const string skillFace_M = "Icon_SPA_Father";
	public const string skillFace_F = "Icon_SPA_Mother";
	/// <summary>
	/// Fixed multi-line help text. The skill help button shows it both in the tap dialog and in the
	/// hold popup.
	/// </summary>
	public const string skillDescription = "少壯－處於成長期時表現提升" +
										   "\r\n益壽－競賽壽命延長" +
										   "\r\n充沛－增加疲勞度上限" +
										   "\r\n雨鬼－天氣影響程度減低" +
										   "\r\n受鞭－騎師能力加成" +
										   "\r\n競爭－賽事中遇到同等強度的對手時，表現上升" +
										   "\r\n配合－公司騎師策騎時表現提升" +
										   "\r\n溫馴－訓練效果提升" +
										   "\r\n大賽－級際賽表現上升" +
										   "\r\n老將－處於衰退期時表現提升" +
										   "\r\n黑馬－於比賽人氣較低時表現上升" +
										   "\r\n女將－雌馬限定賽事表現上升" +
										   "\r\n中檔－排中檔(5-10)表現上升" +
										   "\r\n外檔－排外檔(11-16)表現上升" +
										   "\r\n穩定－負面狀態影響減低";
	#region Data
	/// <summary>
	/// Current horse. Setup sets it, and FeedSuccess and OnAccessorySuccess replace it with the
	/// server's copy.
	/// </summary>
	public Data.HorseData data;
	public bool isMyHorse;
	#endregion
	#region UI
	// BG
	public UIComponent container;

	// Head
	public TextMesh horseName;
	public HorseMood mood;
	public HorseSex sex;
	public HorseFur fur;
	public GameObject furRoot;

	public TitleIcon title2;
	public GameObject title2Root;
	public TitleIcon title3;
	public GameObject title3Root;

	public TextMesh battleCountLabel;
	public TextMesh battle1stCountLabel;
	public TextMesh battle2ndCountLabel;
	public TextMesh battle3rdCountLabel;

	public UIButton closeButton;
	public UIButton retireButton;

	// Middle
	public TextMesh tiredLabel;
	public UIProgressBar tiredBar;
	public TextMesh tiredDetailLabel;
	public ScrollView foodScrollView;

	/// <summary>
	/// Index of the tab now shown. It starts at 0, so OnChangeTab ignores a first select of tab 0.
	/// </summary>
	private int currentTab;
	public UITabPanel tabPanel;

	// Bottom
	public HorseGrowthType growthType;
	public HorseTrackType trackType;
	public HorseRunType runType;
	public HorseDistanceType distanceType;
	public tk2dSprite skillFact;
	public RacespanCurve lifeCurve;
	public UIProgressBar overallBar;
	public TextMesh speedLabel;
	public UIProgressBar speedBar;
	public Transform speedUpRoot;
	public TextMesh staminaLabel;
	public UIProgressBar staminaBar;
	public Transform staminaUpRoot;
	public TextMesh boostLabel;
	public UIProgressBar boostBar;
	public Transform boostUpRoot;
	public TextMesh gutLabel;
	public UIProgressBar gutBar;
	public Transform gutUpRoot;
	public TextMesh turnLabel;
	public UIProgressBar turnBar;
	public Transform turnUpRoot;
	public TextMesh startLabel;
	public UIProgressBar startBar;
	public Transform startUpRoot;
	public Button skillDescButton;
	// Skill UI
	public UITabButton skill1, skill2, skill3, skill4, skill5, skill6, skill7, skill8, skill9;
	public UITabButton skill10, skill11, skill12, skill13, skill14, skill15;

	// Record
	public TextMesh currencyLabel;
	/// <summary>
	/// HorseData_Record rows for the record scroll view. It is cleared and refilled on each
	/// SetupRecordScrollView.
	/// </summary>
	private List<UIComponent> recordList = new List<UIComponent>();
	public ScrollView recordScrollView;
	public UIButton lineageButton;

	// Accessory
	public ScrollView accessoryScrollView;
	public Button headButton;
	public Transform headRoot;
	public Button noseButton;
	public Transform noseRoot;
	public Button footButton;
	public Transform footRoot;
	/// <summary>
	/// Slot cards made in Setup. The headData, noseData and footData setters use them, so those
	/// setters must not run before Setup creates them.
	/// </summary>
	ItemCard itemHead;
	ItemCard itemNose;
	ItemCard itemFoot;
	Data.ConsumableItemData _headData;
	Data.ConsumableItemData _noseData;
	Data.ConsumableItemData _footData;
	/// <summary>
	/// Setting a slot also updates its card: null hides the card, and any other value shows it and
	/// loads the item into it.
	/// </summary>
	public Data.ConsumableItemData headData
	{
		get
		{
			return _headData;
		}
		set
		{
			_headData = value;
			if (value == null)
			{
				itemHead.gameObject.SetActive(false);
			}
			else
			{
				itemHead.gameObject.SetActive(true);
				itemHead.Setup(value);
			}
		}
	}
	public Data.ConsumableItemData noseData
	{
		get
		{
			return _noseData;
		}
		set
		{
			_noseData = value;
			if (value == null)
			{
				itemNose.gameObject.SetActive(false);
			}
			else
			{
				itemNose.gameObject.SetActive(true);
				itemNose.Setup(value);
			}
		}
	}
	public Data.ConsumableItemData footData
	{
		get
		{
			return _footData;
		}
		set
		{
			_footData = value;
			if (value == null)
			{
				itemFoot.gameObject.SetActive(false);
			}
			else
			{
				itemFoot.gameObject.SetActive(true);
				itemFoot.Setup(value);
			}
		}
	}
	/// <summary>
	/// Cards currently in the accessory scroll view, rebuilt by RefreshAccessoryList.
	/// </summary>
	public List<UIComponent> accessoryList = new List<UIComponent>();

	// Cover
	List<UIComponent> effs = new List<UIComponent>();
	public tk2dSlicedSprite viewCover;
	HouseScene houseScene;
	Button coverButton;
	Camera3Dto2D camera3D;
	#endregion

	public override void Setup (object obj = null)
	{
		// obj must be a parameter. A null or different argument fails here, before anything else
		// is drawn.
		data = ((parameter)obj).horseData;
		isMyHorse = ((parameter)obj).isMyHorse;

		// Head
		closeButton.Setup(() => ViewController.ClosePopupView(), string.Empty);
		if (data == null)
			return;
		TextControl.SetText(horseName, data.name);
		mood.Setup((HorseCondition)data.condition);
		sex.Setup(data.sex);
		fur.Setup(data.color);
		float tired = data.tiredRatio;
		tiredBar.SetProgress(tired, data.tiredness + "%");
		TextControl.SetText(battleCountLabel, "" + data.raceRecord.all);
		TextControl.SetText(battle1stCountLabel, "" + data.raceRecord.win);
		TextControl.SetText(battle2ndCountLabel, "" + data.raceRecord.second);
		TextControl.SetText(battle3rdCountLabel, "" + data.raceRecord.third);

		// Picks the class title by priority. No races gives New, otherwise the first non-empty
		// list among G1, G2 and G3 wins, and a raced horse with none gives Open. Example: all=5,
		// G1 empty, G2 of length 1 shows G2.
		title2Root.gameObject.SetActive(true);
		if (data.raceRecord.all == 0)
		{
			title2.Setup(TitleType.New);
		}
		else if (data.G1.Length > 0)
		{
			title2.Setup(TitleType.G1);
		}
		else if (data.G2.Length > 0)
		{
			title2.Setup(TitleType.G2);
		}
		else if (data.G3.Length > 0)
		{
			title2.Setup(TitleType.G3);
		}
		else
		{
			title2.Setup(TitleType.Open);
		}

		title3Root.gameObject.SetActive(data.title.Length > 0);
		if (data.title.Length > 0)
			title3.Setup(TitleType.Champion3);

		retireButton.gameObject.SetActive(isMyHorse);
		// The handler is attached even when the button is hidden for another player's horse.
		retireButton.Setup(AskRetire, string.Empty);

		// Status
		TextControl.SetText(tiredLabel, Translate.T("keyword.tired"));
		if (isMyHorse)
			RefreshFoodList();

		// Feed
		coverButton = viewCover.GetComponent<Button>();
		coverButton.OnDropIn += FoodDropIn;
		coverButton.OnDropIn += AccessoryDropIn;

		if (isMyHorse)
			lifeCurve.Setup(data.growthChartList, data.raceSpan);

		// Detail
		overallBar.SetProgress(data.overallRatio, DirectionAxis.Horizontal);
		TextControl.SetText(speedLabel, Translate.T("keyword.status.speed"));
		speedBar.SetProgress(data.speedRatio, DirectionAxis.Horizontal);

		TextControl.SetText(staminaLabel, Translate.T("keyword.status.stamina"));
		staminaBar.SetProgress(data.staminaRatio, DirectionAxis.Horizontal);

		TextControl.SetText(boostLabel, Translate.T("keyword.status.boost"));
		boostBar.SetProgress(data.boostRatio, DirectionAxis.Horizontal);

		TextControl.SetText(gutLabel, Translate.T("keyword.status.gut"));
		gutBar.SetProgress(data.gutRatio, DirectionAxis.Horizontal);

		TextControl.SetText(turnLabel, Translate.T("keyword.status.turn"));
		turnBar.SetProgress(data.turnRatio, DirectionAxis.Horizontal);

		TextControl.SetText(startLabel, Translate.T("keyword.status.start"));
		startBar.SetProgress(data.startRatio, DirectionAxis.Horizontal);

		growthType.Setup((GrowthType)data.growth);
		trackType.Setup((TrackType)data.track);
		runType.Setup((RunType)data.runType);
		distanceType.Setup((DistanceType)data.distance);
		// A value of 1 shows the skillFace_M sprite and 2 shows skillFace_F. Any other value hides
		// the icon.
		if (data.skillFact == 1)
			skillFact.SetSprite(skillFace_M);
		else if (data.skillFact == 2)
			skillFact.SetSprite(skillFace_F);
		else
			skillFact.gameObject.SetActive(false);

		// A tap opens a dialog with the full skill text. A hold shows the same text in a popup
		// above the button, and lifting the finger closes that popup.
		skillDescButton.OnTap += () => {
			AudioController.PlaySFX(SFX_ID.UI_Click);
			DialogSetting setting = new DialogSetting();
			setting.title = Translate.T("keyword.horseSkill");
			setting.scrollText = skillDescription;
			setting.AddButton(Translate.T("keyword.ok"), () => {
				DialogController.Close();
			});
			setting.haveCloseButton = true;
			DialogController.Show(setting);
		};
		skillDescButton.OnHold += () => {
			AudioController.PlaySFX(SFX_ID.UI_Click);
			DetailPopup.GetInstance().Setup(skillDescButton.transform, Direction.Up, skillDescription);
		};
		skillDescButton.OnFingerUp += (Vector3 v3) => {
			DetailPopup.GetInstance().Dismiss();
		};

		// Copies data.skill into a list so the Contains checks below work. A null skill array
		// leaves every skill button off.
		List<int> skillList = new List<int>();
		if (data.skill != null)
		{
			foreach(int skill in data.skill)
				skillList.Add(skill);
		}

		// Skill button n stands for skill id n. It gets the Icon_SPSkill_On sprite when skillFactA
		// or skillFactB equals n, and it is switched on when the skill list contains n. Example:
		// skill {3,7} with skillFactA=7 turns on skill3 normally and skill7 with the special
		// sprite.
		skill1.Setup(Translate.T("keyword.horseSkill.1"), null);
		if (data.skillFactA == 1 || data.skillFactB == 1) skill1.onSpriteName = "Icon_SPSkill_On";
		skill1.Switch(skillList.Contains(1), false);

		skill2.Setup(Translate.T("keyword.horseSkill.2"), null);
		if (data.skillFactA == 2 || data.skillFactB == 2) skill2.onSpriteName = "Icon_SPSkill_On";
		skill2.Switch(skillList.Contains(2), false);

		skill3.Setup(Translate.T("keyword.horseSkill.3"), null);
		if (data.skillFactA == 3 || data.skillFactB == 3) skill3.onSpriteName = "Icon_SPSkill_On";
		skill3.Switch(skillList.Contains(3), false);
		
		skill4.Setup(Translate.T("keyword.horseSkill.4"), null); 
		if (data.skillFactA == 4 || data.skillFactB == 4) skill4.onSpriteName = "Icon_SPSkill_On";
		skill4.Switch(skillList.Contains(4), false);
		
		skill5.Setup(Translate.T("keyword.horseSkill.5"), null);
		if (data.skillFactA == 5 || data.skillFactB == 5) skill5.onSpriteName = "Icon_SPSkill_On";
		skill5.Switch(skillList.Contains(5), false);

		skill6.Setup(Translate.T("keyword.horseSkill.6"), null);
		if (data.skillFactA == 6 || data.skillFactB == 6) skill6.onSpriteName = "Icon_SPSkill_On";
		skill6.Switch(skillList.Contains(6), false);

		skill7.Setup(Translate.T("keyword.horseSkill.7"), null);
		if (data.skillFactA == 7 || data.skillFactB == 7) skill7.onSpriteName = "Icon_SPSkill_On";
		skill7.Switch(skillList.Contains(7), false);

		skill8.Setup(Translate.T("keyword.horseSkill.8"), null);
		if (data.skillFactA == 8 || data.skillFactB == 8) skill8.onSpriteName = "Icon_SPSkill_On";
		skill8.Switch(skillList.Contains(8), false);

		skill9.Setup(Translate.T("keyword.horseSkill.9"), null);
		if (data.skillFactA == 9 || data.skillFactB == 9) skill9.onSpriteName = "Icon_SPSkill_On";
		skill9.Switch(skillList.Contains(9), false);

		skill10.Setup(Translate.T("keyword.horseSkill.10"), null);
		if (data.skillFactA == 10 || data.skillFactB == 10) skill10.onSpriteName = "Icon_SPSkill_On";
		skill10.Switch(skillList.Contains(10), false);

		skill11.Setup(Translate.T("keyword.horseSkill.11"), null);
		if (data.skillFactA == 11 || data.skillFactB == 11) skill11.onSpriteName = "Icon_SPSkill_On";
		skill11.Switch(skillList.Contains(11), false);

		skill12.Setup(Translate.T("keyword.horseSkill.12"), null);
		if (data.skillFactA == 12 || data.skillFactB == 12) skill12.onSpriteName = "Icon_SPSkill_On";
		skill12.Switch(skillList.Contains(12), false);

		skill13.Setup(Translate.T("keyword.horseSkill.13"), null);
		if (data.skillFactA == 13 || data.skillFactB == 13) skill13.onSpriteName = "Icon_SPSkill_On";
		skill13.Switch(skillList.Contains(13), false);

		skill14.Setup(Translate.T("keyword.horseSkill.14"), null);
		if (data.skillFactA == 14 || data.skillFactB == 14) skill14.onSpriteName = "Icon_SPSkill_On";
		skill14.Switch(skillList.Contains(14), false);

		skill15.Setup(Translate.T("keyword.horseSkill.15"), null);
		if (data.skillFactA == 15 || data.skillFactB == 15) skill15.onSpriteName = "Icon_SPSkill_On";
		skill15.Switch(skillList.Contains(15), false);

		// Accessory
		itemHead = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, headRoot);
		itemHead.ScaleTransformTo(0.75f);
		itemNose = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, noseRoot);
		itemNose.ScaleTransformTo(0.75f);
		itemFoot = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, footRoot);
		itemFoot.ScaleTransformTo(0.75f);
		headData = null;
		noseData = null;
		footData = null;
		SetupAccessoryEvent();

		headButton.OnDropIn += AccessoryDropIn;
		noseButton.OnDropIn += AccessoryDropIn;
		footButton.OnDropIn += AccessoryDropIn;

		// Record
		TextControl.SetText(currencyLabel, data.prizeMoney + Translate.T("keyword.tenThousand"));
		currencyLabel.gameObject.SetActive(isMyHorse);
		if (isMyHorse)
			SetupRecordScrollView();
		lineageButton.gameObject.SetActive(isMyHorse);
		if (isMyHorse)
			lineageButton.Setup(ShowLineage, string.Empty);

		// Cover
		houseScene = ModelController.Setup<HouseScene>(ModelType.House);
		houseScene.Setup(data.color, data.mark);
	}

	public override void LateSetup ()
	{
		// Tab 0 is status, 1 is record and 2 is accessories. Other players' horses keep only the
		// status tab.
		tabPanel.Setup(OnChangeTab, Translate.T("keyword.status"), Translate.T("keyword.record"), Translate.T("keyword.horseTool_s"));
		if(!isMyHorse)
		{
			tabPanel.HideTab(1);
			tabPanel.HideTab(2);
		}
	}

	public void OnChangeTab(int tabID)
	{
		if (currentTab != tabID)
		{
			// Tab 0 rebuilds the food list, and tab 2 loads the equipped slots and the owned
			// accessory list. Tab 1 changes neither scroll view.
			if (tabID == 0)
			{
				foodScrollView.gameObject.SetActive(true);
				accessoryScrollView.gameObject.SetActive(false);
				RefreshFoodList();
			}
			else if (tabID == 2)
			{
				accessoryScrollView.gameObject.SetActive(true);
				foodScrollView.gameObject.SetActive(false);
				RefreshAccessoryIcon(data.accessoryDict);
				RefreshAccessoryList();
			}
			currentTab = tabID;
		}
	}

	// Food
	void RefreshFoodList()
	{
		foodScrollView.gameObject.SetActive(true);
		accessoryScrollView.gameObject.SetActive(false);
		foodScrollView.Clear();
		List<UIComponent> list = new List<UIComponent>();
		Data.FoodData defaultFood = Game.Database.foodDict[1].Clone();
		ItemCard defaultCard = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, null);
		SetupFoodCard(defaultFood, defaultCard);
		list.Add(defaultCard);

		List<Data.FoodData> foodList = Game.RuntimeData.userfoodDict.Values.OrderByDescending(f => f.rank).ToList();
		foreach (Data.FoodData food in foodList)
		{
			Data.FoodData temp = food;
			ItemCard itemCard = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, null);
			SetupFoodCard(temp, itemCard);
			itemCard.Setup_ItemCount(temp.count);
			list.Add(itemCard);
		}
		foodScrollView.SetupAutoArrangeContainer(list);
	}

	/// <summary>
	/// Makes a card draggable from the food scroll view. Holding it shows the food's effects in a
	/// popup to the card's left, and lifting the finger closes the popup.
	/// </summary>
	void SetupFoodCard(Data.FoodData food, ItemCard itemCard)
	{
		itemCard.ScaleTransformTo(0.75f);
		itemCard.Setup_Draggable(food, foodScrollView);
		itemCard.draggableButton.OnHold += () =>
		{
			ItemPopup popup = ZALLALOR_ResourcesController.Create<ItemPopup>(PrefabID.ItemPopup, null);
			popup.Setup(food.effectDict);
			popup.ScaleTransformTo(1.4f);
			DetailPopup.GetInstance().Setup(itemCard.transform, Direction.Left, popup);
		};
		itemCard.draggableButton.OnFingerUp += (Vector3 pos) =>
		{
			DetailPopup.GetInstance().Dismiss();
		};
	}

	/// <summary>
	/// Runs when any card is dropped on the cover. ShowTutorial goes first because it may move
	/// trainStep to AfterFeed, and that decides which confirm dialog is built below.
	/// </summary>
	void FoodDropIn(DraggableButton button, Action onComplete)
	{
		ShowTutorial();
		ItemCard card = button.GetComponent<ItemCard>();
		if (card != null && card.isFood)
		{
			// Status 1 and status 3 each show a message and stop without feeding.
			if(data.status == 1)
			{
				DialogController.ShowTalk(0, Translate.T("dialog.horse.status.FeedNotTrained"));
				return;
			}
			else if(data.status == 3)
			{
				DialogController.ShowTalk(0, Translate.T("dialog.horse.status.feeded"));
				return;
			}
			Data.FoodData food = card.foodData;
			DialogSetting setting = null;
			// During the tutorial the confirm dialog has only OK, so the player cannot back out of
			// the scripted feed.
			if (TutorialController.trainStep == TutorialController.Step.AfterFeed)
			{
				setting = new DialogSetting(
					Translate.T("ui.confirmUseFood", "@name", food.name),
					Translate.T("keyword.ok"),
					() =>
					{
						Feed(data.ID, food.ID);
					});
			}
			else
			{
				setting = new DialogSetting(
					Translate.T("ui.confirmUseFood", "@name", food.name),
					Translate.T("keyword.ok"),
					() =>
					{
						Feed(data.ID, food.ID);
					},
					Translate.T("keyword.back")
				);
			}
			DialogController.Show(setting);
		}
	}

	/// <summary>
	/// Asks the server to feed one unit of the food. FeedSuccess handles the reply.
	/// </summary>
	void Feed(int horseID, int foodID)
	{
		API.Horse.Feed request = new API.Horse.Feed(horseID, foodID, 1, FeedSuccess);
		request.Request(true);
	}

	/// <summary>
	/// The per-stat change flags must be worked out before data is replaced, because they compare
	/// the old horse with the new one.
	/// </summary>
	void FeedSuccess(Data.HorseData hData)
	{
		AudioController.PlaySFX(SFX_ID.UI_Mail_Get);
		RefreshFoodList();
		bool speedUp = data.speed != hData.speed;
		bool staminaUp = data.stamina != hData.stamina;
		bool boostUp = data.boost != hData.boost;
		bool gutUp = data.gut != hData.gut;
		bool turnUp = data.turn != hData.turn;
		bool startUp = data.start != hData.start;
		data = hData;
		// Stores the new horse in the runtime cache too, so other screens see the fed state.
		Game.RuntimeData.raceHorseDict[hData.ID] = hData;
		lifeCurve.Setup(data.growthChartList, data.raceSpan);
		overallBar.ChangeValue(data.overallRatio, UIProgressBar.DescType.NONE);
		// Speed and stamina bars only animate. Boost, gut, turn and start also spawn an effect,
		// which KillEff removes when that bar's animation ends.
		if (speedUp)
		{
			speedBar.ChangeValue(data.speedRatio, UIProgressBar.DescType.NONE);
		}
		if (staminaUp)
		{
			staminaBar.ChangeValue(data.staminaRatio, UIProgressBar.DescType.NONE);
		}
		if (boostUp)
		{
			UIComponent eff = ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.Vfx_TrainningSkillUp, boostUpRoot);
			effs.Add(eff);
			boostBar.ChangeValue(data.boostRatio, UIProgressBar.DescType.NONE, () =>
				{
					KillEff(eff);
				});
		}
		if (gutUp)
		{
			UIComponent eff = ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.Vfx_TrainningSkillUp, gutUpRoot);
			effs.Add(eff);
			gutBar.ChangeValue(data.gutRatio, UIProgressBar.DescType.NONE, () =>
				{
					KillEff(eff);
				});
		}
		if (turnUp)
		{
			UIComponent eff = ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.Vfx_TrainningSkillUp, turnUpRoot);
			effs.Add(eff);
			turnBar.ChangeValue(data.turnRatio, UIProgressBar.DescType.NONE, () =>
				{
					KillEff(eff);
				});
		}
		if (startUp)
		{
			UIComponent eff = ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.Vfx_TrainningSkillUp, startUpRoot);
			effs.Add(eff);
			startBar.ChangeValue(data.startRatio, UIProgressBar.DescType.NONE, () =>
				{
					KillEff(eff);
				});
		}
		// Starts a looping ping-pong scale tween on every effect still in the list, including any
		// left over from an earlier feed.
		foreach(UIComponent eff in effs)
		{
			GameObject eOBJ = eff.gameObject;
			Common.iTweenChange(eOBJ, 0.5f, 0, 1f, 1.5f, iTween.LoopType.pingPong, (float f)=>{
				eOBJ.transform.localScale = new Vector3(f, f, f);
			}, null);
		}
		tiredBar.ChangeValue(data.tiredRatio, UIProgressBar.DescType.percent);
		mood.Setup((HorseCondition)data.condition);

		GameFlow.RefreshCenterPanel(false);
		ShowTutorial();
	}

	/// <summary>
	/// Takes the effect out of the list and stops its tween. It then shrinks the effect to zero and
	/// destroys its object, unless that object has already been destroyed.
	/// </summary>
	void KillEff(UIComponent eff)
	{
		effs.Remove(eff);
		iTween.Stop(eff.gameObject);
		eff.ScaleFromTo(eff.transform.localScale.x, 0, () => 
			{
				if (eff != null)
				{
					UnityEngine.Object.Destroy(eff.gameObject);
				}
			});
	}

	// Accessory
	void SetupAccessoryEvent()
	{
		// Tapping a filled slot asks for confirmation. OK sends UseAccessory with the equipped
		// item and clears the slot locally. Tapping an empty slot does nothing.
		headButton.OnTap += () => 
		{
			if(headData != null)
			{
				AudioController.PlaySFX(SFX_ID.UI_Click);
				DialogController.Show(new DialogSetting(
					Translate.T("dialog.horse.removeAccessory"),
					Translate.T("keyword.ok"), () => {
						UseAccessory(data.ID, headData); 
						headData = null;
					},
					Translate.T("keyword.back")
				));
			}
		};
		noseButton.OnTap += () => { 
			if(noseData != null)
			{
				AudioController.PlaySFX(SFX_ID.UI_Click);
				DialogController.Show(new DialogSetting(
					Translate.T("dialog.horse.removeAccessory"),
					Translate.T("keyword.ok"), () => {
						UseAccessory(data.ID, noseData);
						noseData = null;
					},
					Translate.T("keyword.back")
				));
			}
		};
		footButton.OnTap += () => { 
			if(footData != null)
			{
				AudioController.PlaySFX(SFX_ID.UI_Click);DialogController.Show(new DialogSetting(
					Translate.T("dialog.horse.removeAccessory"),
					Translate.T("keyword.ok"), () => {
						UseAccessory(data.ID, footData);
						footData = null;
					},
					Translate.T("keyword.back")
				));
			}
		};
	}

	/// <summary>
	/// Lists every owned accessory as a draggable card. Cards whose id is already in the horse's
	/// accessoryDict are darkened, and AccessoryDropIn refuses darkened cards.
	/// </summary>
	void RefreshAccessoryList()
	{
		foodScrollView.gameObject.SetActive(false);
		accessoryScrollView.gameObject.SetActive(true);
		accessoryScrollView.Clear();
		accessoryList.Clear();

		foreach (KeyValuePair<int, Data.ConsumableItemData> pair in Game.RuntimeData.userAccessoryDict)
		{
			Data.ConsumableItemData accessory = pair.Value;
			ItemCard itemCard = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, null);
			itemCard.ScaleTransformTo(0.75f);
			itemCard.Setup_Draggable(accessory, accessoryScrollView);

			if (data.accessoryDict != null && data.accessoryDict.Values.Contains(accessory.ID))
			{
				itemCard.Blacken(true);
			}
			accessoryList.Add(itemCard);
		}
		accessoryScrollView.SetupAutoArrangeContainer(accessoryList);
	}

	/// <summary>
	/// Handles a non-food card dropped on the cover or on any slot button. The item's own subType,
	/// not the drop target, decides its slot once the server replies.
	/// </summary>
	void AccessoryDropIn(DraggableButton button, Action onComplete)
	{
		ItemCard card = button.GetComponent<ItemCard>();
		if (card != null && !card.isFood)
		{
			if (card.isBlack)
			{
				DialogController.Show(new DialogSetting(
					Translate.T("dialog.horse.usedAccessory"),
					Translate.T("keyword.ok")
				));
			}
			else
			{
				Data.ConsumableItemData accessory = card.itemData;
				UseAccessory(data.ID, accessory);
			}
		}
	}

	/// <summary>
	/// Sets a slot for each entry, using the subType of the cloned database item. Slots with no
	/// entry keep whatever they held before.
	/// </summary>
	void RefreshAccessoryIcon(Dictionary<HorseAccessoryType, int> accessoryDict)
	{
		foreach (KeyValuePair<HorseAccessoryType, int> pair in accessoryDict)
		{
			// The dictionary indexer throws if the id is not in the database.
			Data.ConsumableItemData accessory = Game.Database.accessoryDict[pair.Value].Clone();

			if (accessory != null)
			{
				switch ((HorseAccessoryType)(accessory.subType))
				{
					case HorseAccessoryType.Head:
						headData = accessory;
						break;
					case HorseAccessoryType.Nose:
						noseData = accessory;
						break;
					case HorseAccessoryType.Foot:
						footData = accessory;
						break;
				}
			}
		}
	}

	/// <summary>
	/// The same request is used both to equip a dropped item and to remove an equipped one.
	/// OnAccessorySuccess redraws everything from the horse the server returns.
	/// </summary>
	void UseAccessory(int horseID, Data.ConsumableItemData accessory)
	{
		API.Horse.UseAccessory request = new API.Horse.UseAccessory(horseID, accessory.ID, OnAccessorySuccess);
		request.Request(true);
	}
	void OnAccessorySuccess(Data.HorseData newHorse)
	{
		data = newHorse;
		RefreshAccessoryIcon(newHorse.accessoryDict);
		RefreshAccessoryList();
	}

	public void AskRetire()
	{
		DialogController.Show(new DialogSetting(
			Translate.T("dialog.horse.retire", "@name", data.name),
			Translate.T("keyword.ok"), Retire,
			Translate.T("keyword.back")
		));
	}
	public void Retire()
	{
		API.Horse.Retire request = new API.Horse.Retire(data.ID, RetireSuccess);
		request.Request(true);
	}
	/// <summary>
	/// Shows the retired message, refreshes the centre panel and closes this popup.
	/// </summary>
	public void RetireSuccess()
	{
		DialogController.Show(new DialogSetting(
			Translate.T("dialog.horse.retired", "@name", data.name),
			Translate.T("keyword.ok")
		));
		GameFlow.RefreshCenterPanel(true);
		ViewController.ClosePopupView(viewIdentifier);
	}

	// Record
	public void SetupRecordScrollView()
	{
		recordScrollView.Clear();
		recordList.Clear();

		for (int i = 0; i < data.G1.Length; i++)
		{
			if (Game.Database.g1GalaryDict.ContainsKey(data.G1[i]))
			{
				HorseData_Record record = ZALLALOR_ResourcesController.Create<HorseData_Record>(PrefabID.HorseData_Record, null);
				record.Setup(i, Game.Database.g1GalaryDict[data.G1[i]], RaceType.G1);
				recordList.Add(record);
			}
		}
		for (int i = 0; i < data.G2.Length; i++)
		{
			if (Game.Database.g2GalaryDict.ContainsKey(data.G2[i]))
			{
				HorseData_Record record = ZALLALOR_ResourcesController.Create<HorseData_Record>(PrefabID.HorseData_Record, null);
				record.Setup(i, Game.Database.g2GalaryDict[data.G2[i]], RaceType.G2);
				recordList.Add(record);
			}
		}
		for (int i = 0; i < data.G3.Length; i++)
		{
			if (Game.Database.g3GalaryDict.ContainsKey(data.G3[i]))
			{
				HorseData_Record record = ZALLALOR_ResourcesController.Create<HorseData_Record>(PrefabID.HorseData_Record, null);
				record.Setup(i, Game.Database.g3GalaryDict[data.G3[i]], RaceType.G3);
				recordList.Add(record);
			}
		}
		for (int i = 0; i < data.openRaceRecord.Length; i++)
		{
			if (Game.Database.openGalaryDict.ContainsKey(data.openRaceRecord[i]))
			{
				HorseData_Record record = ZALLALOR_ResourcesController.Create<HorseData_Record>(PrefabID.HorseData_Record, null);
				record.Setup(i, Game.Database.openGalaryDict[data.openRaceRecord[i]], RaceType.Open);
				recordList.Add(record);
			}
		}
		for (int i = 0; i < data.newRaceRecord.Length; i++)
		{
			if (Game.Database.newGalaryDict.ContainsKey(data.newRaceRecord[i]))
			{
				HorseData_Record record = ZALLALOR_ResourcesController.Create<HorseData_Record>(PrefabID.HorseData_Record, null);
				record.Setup(i, Game.Database.newGalaryDict[data.newRaceRecord[i]], RaceType.New);
				recordList.Add(record);
			}
		}

		ScrollView.Setting setting = new ScrollView.Setting();
		setting.space = 0;
		setting.itemList = recordList;
		recordScrollView.Setup(setting);
	}

	public void ShowLineage()
	{
		// Fades the 3D view in and turns the camera off before opening the lineage popup. Closing
		// the popup fades the camera out and turns it back on.
		camera3D.FadeIn(()=>
		{
			camera3D.Deactivate();
			ViewController.ShowPopupView(ViewIdentifier.HorseLineage_View, new HorseLineage_View.Parameter()
			                             {
				lineage = data.pedigree,
				onClose = ()=>
				{
					camera3D.FadeOut();
					camera3D.Activate();
				}
			});
		});
	}


	#region Show & Dismiss
	public override void Show (Action onComplete)
	{
		Game.GameBase.FadeInBlackAtPopupLayer(0.5f);
		container.ScaleIn(onComplete); 
	}

	public override void AfterShow ()
	{
		// Changes the cover's world position into UI-root local space, then moves the origin from
		// the root's centre to its corner. Example: a 1280x720 root with the cover at (-100, 50)
		// gives (540, 410).
		Vector3 tempPos = Game.GameBase.GetUIRoot_T().InverseTransformPoint(viewCover.transform.position);
		tempPos.x += Game.GameBase.GetUIRoot_T().rect.width / 2;
		tempPos.y += Game.GameBase.GetUIRoot_T().rect.height / 2;
		camera3D = Game.GameBase.instance.camera3Dto2D;
		// Renders the 3D horse into the cover's area on the popup layer, then plays the horse
		// sound once the fade-out ends.
		camera3D.Setup(tempPos, viewCover.dimensions, GameLayer.PopUpLayer);
		camera3D.FadeOut(ZALLALOR_Common.PlayHorseSFX);
		ShowTutorial();
	}

	public override void Dismiss (Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
	{
		// The scene teardown, the black fade and the container scale-out all wait until the camera
		// has faded in. onComplete runs last.
		GameFlow.GetGift(ViewIdentifier.HorseInfo_View);
		camera3D.FadeIn(()=>
		{
			ModelController.Clear();
            ModelController.DisableHpHorse();
			camera3D.Deactivate();

			Game.GameBase.FadeOutBlack();
			container.ScaleOut(onComplete);
		});
	}

	public override void AfterDismiss ()
	{
		ShowTutorial();
	}
    /// <summary>
    /// Advances the training tutorial by one step per call. AfterShow goes from ClickHorseToFeed to
    /// ConfirmFeed, a food drop from ConfirmFeed to AfterFeed, FeedSuccess from AfterFeed to
    /// Feeded, and AfterDismiss from Feeded to GoToRace. Any other step does nothing.
    /// </summary>
    public void ShowTutorial()
    {
		switch (TutorialController.trainStep)
		{
			case TutorialController.Step.ClickHorseToFeed:
				TutorialMaskGenerator.DisableMask();
				iTouch.tapEnable = false;

				// Blocks taps and animates a finger 150 units upward from the first user food
				// card. It is pulled 2000 units toward the camera so it draws in front.
				Vector3 fromPos = foodScrollView.GetContainList<ItemCard>()[1].transform.position; // itemcard 滾輪位置
				Vector3 toPos = fromPos + new Vector3(0, 150, 0);
				fromPos.z -= 2000;
				toPos.z = fromPos.z;
				Finger.MoveFromTo(fromPos, toPos);
				TutorialController.trainStep = TutorialController.Step.ConfirmFeed;
				break;
			case TutorialController.Step.ConfirmFeed:
				iTouch.tapEnable = true;
				Finger.Disable();
				TutorialController.trainStep = TutorialController.Step.AfterFeed;
				break;
			case TutorialController.Step.AfterFeed:
				// After the talk closes, a full-screen mask leaves only the close button
				// reachable.
				DialogController.ShowTalk(0, Translate.T("secretary.tutorial.022", "@name", data.name), () =>
					{
						TutorialMaskGenerator.CreateFullScreen(closeButton.button.GetCenterBaseRect()); // close
					});
				TutorialController.trainStep = TutorialController.Step.Feeded;
				break;
			case TutorialController.Step.Feeded:
				TutorialMaskGenerator.DisableMask();
				List<string> script = new List<string>();
				script.Add(Translate.T("secretary.tutorial.023"));
				DialogController.ShowTalk(0, script, () =>
				{
					TutorialMaskGenerator.CreateFullScreen(ViewController.GetStaticView<Train_Bottom_View>(ViewIdentifier.Train_Bottom_View).backButton.button.GetCenterBaseRect()); // back
					TutorialController.trainStep = TutorialController.Step.GoToRace;
				});
				break;
		}
    }
	#endregion
}
