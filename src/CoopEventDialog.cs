/*
 * Fills a co-op event result dialog from a Parameter: title, target, MVP line and the player's own
 * score go into text labels, and the current score is shown one digit per EventScore slot. The
 * slot count depends on the target score: five slots below 100000 and six from 100000 up. The
 * number of slots also picks one of two sets of x positions. When showComplete is set, the
 * tap-to-close button stays disabled until a "complete" sprite has been animated in after the
 * dialog is shown.
 */
using Data;
using UnityEngine;
using System.Collections.Generic;

public class CoopEventDialog : EventDialogBase
{
	/// <summary>
	/// Five-slot x positions run from 220 down to -220 in steps of 110, symmetric about 0. Slot 0,
	/// which holds the ones digit, sits at the largest x.
	/// </summary>
	const float slot_5_0 = 220f;
	const float slot_5_1 = 110f;
	const float slot_5_2 = 0f;
	const float slot_5_3 = -110f;
	const float slot_5_4 = -220f;

	/// <summary>
	/// Six-slot positions span the same 220 to -220 range but are 87.5 apart, for example 220 -
	/// 87.5 = 132.5.
	/// </summary>
	const float slot_6_0 = 220f;
	const float slot_6_1 = 132.5f;
	const float slot_6_2 = 45f;
	const float slot_6_3 = -45f;
	const float slot_6_4 = -132.5f;
	const float slot_6_5 = -220f;

	public TextMesh subTitleLabel;
	public TextMesh targetLabel;
	public TextMesh mvpLabel;
	public TextMesh myRecordLabel;

	public Transform slot_T;
	public List<EventScore> eventScoreList = new List<EventScore>();

	public Button wholeScreenButton;
	public UIComponent completeSprite;

	public class Parameter
	{
		public bool showComplete;
		public RaceEventCoop data;
	}
	Parameter param;
	RaceEventCoop data;

	public override void Setup(object obj, System.Action in_onComplete)
	{
		base.Setup(obj, in_onComplete);

		// Both handlers run on every tap: the dialog closes through the base class and a click
		// sound plays.
		wholeScreenButton.OnTap += base.ControllerClose;
		wholeScreenButton.OnTap += () => {
			AudioController.PlaySFX(SFX_ID.UI_Click);
		};

		// Get Param
		param = (Parameter)obj;
		// The cast just before requires obj to be a Parameter; any other type throws
		// InvalidCastException.
		data = param.data;

		TextControl.SetText(subTitleLabel, data.eventTitle);
		TextControl.SetText(targetLabel, Translate.T("dialog.event.coop.target",
			                                "@num", data.targetScore.ToString()));
		// A zero or negative MVP score leaves the MVP label blank instead of showing a name.
		if (data.mvpScore > 0)
			TextControl.SetText(mvpLabel, data.mvpName + " - " + data.mvpScore + Translate.T("keyword.round"));
		else
			TextControl.SetText(mvpLabel, string.Empty);
		
		// The score and the translated suffix are joined with no separator.
		TextControl.SetText(myRecordLabel, data.myScore + Translate.T("keyword.round"));

		// Generate Score Element.
		// member 5 --> LikeScore 10,000 Round
		// member 6 --> LikeScore 100,000 Round
		bool is_x100000 = (data.targetScore >= 100000);
		// For example, a target of 99999 gives 5 slots and a target of 100000 gives 6.
		int count = is_x100000 ? 6 : 5;
		for(int i = 0; i < count; i++)
		{
			EventScore score = ZALLALOR_ResourcesController.Create<EventScore>(PrefabID.EventScore, slot_T);
			// Each slot starts at 0, and the digit loop overwrites only as many slots as the score
			// has digits. A current score of 42 on five slots sets slot 0 to "2" and slot 1 to
			// "4", while slots 2 to 4 keep their initial 0.
			score.Setup(0);
			eventScoreList.Add(score);
		}

		int displayScore = data.currentScore;
		string text = displayScore.ToString();
		// Digits are written least significant first, so slot 0 holds the ones digit; for 1234,
		// slot 0 gets "4" and slot 3 gets "1". Digits beyond the last slot are not shown.
		for (int i = 0; i < text.Length && i < eventScoreList.Count; i++)
			eventScoreList[i].Setup(text[text.Length - 1 - i].ToString());

		// Layout follows the slot count: the six-slot layout uses slot_6_5, which exists only
		// when six slots were created.
		if(!is_x100000)
		{
			eventScoreList[0].transform.SetLocalX(slot_5_0);
			eventScoreList[1].transform.SetLocalX(slot_5_1);
			eventScoreList[2].transform.SetLocalX(slot_5_2);
			eventScoreList[3].transform.SetLocalX(slot_5_3);
			eventScoreList[4].transform.SetLocalX(slot_5_4);
		}
		else
		{
			eventScoreList[0].transform.SetLocalX(slot_6_0);
			eventScoreList[1].transform.SetLocalX(slot_6_1);
			eventScoreList[2].transform.SetLocalX(slot_6_2);
			eventScoreList[3].transform.SetLocalX(slot_6_3);
			eventScoreList[4].transform.SetLocalX(slot_6_4);
			eventScoreList[5].transform.SetLocalX(slot_6_5);
		}

		if(param != null)
		{
			if(param.showComplete)
			{ 
				// The button is disabled here so the dialog can't be closed before the completion
				// animation has started.
				wholeScreenButton.enabled = false;
				completeSprite.gameObject.SetActive(false);

				// Runs after the dialog has been shown: it plays a sound, reveals the sprite
				// scaled from 3 down to 1, and hands re-enabling of the button to
				// StartCoroutineAction with 2.0f.
				this.onAfterShow = () =>
				{
					AudioController.PlaySFX(SFX_ID.UI_PerfectTraining);
					completeSprite.gameObject.SetActive(true);
					completeSprite.ScaleFromTo(3.0f, 1.0f);

					Game.GameBase.StartCoroutineAction(() => { wholeScreenButton.enabled = true; }, 2.0f);
				};
			}
			else
			{
				// Without showComplete the sprite stays hidden and the button stays enabled, as
				// set above.
				completeSprite.gameObject.SetActive(false);
			}

		}
	}
}
