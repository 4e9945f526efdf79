/*
 * Lets the player choose a race and a jockey for one horse and then requests a match. PreSetup
 * loads every race list through Api_RaceList and calls onComplete only after they are stored, so
 * Setup and the tab panels built in LateSetup read filled lists. The view has two steps: in
 * SelectRace tabbed scroll lists of RaceOption items are shown; tapping one stores selectedRace
 * and ChangeStep moves the arrow and opens the jockey list, the chosen race card and the sun and
 * rain options. Confirm checks the choices, may ask to confirm a paid guest jockey, and Match
 * sends the request and opens Bet_View with the returned horses. On a first visit (firstInRace 0)
 * a tutorial path uses the new-race tab and two fixed guest jockeys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Race_View : View
{
	/// <summary>
	/// Current stage of the selection, kept in currentStep and changed only through ChangeStep.
	/// </summary>
	public enum Step
	{
		SelectRace,
		SelectJockey
	}

	/// <summary>
	/// Local y of the arrow for each step, used by the tweens in ChangeStep.
	/// </summary>
	private const float arrowPosRace = 0f;
	private const float arrowPosJockey = 162f;

	public Data.HorseData horseData;

	public HorseInfoPanel hInfoPanel;

	public UITabPanel raceTabPanel;
	public GameObject arrow;

	public UITabPanel raceRegularTabPanel;
	public ScrollView raceRegularScrollView;
	/// <summary>
	/// RaceOption items now shown in the regular scroll view; replaced on every tab switch and read
	/// by SetupRaceOption.
	/// </summary>
	private List<UIComponent> regularRaceList = new List<UIComponent>();

	public UITabPanel raceOtherTabPanel;
	public ScrollView raceOtherScrollView;
	private List<UIComponent> otherRaceList = new List<UIComponent>();

	public UIComponent eventIcon;

	public Transform jockeyRoot;
	/// <summary>
	/// One RaceOption under raceOptionRoot that shows the chosen race during the jockey step; its
	/// back action returns to race selection.
	/// </summary>
	private RaceOption selectedRaceOption;
	public Transform raceOptionRoot;
	public ScrollView jockeyScrollView;

	public UIButton confirmButton;
	public TextMesh apCostLabel;

	public Transform dollRoot;
	public Transform sunRoot;
	public TextMesh sunNameLabel;
	public TextMesh sunNumLabel;
	public UITabButton sunButton;
	/// <summary>
	/// useSun and useRain are kept mutually exclusive by OnSelectSunDoll and OnSelectRainDoll, and
	/// Confirm turns them into the tool value.
	/// </summary>
	public bool useSun;
	public Transform rainRoot;
	public TextMesh rainNameLabel;
	public TextMesh rainNumLabel;
	public UITabButton rainButton;
	public bool useRain;

	public Step currentStep;
	private Data.RaceData selectedRace;
	private Data.JockeyBaseData selectedJockey;

	/// <summary>
	/// Set in PreSetup and ShowTutorial when firstInRace is 0; it selects the tutorial race tab and
	/// jockeys and hides the event icon.
	/// </summary>
	private bool firstTutor;

	private List<Data.RaceData> G1List = new List<Data.RaceData>();
	private List<Data.RaceData> G2List = new List<Data.RaceData>();
	private List<Data.RaceData> G3List = new List<Data.RaceData>();
	private List<Data.RaceData> newRaceList = new List<Data.RaceData>();
	private List<Data.RaceData> openRaceList = new List<Data.RaceData>();
	private List<Data.RaceData> friendRaceList = new List<Data.RaceData>();
	private List<Data.RaceData> challengeRaceList = new List<Data.RaceData>();
	private List<Data.RaceData> masterRaceList = new List<Data.RaceData>();
	private List<Data.RaceData> eventRaceList = new List<Data.RaceData>();

	public override void PreSetup(Action onComplete = null)
	{
		if(PlayerPrefController.firstInRace == 0)
		{
			firstTutor = true;
		}

		// The result callback replaces all nine lists and then calls onComplete directly, so
		// callers of PreSetup must pass a callback.
		API.Race.Api_RaceList api = new API.Race.Api_RaceList(
			(API.Race.Api_RaceList.RaceCollection result) =>
			{
				G1List = result.G1Race;
				G2List = result.G2Race;
				G3List = result.G3Race;
				newRaceList = result.newRace;
				openRaceList = result.openRace;
				friendRaceList = result.friendRace;
				challengeRaceList = result.challengeRace;
				masterRaceList = result.masterRace;
				eventRaceList = result.eventRace;

				onComplete();
			}
		);

		api.Request(true, true);
	}

	public override void Setup (System.Object obj = null)
	{
		// obj is cast to HorseData, so any other type throws here.
		horseData = (Data.HorseData)obj;

		hInfoPanel.Setup( horseData );

		// Tutorial opens index 4 (the new-race list); otherwise index 0 (G1).
		if(firstTutor)
		{
			SetupRegularRaceList(4);
		}
		else
		{
			SetupRegularRaceList(0);
		}


		// The bobbing icon appears only when one of the other-tab lists has entries and the
		// tutorial is not running; it ping-pongs 20 units to the right every 0.5 s.
		if(eventRaceList.Count > 0 || masterRaceList.Count > 0 ||
		   challengeRaceList.Count > 0 || friendRaceList.Count > 0)
		{
			if(!firstTutor)
			{
				eventIcon.gameObject.SetActive(true);

				iTween.MoveTo( eventIcon.gameObject, iTween.Hash( "x", eventIcon.transform.localPosition.x + 20f, "islocal", true,
				                                                 "looptype", iTween.LoopType.pingPong, "time", 0.5f ) );
			}
			else
			{
				eventIcon.gameObject.SetActive(false);
			}
		}
		else
		{
			eventIcon.gameObject.SetActive(false);
		}

		// Race card for the jockey step; its select button, remark and event parts are hidden.
		selectedRaceOption = ZALLALOR_ResourcesController.Create<RaceOption>( PrefabID.RaceOption, raceOptionRoot );
		selectedRaceOption.HideSelectButton();

		selectedRaceOption.omitRemark = true;
		selectedRaceOption.omitEvent = true;

		SetupJockeyList();

		confirmButton.Setup( Confirm, Translate.T("ui.race.confirmRace") );

		// Sun controls are shown only when the user owns consumable 47, the same value Confirm
		// sends as the sun tool.
		if(Game.RuntimeData.userConsumableItemDict.ContainsKey(47))
		{
			Data.ConsumableItemData data = Game.RuntimeData.userConsumableItemDict[47];

			sunRoot.gameObject.SetActive(true);

			TextControl.SetText( sunNameLabel, data.name );
			TextControl.SetText( sunNumLabel, "x" + data.count );

			sunButton.Setup(Translate.T("keyword.use"), Translate.T("keyword.notUse"),
			                (bool on) => 
			                {
				OnSelectSunDoll(on);
			}
			                );

			sunButton.Switch();
		}
		else
		{
			sunRoot.gameObject.SetActive(false);
		}

		// Rain controls follow the same pattern for consumable 48, the rain tool value.
		if(Game.RuntimeData.userConsumableItemDict.ContainsKey(48))
		{
			Data.ConsumableItemData data = Game.RuntimeData.userConsumableItemDict[48];
			
			rainRoot.gameObject.SetActive(true);
			
			TextControl.SetText( rainNameLabel, data.name );
			TextControl.SetText( rainNumLabel, "x" + data.count );
			
			rainButton.Setup(Translate.T("keyword.use"), Translate.T("keyword.notUse"),
			                 (bool on) => 
			                 {
				OnSelectRainDoll(on);
			}
			                 );
			
			rainButton.Switch();
		}
		else
		{
			rainRoot.gameObject.SetActive(false);
		}

		AudioController.PlayBGM(BGM_ID.BGM_Race_Scene);
	}

	/// <summary>
	/// Tab label order must match the switch indices: regular tabs G1, G2, G3, open, new map to 0
	/// to 4 and other tabs friend, challenge, master, event map to 0 to 3. Jockey and doll panels
	/// stay hidden until the jockey step; in the tutorial the regular panel is moved to tab 4.
	/// </summary>
	public override void LateSetup()
	{
		raceRegularTabPanel.Setup( (int i) => {
			SetupRegularRaceList(i);
		}
		                          , Translate.T("keyword.G1"), Translate.T("keyword.G2"), Translate.T("keyword.G3"), Translate.T("keyword.race.open"), Translate.T("keyword.race.new") );
		
		raceOtherTabPanel.Setup( (int i) => {
			SetupOtherRaceList(i);
		}
		                        , Translate.T("keyword.race.friend"), Translate.T("keyword.race.challenge"), Translate.T("keyword.race.master"), Translate.T("keyword.race.event") );
		
		raceTabPanel.Setup( OnSwitchMainTab, Translate.T("keyword.race.regular"), Translate.T("keyword.other") );

		jockeyRoot.gameObject.SetActive(false);
		dollRoot.gameObject.SetActive(false);

		if(firstTutor)
		{
			raceRegularTabPanel.OnSwitch(4, false);
		}
	}

	/// <summary>
	/// Replaces the regular scroll contents with one RaceOption per race in the chosen list; a
	/// tabID outside 0 to 4 leaves the empty list and only clears the view. When the scroll view
	/// finishes its setup, every item gets SetupRectT and then onComplete runs.
	/// </summary>
	private void SetupRegularRaceList(int tabID, Action onComplete = null)
	{
		List<Data.RaceData> list = new List<Data.RaceData>();

		switch(tabID)
		{
		case 0:
			list = G1List;
			break;
		case 1:
			list = G2List;
			break;
		case 2:
			list = G3List;
			break;
		case 3:
			list = openRaceList;
			break;
		case 4:
			list = newRaceList;
			break;
		}

		raceRegularScrollView.Clear();

		// A fresh list, so SetupRaceOption touches only this tab's items.
		regularRaceList = new List<UIComponent>();
		
		for(int i = 0; i < list.Count; i++)
		{
			RaceOption container = ZALLALOR_ResourcesController.Create<RaceOption>( PrefabID.RaceOption, null);
			// container is declared inside the loop, so each tap closure refers to its own item
			// and stores that item's race.
			container.Setup( list[i], null, () => {
				selectedRace = container.data;
				OnSelectRace();
			});
			regularRaceList.Add(container);
		}
	
		ScrollView.Setting setting = new ScrollView.Setting();
		setting.itemList = regularRaceList;
		setting.onComplete = () => {
			SetupRaceOption();

			if(onComplete != null)
			{
				onComplete();
			}
		};

		setting.space = 15f;
		raceRegularScrollView.Setup( setting );
	}

	/// <summary>
	/// Same as SetupRegularRaceList for the four other-race tabs, filling otherRaceList and
	/// otherRaceScrollView.
	/// </summary>
	private void SetupOtherRaceList(int tabID, Action onComplete = null)
	{
		List<Data.RaceData> list = new List<Data.RaceData>();
		
		switch(tabID)
		{
		case 0:
			list = friendRaceList;
			break;
		case 1:
			list = challengeRaceList;
			break;
		case 2:
			list = masterRaceList;
			break;
		case 3:
			list = eventRaceList;
			break;
		}

		raceOtherScrollView.Clear();

		otherRaceList = new List<UIComponent>();
		
		for(int i = 0; i < list.Count; i++)
		{
			RaceOption container = ZALLALOR_ResourcesController.Create<RaceOption>( PrefabID.RaceOption, null);
			container.Setup( list[i], null, () => {
				selectedRace = container.data;
				OnSelectRace();
			});
			otherRaceList.Add(container);
		}
		
		ScrollView.Setting setting = new ScrollView.Setting();
		setting.itemList = otherRaceList;
		setting.onComplete = () => {
			SetupOtherRaceOption();

			if(onComplete != null)
			{
				onComplete();
			}
		};
		
		setting.space = 15f;
		raceOtherScrollView.Setup( setting );
	}

	private void OnSwitchMainTab(int i)
	{
		if(i == 0)
		{
			// Switching main tabs opens the G1 list on the regular side and index 2 (master list)
			// on the other side.
			raceRegularTabPanel.OnSwitch(0, true);
		}
		else
		{
			raceOtherTabPanel.OnSwitch(2, true);
		}
	}

	/// <summary>
	/// Rebuilds the jockey cards. In the tutorial only guest jockeys 21 and 10 are added, and a
	/// missing key throws. Otherwise every host jockey is added, then guest jockeys, of which only
	/// ID 21 remains when showGuest is false. Each card selects on tap and opens an info popup on
	/// hold; the host popup opens with canEdit false.
	/// </summary>
	public void SetupJockeyList(bool showGuest = true)
	{
		jockeyScrollView.Clear();

		List<UIComponent> allJockeyList = new List<UIComponent>();

		if(firstTutor)
		{
			JockeyCard joe = ZALLALOR_ResourcesController.Create<JockeyCard>( PrefabID.JockeyCard, null );
			joe.Setup( Game.RuntimeData.guestJockeyDict[21], true );
			joe.ScaleTransformTo( new Vector2(0.8f,0.8f));
			// Base data is copied to a local so each closure keeps this card's data.
			Data.JockeyBaseData joeBaseData = joe.baseData;
			joe.button.OnTap += () =>
			{
				OnSelectJockey( joeBaseData );
			};
			joe.button.OnHold += () =>
			{
				ViewController.ShowPopupView(ViewIdentifier.JockeyInfo_Guest_View, 
				                             (Data.GuestJockeyData)joeBaseData);
			};
			
			allJockeyList.Add( joe );

			JockeyCard sam = ZALLALOR_ResourcesController.Create<JockeyCard>( PrefabID.JockeyCard, null );
			sam.Setup( Game.RuntimeData.guestJockeyDict[10], true );
			sam.ScaleTransformTo( new Vector2(0.8f,0.8f));
			Data.JockeyBaseData samBaseData = sam.baseData;
			sam.button.OnTap += () =>
			{
				OnSelectJockey( samBaseData );
			};
			sam.button.OnHold += () =>
			{
				ViewController.ShowPopupView(ViewIdentifier.JockeyInfo_Guest_View, 
				                             (Data.GuestJockeyData)samBaseData);
			};
			
			allJockeyList.Add( sam );

		}
		else
		{
			foreach(Data.HostJockeyData joData in Game.RuntimeData.hostJockeyDict.Values)
			{
				JockeyCard jCard = ZALLALOR_ResourcesController.Create<JockeyCard>( PrefabID.JockeyCard, null );
				jCard.Setup( joData );
				jCard.ScaleTransformTo( new Vector2(0.8f,0.8f));
				Data.JockeyBaseData jBaseData = jCard.baseData;
				jCard.button.OnTap += () =>
				{
					OnSelectJockey( jBaseData );
				};
				jCard.button.OnHold += () =>
				{
					ViewController.ShowPopupView( ViewIdentifier.JockeyInfo_Host_View, 
					                             new JockeyInfo_View.Parameter()
					                             {
						canEdit = false,
						jockeyData = (Data.HostJockeyData)jBaseData
					} );
				};
				
				allJockeyList.Add( jCard );
			}
			
			foreach(Data.GuestJockeyData juData in Game.RuntimeData.guestJockeyDict.Values)
			{
				if(showGuest || juData.ID == 21)
				{
					JockeyCard jCard = ZALLALOR_ResourcesController.Create<JockeyCard>( PrefabID.JockeyCard, null );
					jCard.Setup(juData, true);
					jCard.ScaleTransformTo( new Vector2(0.8f,0.8f));
					Data.JockeyBaseData jBaseData = jCard.baseData;
					jCard.button.OnTap += () =>
					{
						OnSelectJockey( jBaseData );
					};
					jCard.button.OnHold += () =>
					{
						ViewController.ShowPopupView(ViewIdentifier.JockeyInfo_Guest_View, 
						                             (Data.GuestJockeyData)jBaseData);
					};
					
					allJockeyList.Add( jCard );
				}
			}
		}

		jockeyScrollView.SetupAutoArrangeContainer( allJockeyList );
	}

	/// <summary>
	/// Runs after the regular scroll view has finished its setup.
	/// </summary>
	private void SetupRaceOption()
	{
		foreach(RaceOption option in regularRaceList)
		{
			option.SetupRectT();
		}
	}

	private void SetupOtherRaceOption()
	{
		foreach(RaceOption option in otherRaceList)
		{
			option.SetupRectT();
		}
	}

	private void OnSelectRace()
	{
		ChangeStep(Step.SelectJockey);
	}

	/// <summary>
	/// The race is cleared in either step, but the step only changes back when the jockey step is
	/// active.
	/// </summary>
	private void OnBackToSelectRace()
	{
		selectedRace = null;

		if(currentStep == Step.SelectJockey)
		{
			ChangeStep(Step.SelectRace);
		}
	}

	/// <summary>
	/// Tapping a different jockey selects it and darkens every card whose type and ID do not both
	/// match; tapping the selected jockey again clears the choice and undarkens all cards.
	/// </summary>
	private void OnSelectJockey(Data.JockeyBaseData jockey)
	{
		if(selectedJockey == null || selectedJockey.ID != jockey.ID)
		{
			selectedJockey = jockey;
			List<JockeyCard> cardList = jockeyScrollView.GetContainList<JockeyCard>();
			
			foreach(JockeyCard card in cardList)
			{
				card.Blacken( !(card.baseData.type == jockey.type && card.baseData.ID == jockey.ID ) );
			}
		}
		else
		{
			selectedJockey = null;

			DeselectJockey();
		}
	}

	private void DeselectJockey()
	{
		List<JockeyCard> cardList = jockeyScrollView.GetContainList<JockeyCard>();

		foreach(JockeyCard card in cardList)
		{
			card.Blacken( false );
		}
	}

	/// <summary>
	/// For SelectRace coming back from the jockey step, the arrow returns, the main tabs are
	/// re-enabled and tab 0 opened after the 0.3 s tween, and the jockey choice is cleared. For
	/// SelectJockey the tabs are disabled at once and the panel is filled only after the arrow
	/// tween ends.
	/// </summary>
	private void ChangeStep(Step step)
	{
		switch(step)
		{
		case Step.SelectRace:
			if(currentStep == Step.SelectJockey)
			{
				iTween.MoveTo( arrow, iTween.Hash( "time", 0.3f, "y", arrowPosRace, "islocal", true, "easetype", iTween.EaseType.easeOutBack,
				                                  "oncomplete", (System.Action<System.Object>)((newVal) => {

					raceTabPanel.SwitchAll(true);
					raceTabPanel.OnSwitch(0, false);
					
				})));

				selectedJockey = null;
				DeselectJockey();
			}

			jockeyRoot.gameObject.SetActive(false);
			dollRoot.gameObject.SetActive(false);

			eventIcon.gameObject.SetActive(true);
			
			break;
			
		case Step.SelectJockey:
			raceTabPanel.SwitchAll(false);

			iTween.MoveTo( arrow, iTween.Hash( "time", 0.3f, "y", arrowPosJockey, "islocal", true, "easetype", iTween.EaseType.easeOutBack,
			                                  "oncomplete", (System.Action<System.Object>)((newVal) => {
				
				jockeyRoot.gameObject.SetActive(true);

				selectedRaceOption.Setup( selectedRace, OnBackToSelectRace );

				// The card's rect and auto-fill setup is deferred to the end of the frame through
				// RunWhenEndOfFrame.
				selectedRaceOption.RunWhenEndOfFrame( () =>  {

					selectedRaceOption.SetupRectT();

					selectedRaceOption.background.GetComponent<AutoFill_Sprite>()._Setup();
					selectedRaceOption.GetComponent<AutoFill_BoxCollider>().Setup();

				} );

				// AP cost is shown negated, e.g. costAP 10 displays as "-10".
				TextControl.SetText( apCostLabel, "" + -1 * selectedRace.costAP );

				dollRoot.gameObject.SetActive(true);
				eventIcon.gameObject.SetActive(false);

				// Race type 8 rebuilds the list with showGuest false, keeping host jockeys and
				// guest 21 only.
				if(selectedRace.type == 8)
				{
					SetupJockeyList(false);
				}
				else
				{
					SetupJockeyList();
				}
			})));

			break;
		}

		// Set at once, while the arrow tween still runs, so OnExitClicked during the animation
		// already sees the new step.
		currentStep = step;

	}

	/// <summary>
	/// Turning the sun on while rain is on clears useRain and switches the rain button off; turning
	/// it off only clears useSun.
	/// </summary>
	public void OnSelectSunDoll(bool on)
	{
		if(on && useRain)
		{
			useRain = false;
			rainButton.Switch(false, false);
		}

		useSun = on;
	}

	public void OnSelectRainDoll(bool on)
	{
		if(on && useSun)
		{
			useSun = false;
			sunButton.Switch(false, false);
		}

		useRain = on;
	}

	/// <summary>
	/// Checks the race first, then the jockey, and shows a warning dialog for the first one
	/// missing. tool is 0 with no weather item.
	/// </summary>
	public void Confirm()
	{
		if(selectedRace == null)
		{
			DialogController.Show(new DialogSetting( Translate.T("ui.race.warnSelectRace"), Translate.T("keyword.ok") ));
		}
		else if(selectedJockey == null)
		{
			DialogController.Show(new DialogSetting( Translate.T("ui.race.warnSelectJockey"), Translate.T("keyword.ok") ));
		}
		else
		{
			int tool = 0;
			
			if(useSun)
			{
				tool = 47;//sun doll type
			}
			else if(useRain)
			{
				tool = 48;//rain doll type
			}
			
			// The exact-type check takes only GuestJockeyData; any other type goes to the host
			// branch and is cast to HostJockeyData.
			if(selectedJockey.GetType() == typeof(Data.GuestJockeyData))
			{
				Data.GuestJockeyData guestJockeyData = (Data.GuestJockeyData)selectedJockey;

				// A guest with a cost above zero needs the dialog's OK before Match runs; free
				// guests match at once.
				if(guestJockeyData.cost > 0)
				{
					DialogController.Show( 
						new DialogSetting( 
						Translate.T("dialog.race.PaidJockeyConfirm", new object[]{"@num", guestJockeyData.cost, "@name", guestJockeyData.name}),
						Translate.T("keyword.ok"),
						() => Match(horseData.ID, selectedRace.raceID, selectedJockey.ID, tool), Translate.T("keyword.back"))
					                     );
				}
				else
				{
					Match(horseData.ID, selectedRace.raceID, selectedJockey.ID, tool);
				}
			}
			else
			{
				Data.HostJockeyData hostJockeyData = (Data.HostJockeyData)selectedJockey;

				// A host jockey with stamina of zero or less is blocked with a dialog and no
				// request is sent.
				if(hostJockeyData.stamina <= 0)
				{
					DialogController.Show( Translate.T("dialog.race.JockeyStaminaExhaust") );
				}
				else
				{
					Match(horseData.ID, selectedRace.raceID, selectedJockey.ID, tool);
				}
			}
		}
	}

	/// <summary>
	/// currentRace is set before the request; Dismiss clears it unless the next view is Bet_View.
	/// The response's attending horses go to Bet_View along with the horse, jockey and race held in
	/// the fields when the response arrives.
	/// </summary>
	public void Match(int horseID, int raceID, int jockeyID, int tool)
	{
		Game.RuntimeData.currentRace = selectedRace;

		API.Race.Api_RaceMatch api = new API.Race.Api_RaceMatch(
			horseID, 
			raceID, 
			jockeyID, 
			tool,
			(Dictionary<int, Data.AttendHorse> horseDict) =>
			{
				ShowGamePlayStartView(horseData, selectedJockey, selectedRace, horseDict);
			});

		api.Request(true, true);
	}

	public void ShowGamePlayStartView(Data.HorseData in_horse, Data.JockeyBaseData in_jockeyData, Data.RaceData in_raceData, 
	                                  Dictionary<int, Data.AttendHorse> in_horseDict)
	{
		ViewController.Show(ViewIdentifier.Bet_View, new Bet_View.Parameter()
		                    { 
			horseData = in_horse, jockeyData = in_jockeyData, raceData = in_raceData, horseDict = in_horseDict
		});
	}

	public override void Show(System.Action onComplete = null)
	{
		// Hides every static view except user info and header buttons, then sets the header icon
		// to x.
		ViewController.WalkOutAllStaticView_Exclude( new ViewIdentifier[]
		                                            {
			ViewIdentifier.MainMenu_UserInfo_View,
			ViewIdentifier.MainMenu_HeaderButton_View
		} );
		
		ViewController.GetStaticView<MainMenu_HeaderButton_View>(ViewIdentifier.MainMenu_HeaderButton_View).Change( MainMenu_HeaderButton_View.IconType.x, false );

		WalkInFromBottom(onComplete);
	}

	public override void AfterShow()
	{
		ShowTutorial();
	}

	public override void Dismiss (System.Action onComplete, ViewIdentifier nextViewID)
	{
		// Going on to Bet_View keeps currentRace and the static views hidden; any other target
		// clears currentRace, brings the static views back and restores the gear icon.
		if(nextViewID == ViewIdentifier.Bet_View)
		{
			WalkOut(onComplete);
		}
		else
		{
			Game.RuntimeData.currentRace = null;
			ViewController.WalkInAllStaticView_Exclude( new ViewIdentifier[]
			                                           {
				ViewIdentifier.MainMenu_UserInfo_View,
				ViewIdentifier.MainMenu_HeaderButton_View
			} );
			
			ViewController.GetStaticView<MainMenu_HeaderButton_View>(ViewIdentifier.MainMenu_HeaderButton_View).Change( MainMenu_HeaderButton_View.IconType.gear, false );

			WalkOut(onComplete);
		}
	}

	public void OnExitClicked()
	{
		// In the race step the exit leaves the view; in the jockey step it only returns to race
		// selection.
		if(currentStep == Step.SelectRace)
		{
			ViewController.Show(ViewIdentifier.NONE);
		}
		else
		{
			OnBackToSelectRace();
		}
	}

	/// <summary>
	/// firstInRace advances 0 to 1 on the first visit, with the intro talk and the tutorial race
	/// step set to BeforeRace, then 1 to 2 on the next visit with a second talk; at 2 or above
	/// nothing happens.
	/// </summary>
	public void ShowTutorial()
	{
		if(PlayerPrefController.firstInRace == 0)
		{
			firstTutor = true;
			PlayerPrefController.firstInRace = 1;

			Finger.Disable();
			iTouch.tapEnable = true;

			DialogController.ShowTalk( 
				0, new List<string>( 
				new string[] { Translate.T("secretary.tutorial.025"), Translate.T("secretary.tutorial.026"), Translate.T("secretary.tutorial.027") } ), null );

			TutorialController.raceStep = TutorialController.Step.BeforeRace;
		}
		else if(PlayerPrefController.firstInRace == 1)
		{
			PlayerPrefController.firstInRace = 2;

			DialogController.ShowTalk( 
				0, new List<string>( 
				new string[] { Translate.T("secretary.tutorial.034"), Translate.T("secretary.tutorial.035") } ), null );
		}

	}
}
