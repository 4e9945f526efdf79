/*
 * Popup that shows one horse's stats for a chosen training facility, sends the train request and
 * animates the result. Setup takes a parameter holding the horse and train type and calls Set,
 * which fills labels and bars, picks the title and icon for the type, places pulse effects under
 * the stat rows that type raises, and loads the house 3D scene with the horse's color and mark.
 * Confirm sends the request, and TrainSuccess shows a completion effect whose end triggers
 * PlaySuccessAnim. AfterShow must run before Dismiss, since AfterShow fetches the 3D camera that
 * Dismiss uses.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Train_View : View {
    /// <summary>
    /// Sprite names for the facility icon, picked by the switch in Set; UpgradeFacility_View
    /// declares the same set.
    /// </summary>
    public const string dirtSpriteName = "Button_Tranning_Dirt";
    public const string grassSpriteName = "Button_Tranning_Grass";
    public const string slopeSpriteName = "Button_Tranning_Slope";
    public const string swimSpriteName = "Button_Tranning_Swim";
    public const string woodSpriteName = "Button_Tranning_Wood";
    public const string restSpriteName = "Button_Tranning_Rest";


    public class parameter
    {
        public TrainType trainType;
        public Data.HorseData horse;
    }
    /// <summary>
    /// Argument from the last Setup call.
    /// </summary>
    parameter _param;


    /// <summary>
    /// Horse shown by the view; PlaySuccessAnim compares it with the server's result and then
    /// replaces it.
    /// </summary>
    private Data.HorseData horse;
    private TrainType trainType;
	
	
	public UIComponent dialogBase;

    public tk2dSprite icon;
	public UIButton closeButton;
	public TextMesh title;
	public TextMesh horseName;
	public HorseMood horseMood;
	public HorseSex horseSex;
	public HorseTrackType horseTrack;
	public HorseRunType horseRun;
	public HorseDistanceType horseDistance;
	public TextMesh tiredLabel;
	public UIProgressBar tiredBar;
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
	
	public UIButton confirmButton;
    public tk2dSprite upSprite;
	
	private HouseScene houseScene;
    private Camera3Dto2D camera3d;

    public RectTransform viewCover;
	
	/// <summary>
	/// Effect components that Set creates under the rows the train type raises; PlaySuccessAnim
	/// pulses each of them.
	/// </summary>
	private List<UIComponent> effs = new List<UIComponent>();
	
    public override void Setup(object obj = null)
    {
        _param = (parameter)obj;
        // The view works on the result of horse.Clone(), and its stats are the before values that
        // PlaySuccessAnim compares against.
        horse = _param.horse.Clone();
        trainType = _param.trainType;
        Set();
    }

	public void Set()
	{
        // The confirm label joins the start keyword with the rest keyword for Rest and with the
        // train keyword for all other types.
        confirmButton.Setup(Confirm, Translate.T("keyword.start") + (trainType == TrainType.Rest ? Translate.T("keyword.train.rest") : Translate.T("keyword.train")));
		closeButton.Setup(()=>ViewController.ClosePopupView(viewIdentifier), string.Empty);
        // Same remaining buff seconds as the bottom view's countdown; the up sprite shows only
        // while that value is positive.
        int remainTime = Game.RuntimeData.user.toolEndTime - (int)Common.timestamp;
        upSprite.gameObject.SetActive(remainTime > 0);
		TextControl.SetText(horseName, horse.name);
		horseMood.Setup((HorseCondition)horse.condition);
		horseSex.Setup(horse.sex);
		horseTrack.Setup((TrackType)horse.track);
		horseRun.Setup((RunType)horse.runType);
		horseDistance.Setup((DistanceType)horse.distance);
		// The tired bar's text is the ratio times 100 with a percent sign, so a ratio of 0.5 shows
		// 50%.
		tiredBar.SetProgress(horse.tiredRatio, horse.tiredRatio * 100 + "%");
		TextControl.SetText(tiredLabel, Translate.T("keyword.tired"));
		overallBar.SetProgress(horse.overallRatio);
		TextControl.SetText(speedLabel, Translate.T("keyword.status.speed"));
		speedBar.SetProgress(horse.speedRatio);
		TextControl.SetText(staminaLabel, Translate.T("keyword.status.stamina"));
		staminaBar.SetProgress(horse.staminaRatio);
		TextControl.SetText(boostLabel, Translate.T("keyword.status.boost"));
		boostBar.SetProgress(horse.boostRatio);
		TextControl.SetText(gutLabel, Translate.T("keyword.status.gut"));
		gutBar.SetProgress(horse.gutRatio);
		TextControl.SetText(turnLabel, Translate.T("keyword.status.turn"));
		turnBar.SetProgress(horse.turnRatio);
		TextControl.SetText(startLabel, Translate.T("keyword.status.start"));
		startBar.SetProgress(horse.startRatio);
		// Each type sets the title and icon and creates effects under the rows it raises: Dirt
		// gut; Grass start; Slope boost; Swim start, turn, boost and gut; Wood turn; Rest none. No
		// case puts an effect under the speed or stamina roots.
		switch(trainType)
		{
			case TrainType.Dirt:
				TextControl.SetText(title, Translate.T("keyword.train.dirt") + Translate.T("keyword.facility"));
                icon.SetSprite(dirtSpriteName);
				effs.Add(ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.Vfx_TrainningSkillUp, gutUpRoot));
				break;
			case TrainType.Grass:
				TextControl.SetText(title, Translate.T("keyword.train.grass") + Translate.T("keyword.facility"));
                icon.SetSprite(grassSpriteName);
                effs.Add(ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.Vfx_TrainningSkillUp, startUpRoot));
				break;
			case TrainType.Slope:
				TextControl.SetText(title, Translate.T("keyword.train.slope") + Translate.T("keyword.facility"));
                icon.SetSprite(slopeSpriteName);
                effs.Add(ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.Vfx_TrainningSkillUp, boostUpRoot));
				break;
			case TrainType.Swim:
				TextControl.SetText(title, Translate.T("keyword.train.swim") + Translate.T("keyword.facility"));
                icon.SetSprite(swimSpriteName);
				effs.Add(ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.Vfx_TrainningSkillUp, startUpRoot));
				effs.Add(ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.Vfx_TrainningSkillUp, turnUpRoot));
				effs.Add(ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.Vfx_TrainningSkillUp, boostUpRoot));
				effs.Add(ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.Vfx_TrainningSkillUp, gutUpRoot));
				break;
			case TrainType.Wood:
				TextControl.SetText(title, Translate.T("keyword.train.wood") + Translate.T("keyword.facility"));
                icon.SetSprite(woodSpriteName);
				effs.Add(ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.Vfx_TrainningSkillUp, turnUpRoot));
				break;
            case TrainType.Rest:
                TextControl.SetText(title, Translate.T("keyword.train.rest") + Translate.T("keyword.facility"));
                icon.SetSprite(restSpriteName);
                break;
		}
		
		// The house 3D scene gets the horse's color and mark; AfterShow later points the 3D camera
		// at viewCover to show it.
		houseScene = ModelController.Setup<HouseScene>(ModelType.House);
		houseScene.Setup(this.horse.color, this.horse.mark);
	}

	
	private void Confirm()
	{
		// Same check as GoTrainView: a horse with status 2 gets the trained message and no request
		// is sent.
		if (horse.status == 2)
		{
			DialogController.ShowTalk(0, Translate.T("dialog.horse.status.trained"));
		}
		else
		{
			// The train type goes to the server as its integer value; TrainSuccess runs with the
			// server's result.
			var req = new API.Horse.Train(horse.ID, (int)trainType, TrainSuccess);
			req.Request();
		}
	}
	
	private void TrainSuccess(API.Horse.Train.Result result)
	{
        // A buffEffect above 1 picks the boosted completion effect, so 2 shows UpTrainComplete and
        // 1 shows TrainComplete.
        PopupEffectType type = result.buffEffect > 1 ? PopupEffectType.UpTrainComplete : PopupEffectType.TrainComplete;
        // The stat animation waits until the completion popup finishes, and touchClose lets the
        // player end that popup by touching it.
        ViewController.ShowPopupViewInDialogLayer(ViewIdentifier.PopupEffect_View, new PopupEffect_View.Param
        {
            type = type,
            onComplete = () => PlaySuccessAnim(result.horseData),
            touchClose = true
        });
	}
	
	private void PlaySuccessAnim(Data.HorseData hData)
	{
		// These flags must be taken before horse is replaced below, because after the assignment
		// each comparison would be between the same values.
		bool upSpeed = horse.speed != hData.speed;
		bool upStamina = horse.stamina != hData.stamina;
		bool upBoost = horse.boost != hData.boost;
		bool upGut = horse.gut != hData.gut;
		bool upTurn = horse.turn != hData.turn;
		bool upStart = horse.start != hData.start;
		horse = hData;
		// The overall bar always animates, while each stat bar animates only when its value
		// changed.
		overallBar.ChangeValue(horse.overallRatio);
		if (upSpeed)
			speedBar.ChangeValue(horse.speedRatio);
		if (upStamina)
			staminaBar.ChangeValue(horse.staminaRatio);
		if (upBoost)
			boostBar.ChangeValue(horse.boostRatio);
		if (upGut)
			gutBar.ChangeValue(horse.gutRatio);
		if (upTurn)
			turnBar.ChangeValue(horse.turnRatio);
		if (upStart)
			startBar.ChangeValue(horse.startRatio);
		foreach (UIComponent com in effs)
		{
			GameObject obj = com.gameObject;
			// Each effect is scaled uniformly by a ping-pong looping tween; obj is a per-iteration
			// local, so each closure scales its own effect.
			Common.iTweenChange(obj, 0.5f, 0, 1.5f, 1f, iTween.LoopType.pingPong, (f) => obj.transform.localScale = new Vector3(f, f, f), null);
		}
        horseMood.Setup((HorseCondition)horse.condition);
        tiredBar.ChangeValue(horse.tiredRatio, UIProgressBar.DescType.percent);
        // Refreshes the main menu's center panel so it reflects the trained horse, then advances
        // the tutorial from AfterTrain.
        GameFlow.RefreshCenterPanel();
        ShowTutorial();
	}
	
    public override void Show(Action onComplete = null)
    {
        dialogBase.ScaleIn(onComplete);
        Game.GameBase.FadeInBlackAtPopupLayer();
    }
    public override void AfterShow()
    {
        camera3d = Game.GameBase.Get3DCamera();
        // The 3D camera is placed over viewCover's screen position and size on the popup layer,
        // and the horse sound plays once its fade out completes.
        camera3d.Setup(Game.GameBase.GetScreenPosition(viewCover.transform.position), new Vector2(viewCover.rect.width, viewCover.rect.height), GameLayer.PopUpLayer);
        camera3d.FadeOut(() =>
        {
            ZALLALOR_Common.PlayHorseSFX();
        });
        ShowTutorial();
    }
    public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        // Relies on camera3d from AfterShow. The camera fades in first, and only then does the
        // dialog scale out, the black overlay fade and the camera deactivate.
        GameFlow.GetGift(ViewIdentifier.Train_View);
        camera3d.FadeIn(() =>
        {
            dialogBase.ScaleOut(onComplete);
            Game.GameBase.FadeOutBlack();
            camera3d.Deactivate();
        });
    }

    public override void AfterDismiss()
    {
        ShowTutorial();
    }

    public void ShowTutorial()
    {     
		// Reached from AfterShow after the bottom view's finger hint: hides the finger, turns taps
		// back on, masks all but the confirm button and moves to AfterTrain.
		if (TutorialController.trainStep == TutorialController.Step.DragHorseToTrain)
		{
			Finger.Disable();
            iTouch.tapEnable = true;
            TutorialMaskGenerator.CreateFullScreen(confirmButton.button.GetCenterBaseRect());
			TutorialController.trainStep = TutorialController.Step.AfterTrain;
		}
		else if (TutorialController.trainStep == TutorialController.Step.AfterTrain)
		{
			// Reached from PlaySuccessAnim: masks all but the close button, names the horse in the
			// talk and moves to ClickHorseToFeed.
			TutorialMaskGenerator.CreateFullScreen(closeButton.button.GetCenterBaseRect());
			DialogController.ShowTalk(0, Translate.T("secretary.tutorial.020", "@name", horse.name));
			TutorialController.trainStep = TutorialController.Step.ClickHorseToFeed;
		}
		else if(TutorialController.trainStep == TutorialController.Step.ClickHorseToFeed)
		{
			// Reached from AfterDismiss once the popup closes: masks all but the first horse in
			// the center panel's house list, and leaves the step at ClickHorseToFeed.
			TutorialMaskGenerator.CreateFullScreen(ViewController.GetStaticView<MainMenu_CenterPanel_View>(ViewIdentifier.MainMenu_CenterPanel_View).houseScrollView.GetContainList()[0].GetComponent<Button>().GetCenterBaseRect());
			DialogController.ShowTalk(0, Translate.T("secretary.tutorial.021"));
		}
    }
}
