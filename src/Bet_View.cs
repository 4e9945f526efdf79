/*
 * Shows the player's entered horse before a race and, when the race allows betting, lets the
 * player pick horses and a stake before joining. Setup takes a Parameter bundle, fills the labels
 * and wires the slider, inline form, full-screen form and run-type tabs. Picks and stake meet in
 * UpdateBetUI, which recomputes the combined rate and the prize. Confirm checks that a stake and
 * picks go together, stores the bet in runtime data and sends the join request. That request's
 * callback enters gameplay, records a newly gained skill and copies race times. Setup must run
 * first, since every other method reads the fields it fills.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Data;

using Spine.Unity;

using Random = UnityEngine.Random;
using API;
using API.Race;

public class Bet_View : View {

	/// <summary>
	/// Passed to Setup as a plain object. horseDict is keyed by the same values the form reports as
	/// selected horse IDs.
	/// </summary>
	public class Parameter{
		public HorseData horseData;
		public JockeyBaseData jockeyData;
		public RaceData raceData;

		public Dictionary<int, AttendHorse> horseDict = new Dictionary<int, AttendHorse>(); 
	}

	public RaceHeading raceHeading;
	public TextMesh horseName;
	public HorseMood mood;
	public HorseSex sex;
	public HorseTrackType track;
	public HorseRunType runtype;
	public HorseDistanceType distance;
	public TextMesh pop_Rate;
	public TextMesh jockeyName;
	public UITabPanel runTypeTabPanel;
	public TextMesh horseNumLabel;


	public tk2dSprite arrow;

	public Transform betRoot;
	public TextMesh totalToken;
	public TextMesh[] betHorseNames;
	public TextMesh[] betHorseRates;
	public TextMesh finalRateLabel;
	public TextMesh betNumLabel;
	public UISlider slider;
	public TextMesh prizeLabel;

	public HorseForm form;

	public UIButton fullScreenButton;

	public UIButton startButton;


	/// <summary>
	/// Stake chosen on the slider, from 0 to Game.Config.Max_Bet.
	/// </summary>
	private int currentBet;
	/// <summary>
	/// Cached by UpdateBetUI so Confirm stores the rate shown on screen.
	/// </summary>
	private float finalRate = 0;

	private HorseData horseData;
	private JockeyBaseData jockeyData;
	private RaceData raceData;
	private Dictionary<int, AttendHorse> horseDict = new Dictionary<int, AttendHorse>(); 
	/// <summary>
	/// Changed only through OnSelectRuntype, and sent with the join request.
	/// </summary>
	private RunType curRuntype = RunType.FIRST;


	public override void Setup(object obj = null){
		// The cast throws if obj is not a Parameter, and a null obj fails on the next line.
		Parameter param = (Parameter)obj;

		horseData = param.horseData;
		jockeyData = param.jockeyData;
		raceData = param.raceData;
		horseDict = param.horseDict;

		// First throws if the player's horse is missing from horseDict.
		AttendHorse myHorse = horseDict.Values.First(h => h.ID == horseData.ID);
		Game.RuntimeData.currentEntry = myHorse;

		raceHeading.Setup(raceData);

		TextControl.SetText(horseName,horseData.name);
		mood.Setup((HorseCondition)(horseData.condition));
		sex.Setup(horseData.sex);
		track.Setup((TrackType)(horseData.track));
		runtype.Setup((RunType)horseData.runType);
		distance.Setup((DistanceType)horseData.distance);



		// Pulses the arrow's grey level back and forth in a ping-pong loop.
		Common.iTweenChange (arrow.gameObject, 1f, 0f, 1f, 0f, iTween.LoopType.pingPong, (f)=>{
			Color c = new Color(f,f,f,1f);
			arrow.color = c;
		});

		if(raceData.canBet){
			TextControl.SetText(pop_Rate,myHorse.betRatio + Translate.T("keyword.rate"));
		}
		else{
			// Without betting, rank replaces the rate: the lowest betRatio is rank 1. For example,
			// ratios 2.5, 1.8 and 4.0 give ranks 2, 1 and 3. A duplicate horseAttendIndex makes
			// Add throw.
			List<AttendHorse> popList = horseDict.Values.OrderBy(h=> h.betRatio).ToList();
			Dictionary<int,int> idDict = new Dictionary<int, int>();
			for(int i=0;i<popList.Count;i++){
				idDict.Add(popList[i].horseAttendIndex,i+1);
			}
			foreach(AttendHorse horse in horseDict.Values){
				horse.pop = idDict[horse.horseAttendIndex];
			}
			TextControl.SetText(pop_Rate,idDict[myHorse.horseAttendIndex] + Translate.T("keyword.popularity"));
		}

		String seletedRuntype = String.Empty;
		// A run value outside these four cases leaves the suffix empty.
		switch((RunType)jockeyData.run){
		case RunType.FIRST:
			seletedRuntype = Translate.T("keyword.runtype.1st_s");
			break;
		case RunType.SECOND:
			seletedRuntype = Translate.T("keyword.runtype.2nd_s");
			break;
		case RunType.THIRD:
			seletedRuntype = Translate.T("keyword.runtype.3rd_s");
			break;
		case RunType.LAST:
			seletedRuntype = Translate.T("keyword.runtype.last_s");
			break;
		}
		TextControl.SetText(jockeyName
		                    ,Translate.T("keyword.jockey") + ": "
		                    +jockeyData.name + "  "
		                    +seletedRuntype);

		TextControl.SetText(horseNumLabel,(myHorse.horseAttendIndex) + string.Empty);

		// Starts the bet panel with no picks and a zero stake, so the labels show a clean state.
		if(raceData.canBet){
			betRoot.gameObject.SetActive(true);
			TextControl.SetText(totalToken,(string.Empty)+ Game.RuntimeData.user.token);
			UpdateBetHorsePanel(null);
			slider.Setup(OnBetSlideUpdate);
			slider.MoveTo(0f);
			OnBetSlideUpdate(0);
		}
		else{
			betRoot.gameObject.SetActive(false);
		}

		// Both forms report picks through UpdateBetHorsePanel.
		form.Setup(horseData.ID
		           ,horseDict.Values.ToList()
		           ,UpdateBetHorsePanel
		           ,raceData.canBet
		           ,raceData.canBet);

		fullScreenButton.Setup (()=> {
			ViewController.ShowPopupView(ViewIdentifier.HorseForm_View
			                             ,new HorseForm_View.Parameter(){
				myHorseID = horseData.ID
				,horseList = horseDict.Values.ToList()
				,onSelect = UpdateBetHorsePanel
				,canBet = raceData.canBet
			});
		},Translate.T("keyword.fullscreen"));

		runTypeTabPanel.Setup (OnSelectRuntype, new string[] {
				Translate.T("keyword.runtype.1st")
				,Translate.T("keyword.runtype.2nd")
				,Translate.T("keyword.runtype.3rd")
				,Translate.T("keyword.runtype.last")
		});

		runTypeTabPanel.OnSwitch(0,true);

		startButton.Setup(Confirm,Translate.T("keyword.startRace"));
		startButton.button.cd_time = 2f;
	}

	public override void LateSetup(){

	}

	public void OnSelectRuntype(int id){
		// Tab indices 0 to 3 map to the enum by adding one.
		curRuntype = (RunType)(id+1);
	}




	/// <summary>
	/// Hides the three summary rows, then shows one row per pick. More picks than the label arrays
	/// hold would index out of range.
	/// </summary>
	public void UpdateBetHorsePanel(List<int> betList){
		for(int i=0;i<3;i++){
			betHorseNames[i].gameObject.SetActive(false);
			betHorseRates[i].gameObject.SetActive(false);
		}

		// A null list only refreshes the display and leaves the form's selection alone.
		if(betList != null){
			// Picks from the full-screen form become the inline form's, which UpdateBetUI and Confirm read.
			form.selectedHorseIDList = betList;
			for (int i =0;i< betList.Count;i++){
				betHorseNames[i].gameObject.SetActive(true);
				betHorseRates[i].gameObject.SetActive(true);

				TextControl.SetText(betHorseNames[i],horseDict[betList[i]].horseName);
				TextControl.SetText(betHorseRates[i],horseDict[betList[i]].betRatio + Translate.T("keyword.rate"));
			}
		}

		UpdateBetUI();
	}

	public void OnBetSlideUpdate(float t){
		// For example, t = 0.5 with Max_Bet = 1000 gives a stake of 500.
		currentBet = Mathf.RoundToInt(t*Game.Config.Max_Bet);
		UpdateBetUI();
	}

	public void UpdateBetUI(){
		//bet final rate

		List<int> selectedHorse = form.selectedHorseIDList;
		List<float> rateList = new List<float>();
		if(selectedHorse != null){
			for(int i =0;i<selectedHorse.Count;i++){
				rateList.Add(horseDict[selectedHorse[i]].betRatio);
			}
		}

		// With no picks, an empty list goes to GameLogic.CalFinalBetRatio.
		finalRate = GameLogic.CalFinalBetRatio(rateList);
		TextControl.SetText(finalRateLabel,finalRate + Translate.T("keyword.rate"));
		// For example, a stake of 500 at rate 3.2 gives 1600, capped at Max_BetPrize and never
		// below 0.
		TextControl.SetText(prizeLabel,Mathf.Clamp(Mathf.RoundToInt(currentBet*finalRate),0,Game.Config.Max_BetPrize) + Translate.T("keyword.token"));

		//bet number
		TextControl.SetText(betNumLabel,currentBet + string.Empty);
	}

	public void Confirm(){
		// Copying keeps the stored bet independent of later changes to the form's list.
		List<int> selectedHorse = new List<int>();
		
		foreach(int horseId in  form.selectedHorseIDList){
			selectedHorse.Add(horseId);
		}


		// Picks without a stake, or a stake without picks, is refused. No picks with no stake
		// falls through and joins without a bet.
		if(selectedHorse.Count > 0 && currentBet <= 0){
			DialogController.Show(Translate.T("dialog.betWarning.noBet"));
		}
		else if(selectedHorse.Count <= 0 && currentBet > 0){
			DialogController.Show(Translate.T("dialog.betWarning.noHorse"));
		}
		else{
			Game.RuntimeData.betAmmount = currentBet;
			Game.RuntimeData.betList = selectedHorse.Clone();
			Game.RuntimeData.betRatio = finalRate;

			Api_RaceJoin req = new Api_RaceJoin(selectedHorse
			                                    ,currentBet
			                                    ,curRuntype
			                                    ,(newHorseData)=>{
				GameFlow.EnterGamePlay(raceData);
				
				// A change in skill count is taken to mean a skill was gained.
				if(horseData.skill.Length != newHorseData.skill.Length){
					foreach(int newSkill in newHorseData.skill){
						// The first skill in the new array that the old array lacks is taken as
						// the newly gained skill.
						if(!horseData.skill.Contains(newSkill)){
							Game.RuntimeData.newHorseSkillID = newSkill;
							break;
						}
					}
				}

				// Throws if raceRecordDict lacks a key present in attendHouseDict.
				foreach(KeyValuePair<int, AttendHorse> pair in Game.RuntimeData.attendHouseDict){
					int key = pair.Key;
					Game.RuntimeData.attendHouseDict[key].totalRaceTime = Game.RuntimeData.raceRecordDict[key].totalTime;
				}
			});
			req.Request(true,true);


		}



	}



	public override void Show(Action onComplete = null){
		ViewController.WalkOutAllStaticView();

		WalkInFromRight(onComplete);

		// Every weather other than Sun uses the cloudy background.
		if(Game.RuntimeData.weather == WeatherType.Sun){
			BackgroundController.ChangeBackground(BackgroundController.backgroundID.Race_Sunny,true);
		}
		else{
			BackgroundController.ChangeBackground(BackgroundController.backgroundID.Race_Cloud,true);
		}
	}

	public override void AfterShow(){
		ShowTutorial();
	}

	public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL) {
		WalkOut(onComplete);
	}

	public void ShowTutorial(){
		// The tutorial talk plays once, since the step is cleared right after it is queued.
		if(TutorialController.raceStep == TutorialController.Step.BeforeRace){
			DialogController.ShowTalk(
				0
				,new List<string>(){
					Translate.T("secretary.tutorial.054")
					,Translate.T("secretary.tutorial.055")
					,Translate.T("secretary.tutorial.056")
					,Translate.T("secretary.tutorial.057")
					,Translate.T("secretary.tutorial.058")
				}
				,null
			);
			TutorialController.raceStep = TutorialController.Step.NONE;
		}
	}




}
