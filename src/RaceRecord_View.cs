/*
 * Shows the result of a finished race: the placing icon, this run's time beside the player's best
 * and the world record, then any newly gained horse or jockey skill. Setup reads Game.RuntimeData,
 * fills every label, hides every piece and works out the flags that choose later branches, so it
 * must run before Show. Show starts a chain of callbacks: win icon, then the three record rows
 * walking in, an optional new-record icon, the skill popups, and finally ReadyForNext.
 * ReadyForNext activates the screen button and calls the callback handed to Show; tapping the
 * button then opens RaceEnd_View.
 */
using UnityEngine;

public class RaceRecord_View : View
{
	/// <summary>
	/// Seconds for each skill icon slide, used by both the entrance and the exit tween, so one
	/// skill takes about 0.6 s plus the 1 s hold in _WalkoutSKillUp.
	/// </summary>
	const float skillUpShowTime = 0.3f;

	public Button screenButton;

	private int place;
	public RaceResultIcon winIcon;

	public UIComponent myRecord;
	public TextMesh myTimeLabel;
	public TextMesh myHorseLabel;

	public UIComponent newRecordIcon;

	public UIComponent bestRecord;
	public TextMesh bestTimeLabel;
	public TextMesh bestHorseLabel;
	
	public UIComponent worldRecord;
	public TextMesh worldTimeLabel;
	public TextMesh worldHorseLabel;
	public TextMesh worldHorseOwnerLabel;

	public tk2dSprite horseSkill;
	public tk2dSprite jockeySkill;

	private bool isNewRecord;
	private bool showHorseSkill;
	private bool showJockeySkill;

	/// <summary>
	/// Callback passed to Show, kept so ReadyForNext can call it once the whole animation chain has
	/// finished.
	/// </summary>
	private System.Action onWalkInFinish;

	public override void Setup(object obj = null)
	{
		// The handler is attached here, but the button stays deactivated until ReadyForNext
		// activates it at the end of the sequence.
		screenButton.OnTap += () => ViewController.Show(ViewIdentifier.RaceEnd_View);
		screenButton.Deactivate();

		place = Game.RuntimeData.racePrize.placing;
		// A placing of zero or less skips winIcon.Setup; the icon is still hidden here and later
		// shown by ShowWinIcon.
		if(place > 0)
		{
			winIcon.Setup(place);
		}
		winIcon.gameObject.SetActive(false);

		TextControl.SetText(myTimeLabel, Common.TimeTextMs(Game.RuntimeData.racePrize.finishTime));
		TextControl.SetText(myHorseLabel, Game.RuntimeData.currentEntry.horseName);

		newRecordIcon.gameObject.SetActive(false);

		myRecord.gameObject.SetActive(false);

		TextControl.SetText(bestTimeLabel, Common.TimeTextMs(Game.RuntimeData.myBestRecord));
		TextControl.SetText(bestHorseLabel, Game.RuntimeData.myBestRecordHorse);

		bestRecord.gameObject.SetActive(false);

		TextControl.SetText(worldTimeLabel, Common.TimeTextMs(Game.RuntimeData.raceWorldRecord));
		TextControl.SetText(worldHorseLabel, Game.RuntimeData.raceWorldRecordHorse);

		worldRecord.gameObject.SetActive(false);

		TextControl.SetText(worldHorseOwnerLabel, Translate.T("keyword.owner") + ": " + Game.RuntimeData.raceWorldRecordOwner);

		horseSkill.gameObject.SetActive(false);
		jockeySkill.gameObject.SetActive(false);

		// Personal best needs a strictly faster time, the world record only an equal or faster
		// one; e.g. finish 60.5 with best 61.0 counts, finish 61.0 with best 61.0 and world 60.5
		// does not.
		if(Game.RuntimeData.racePrize.finishTime < Game.RuntimeData.myBestRecord || Game.RuntimeData.racePrize.finishTime <= Game.RuntimeData.raceWorldRecord)
		{
			isNewRecord = true;
		}

		// A skill ID of -1 means no new horse skill was gained.
		showHorseSkill = Game.RuntimeData.newHorseSkillID != -1;
		showJockeySkill = Game.RuntimeData.newJockeySkill;

		//GA
		Game.GameBase.instance.SetGAScreen(Game.GameBase.GoogleAnalyticsScreen.GamePlayResult);
	}

	public void ShowWinIcon(System.Action onComplete = null)
	{
		winIcon.gameObject.SetActive(true);

		// Pops the icon from double size down to 0.9; onComplete is passed through so the chain
		// continues when the scaling ends.
		winIcon.ScaleFromTo(new Vector3(2f, 2f, 2f), new Vector3(0.9f, 0.9f, 0.9f), onComplete);
	}

	public void ShowNewRecordIcon(System.Action onComplete = null)
	{
		newRecordIcon.gameObject.SetActive(true);

		newRecordIcon.ScaleFromTo(new Vector3(2f, 2f, 2f), new Vector3(0.9f, 0.9f, 0.9f), onComplete);
	}

