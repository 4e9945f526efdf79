/*
 * Bottom bar of the training screen: six facility buttons that each open the facility upgrade
 * popup when tapped and the training popup when a horse card is dropped on them, plus a back
 * button and a countdown for a timed buff. Drops go through GoTrainView, which only lets race
 * horses through and turns away those whose status equals 2. Setup starts a once-per-second
 * UpdateTime timer, which stops when Dismiss runs or when the buff runs out. ShowTutorial runs
 * after show and after dismiss and drives the first two steps of the training tutorial, which
 * Train_View continues.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Train_Bottom_View : View {
	public UIButton backButton;
	public UIButton dirtButton;
	public UIButton grassButton;
	public UIButton slopeButton;
	public UIButton woodButton;
	public UIButton swimButton;
	public UIButton restButton;
	public Transform buffRoot;
	public tk2dSprite buffIcon;
	public TextMesh buffTimeLabel;
	/// <summary>
	/// Seconds until the user's toolEndTime, recomputed each second by UpdateTime; zero or less
	/// means the buff has run out.
	/// </summary>
	private int remainTimeS;
	
	public override void Setup(object obj = null)
	{
        // Back closes this view and, once closing completes, shows the main menu's bottom view in
        // its place.
        backButton.Setup(() => ViewController.CloseStaticView(viewIdentifier, () => ViewController.ShowStaticView(ViewIdentifier.MainMenu_Bottom_View)), Translate.T("keyword.back"));
		dirtButton.Setup(() => {
			ShowUpgradeView(TrainType.Dirt);
		}, Translate.T("keyword.train.dirt"));
		// A drop reads the HorseInfoCard on the dragged button's transform and hands its horse
		// data to GoTrainView with this button's train type. It then runs the drop's callback when
		// one is given; the five handlers below repeat this for their own types.
		dirtButton.button.OnDropIn += delegate(DraggableButton button, Action action) {
			HorseInfoCard horseCard = button.transform.GetComponent<HorseInfoCard>();
			GoTrainView(horseCard.data, TrainType.Dirt);
			if (action != null)
				action();
		};
		grassButton.Setup(() => {
			ShowUpgradeView(TrainType.Grass);
		}, Translate.T("keyword.train.grass"));
		grassButton.button.OnDropIn += delegate(DraggableButton button, Action action) {
			HorseInfoCard horseCard = button.transform.GetComponent<HorseInfoCard>();
			GoTrainView(horseCard.data, TrainType.Grass);
			if (action != null)
				action();
		};
		slopeButton.Setup(() => {
			ShowUpgradeView(TrainType.Slope);
		}, Translate.T("keyword.train.slope"));
		slopeButton.button.OnDropIn += delegate(DraggableButton button, Action action) {
			HorseInfoCard horseCard = button.transform.GetComponent<HorseInfoCard>();
			GoTrainView(horseCard.data, TrainType.Slope);
			if (action != null)
				action();
		};
		woodButton.Setup(() => {
			ShowUpgradeView(TrainType.Wood);
		}, Translate.T("keyword.train.wood"));
		woodButton.button.OnDropIn += delegate(DraggableButton button, Action action) {
			HorseInfoCard horseCard = button.transform.GetComponent<HorseInfoCard>();
			GoTrainView(horseCard.data, TrainType.Wood);
			if (action != null)
				action();
		};
		swimButton.Setup(() => {
			ShowUpgradeView(TrainType.Swim);
		}, Translate.T("keyword.train.swim"));
		swimButton.button.OnDropIn += delegate(DraggableButton button, Action action) {
			HorseInfoCard horseCard = button.transform.GetComponent<HorseInfoCard>();
			GoTrainView(horseCard.data, TrainType.Swim);
			if (action != null)
				action();
		};
        restButton.Setup(() =>
        {
            ShowUpgradeView(TrainType.Rest);
        }, Translate.T("keyword.train.rest"));
        restButton.button.OnDropIn += delegate(DraggableButton button, Action action)
        {
            HorseInfoCard horseCard = button.transform.GetComponent<HorseInfoCard>();
            GoTrainView(horseCard.data, TrainType.Rest);
            if (action != null)
                action();
        };
        
        // Runs UpdateTime at once and then every second, so the buff label counts down in whole
        // seconds.
        InvokeRepeating("UpdateTime", 0, 1);
    }
	
	public void GoTrainView(Data.HorseData data, TrainType trainType)
	{
		// Non-race horses get the invalid type dialog, and a race horse whose status equals 2 gets
		// the talk keyed dialog.horse.status.trained instead of the training popup.
		if (data.horseType == HorseType.Race)
		{
			if (data.status == 2)
			{
				DialogController.ShowTalk(0, Translate.T("dialog.horse.status.trained"));
			}
			else
			{
				ShowTrainView(trainType, data);
			}
		}
		else
		{
			ShowInvalidHorseWarning();
		}
		
	}
	
	public void UpdateTime()
	{
        // Example: a toolEndTime of 1000 and a timestamp of 940 leave 60 seconds, which is
        // formatted into the ui.remainTime text.
        remainTimeS = Game.RuntimeData.user.toolEndTime - (int)Common.timestamp;
		if (remainTimeS <= 0)
		{
            buffRoot.gameObject.SetActive(false);
			// With no buff left the root is hidden and the repeating call stops; CancelInvoke with
			// no arguments cancels every pending Invoke on this component.
			CancelInvoke();
		}
		else
		{
            buffRoot.gameObject.SetActive(true);
			TextControl.SetText(buffTimeLabel, Translate.T("ui.remainTime", "@time", Common.TimeText_Translated(remainTimeS, false)));
		}
	}

    private void ShowUpgradeView(TrainType type)
    {
        ViewController.ShowPopupView(ViewIdentifier.UpgradeFacility_View, new UpgradeFacility_View.parameter { trainType = type });
    }

    private void ShowTrainView(TrainType type, Data.HorseData horse)
    {
        ViewController.ShowPopupView(ViewIdentifier.Train_View, new Train_View.parameter { trainType = type, horse = horse});
    }


	private void ShowInvalidHorseWarning()
	{
		DialogController.Show(new DialogSetting(Translate.T("ui.train.invalidHorseType"), Translate.T("keyword.ok")));
	}
	
	public override void Show(Action onComplete = null)
	{
        WalkInFromBottom_Half(onComplete);
	}
	
	public override void AfterShow()
	{
        ShowTutorial();
	}
	
	public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
	{
		// Stops the countdown so UpdateTime no longer touches this view while it walks out.
		CancelInvoke();
        WalkOut(onComplete);
	}

    public override void AfterDismiss()
    {
        ShowTutorial();
    }
	
	public void ShowTutorial()
	{
		// The step becomes DragHorseToTrain only after ShowTalk is called, so when the
		// ShowTutorial callback passed to ShowTalk runs after this call returns, it falls into the
		// second branch.
		if (TutorialController.trainStep == TutorialController.Step.StartTrain)
		{
            TutorialMaskGenerator.DisableMask();
            DialogController.ShowTalk(0,
                new List<string>()
            {
               Translate.T("secretary.tutorial.016"),
               Translate.T("secretary.tutorial.017"),
               Translate.T("secretary.tutorial.018"),
               Translate.T("secretary.tutorial.019"),
            },
                 ShowTutorial);
			TutorialController.trainStep = TutorialController.Step.DragHorseToTrain;
		}
		else if (TutorialController.trainStep == TutorialController.Step.DragHorseToTrain)
		{
			// Taps stay off while the finger hint plays; Train_View turns them back on when it
			// reaches this same step.
			iTouch.tapEnable = false;
			Vector3 fromV = ViewController.GetStaticView<MainMenu_CenterPanel_View>(ViewIdentifier.MainMenu_CenterPanel_View).houseScrollView.GetContainList()[0].transform.position;
			Vector3 toV = this.dirtButton.transform.position;
			// The finger moves from the first horse in the center panel's house list to the dirt
			// button, with both points put at one depth, 2000 units below the dirt button's z.
			fromV.z = toV.z - 2000;
			toV.z = fromV.z;
			Finger.MoveFromTo(fromV, toV);
		}
	}
}