	public void ShowRecords(System.Action onComplete = null)
	{
		myRecord.gameObject.SetActive(true);
		// Rows enter staggered: own record now, best at 0.2 s, world at 0.4 s.
		myRecord.WalkInFromLeft();

		System.Action endAction = null;

		// The next step is chosen now, so the world row's walk-in only has to call endAction.
		if(isNewRecord)
		{
			endAction = () => {
				ShowNewRecordIcon(() => ReadyForSkillUp());
			};
		}
		else
		{
			endAction = ReadyForSkillUp;
		}

		Game.GameBase.StartCoroutineAction(() => 
		                              {
			bestRecord.gameObject.SetActive(true);
			bestRecord.WalkInFromLeft();
		}, 0.2f);

		Game.GameBase.StartCoroutineAction(() => 
		                              {
			worldRecord.gameObject.SetActive(true);
			// Only the last row's walk-in completion moves the chain on, since it starts latest.
			worldRecord.WalkInFromLeft(() => endAction());
		}, 0.4f);
	}

	/// <summary>
	/// Slides the icon from local y -570 up to 0 with EaseOutBack while alpha rises 0 to 1, after
	/// the given delay; then plays the skill sound and hands off to _WalkoutSKillUp. Any object
	/// other than horseSkill's is animated with jockeySkill's sprite.
	/// </summary>
	public void ShowSKillUp(GameObject go, float delay, System.Action onComplete = null)
	{
		go.transform.SetLocalY(-570f);
		go.SetActive(true);

		tk2dSprite sprite = null;

		if(go == horseSkill.gameObject)
		{
			sprite = horseSkill;
		}
		else
		{
			sprite = jockeySkill;
		}

		iTween.ValueTo(go, iTween.Hash( "from", 0f, "to", 1f, "time", skillUpShowTime, "delay", delay, "isLocal", true,
		                               "onupdate", (System.Action<object>)((newVal) =>
		                                                                   {
			float val = (float)newVal;

			go.transform.SetLocalY(Easing.EaseOutBack(-570f, 0f, val));
			sprite.color = new Color(1f, 1f, 1f, val);
		}),
		                               "oncomplete", (System.Action<object>)((newVal) =>
		                                                                     {
			AudioController.PlaySFX(SFX_ID.GP_SkillGot);

			_WalkoutSKillUp(sprite, onComplete);
		})
		                               ));
	}

	/// <summary>
	/// After a 1 s hold, lifts the sprite from y 0 to 380 with EaseInBack while alpha falls 1 to 0,
	/// then calls onComplete.
	/// </summary>
	private void _WalkoutSKillUp(tk2dSprite sprite, System.Action onComplete = null)
	{
		iTween.ValueTo(sprite.gameObject, iTween.Hash( "from", 0f, "to", 1f, "time", skillUpShowTime, "delay", 1f, "isLocal", true,
		                                              "onupdate", (System.Action<object>)((newVal) =>
		                                                                                  {
			float val = (float)newVal;

			sprite.gameObject.transform.SetLocalY(Easing.EaseInBack(0f, 380f, val));
			sprite.color = new Color(1f, 1f, 1f, 1f - val);
		}),
		                                              "oncomplete", (System.Action<object>)((newVal) =>
		                                                                                    {
			if(onComplete != null)
			{
				onComplete();
			}
		})
		                                              ));
	}

	public void ReadyForSkillUp()
	{
		if(showHorseSkill && showJockeySkill)
		{
			// With both skills the jockey popup starts only after the horse popup has left, with
			// an extra 0.5 s delay.
			ShowSKillUp(horseSkill.gameObject, 0f, () => ShowSKillUp(jockeySkill.gameObject, 0.5f, () => ReadyForNext()));
		}
		else if(showHorseSkill)
		{
			ShowSKillUp(horseSkill.gameObject, 0f, () => ReadyForNext());
		}
		else if(showJockeySkill)
		{
			ShowSKillUp(jockeySkill.gameObject, 0f, () => ReadyForNext());
		}
		else
		{
			ReadyForNext();
		}
	}

	public void ReadyForNext()
	{
		screenButton.Activate();
		// onWalkInFinish is null when Show was called without a completion callback.
		if(onWalkInFinish != null)
		{
			onWalkInFinish();
		}
	}

	public override void Show(System.Action onComplete = null)
	{
		ViewController.WalkOutAllStaticView();

		// Stored before the chain starts so ReadyForNext can call it when the sequence ends.
		onWalkInFinish = onComplete;

		ShowWinIcon (() => ShowRecords());
	}

	public override void Dismiss (System.Action onComplete, ViewIdentifier nextViewID)
	{
		// nextViewID is not used; the view always leaves to the left.
		WalkOutToLeft( onComplete );
	}
}
