/*
 * Plays a short full-screen reward popup for training results and level-ups. Setup takes a Param,
 * picks the icon sprite for the type, wires the optional tap handlers, and hides the background
 * and icon. Show plays a sound, opens the background, then scales the icon in, and two seconds
 * later closes the popup through ViewController. The perfect-training type also spawns fireworks
 * every 0.15 s until closing. Dismiss fades the view and runs the caller's onComplete, which lets
 * callers chain several popups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupEffect_View : View
{
	/// <summary>
	/// These are the caller's settings: the effect type, the callback run from Dismiss, an optional
	/// tap handler, and whether a tap closes the popup early.
	/// </summary>
	public class Param
	{
		public PopupEffectType type;

		public Action onComplete;

		public Action touchAction;

		public bool touchClose;
	}

	public const string sprite_TrainSuccess = "Icon_TrainningSuccess";

	public const string sprite_TrainPerfect = "Icon_TrainningPerfect";

	public const string sprite_OwnerLvUp = "Icon_OwnerLvUp";

	public const string sprite_JockeyLvUp = "Icon_JockeyLvUp";

	private PopupEffectType effectType;

	public tk2dSprite icon;

	public tk2dSlicedSprite bg;

	public Button screenButton;

	/// <summary>
	/// Update runs this per-frame hook with the frame time. It is set only for TrainPerfect and
	/// cleared in _Exit.
	/// </summary>
	private Action<float> updateAction;

	private float loopTimeCount;

	/// <summary>
	/// This is set when closing starts, so the timed exit and a tap-triggered exit together close
	/// the popup only once.
	/// </summary>
	private bool isClosing;

	private Param param;

	public override void Setup(object obj = null)
	{
		this.param = (Param)obj;
		this.effectType = this.param.type;
		if (this.param.touchAction != null)
		{
			this.screenButton.OnTap += this.param.touchAction;
		}
		if (this.param.touchClose)
		{
			this.screenButton.OnTap += new Action(this.ForceExit);
		}
		// When any tap handler was added, a final handler clears OnTap after the others run. The
		// screen therefore reacts to the first tap only.
		if (this.screenButton.OnTap != null)
		{
			this.screenButton.OnTap += delegate
			{
				this.screenButton.OnTap = null;
			};
		}
		switch (this.effectType)
		{
		case PopupEffectType.TrainSuccess:
			this.icon.SetSprite("Icon_TrainningSuccess");
			break;
		case PopupEffectType.TrainPerfect:
			this.icon.SetSprite("Icon_TrainningPerfect");
			break;
		case PopupEffectType.OwnerLvUp:
			this.icon.SetSprite("Icon_OwnerLvUp");
			break;
		case PopupEffectType.JockeyLvUp:
			this.icon.SetSprite("Icon_JockeyLvUp");
			break;
		}
		// Both stay hidden until Show animates them in.
		this.bg.gameObject.SetActive(false);
		this.icon.gameObject.SetActive(false);
	}

	public void Update()
	{
		if (this.updateAction != null)
		{
			this.updateAction(Time.deltaTime);
		}
	}

	private void _ScaleInBackground(Action onComplete = null)
	{
		this.bg.gameObject.SetActive(true);
		// The background opens vertically by scaling y from 0 to 1.
		this.bg.GetComponent<UIComponent>().ScaleFromTo(new Vector3(1f, 0f, 1f), new Vector3(1f, 1f, 1f), iTween.EaseType.easeOutCubic, onComplete);
	}

	private void _FadeInIcon(Action onComplete = null)
	{
		iTween.Stop(this.icon.gameObject);
		this.icon.gameObject.SetActive(true);
		Common.iTweenChange(this.icon.gameObject, 0.3f, delegate(float f)
		{
			Color color = this.icon.color;
			color.a = f;
			this.icon.color = color;
		}, delegate
		{
			if (onComplete != null)
			{
				onComplete();
			}
		});
	}

	private void _ScaleInIcon(Action onComplete = null)
	{
		iTween.Stop(this.icon.gameObject);
		this.icon.gameObject.SetActive(true);
		// The icon shrinks from three times its size to normal, then calls onComplete.
		this.icon.GetComponent<UIComponent>().ScaleFromTo(3f, 1f, onComplete);
	}

	private void PlayFirework()
	{
		GameObject firework = ZALLALOR_ResourcesController.Create(PrefabID.Vfx_TrainningPerfect, null);
		firework.transform.SetParent(base.transform);
		// Each firework lands at a random spot within ±360 by ±250 of the view's origin, at local
		// z -10.
		firework.transform.localPosition = new Vector3(UnityEngine.Random.Range(-360f, 360f), UnityEngine.Random.Range(-250f, 250f), -10f);
	}

	private void ForceExit()
	{
		if (!this.isClosing)
		{
			iTween.Stop(this.icon.gameObject);
			iTween.Stop(this.bg.gameObject);
			this._Exit();
		}
	}

	private IEnumerator WaitAndExit()
	{
		// The finished effect stays on screen for two seconds before the popup closes.
		yield return new WaitForSeconds(2f);
		this._Exit();
		yield break;
	}

	private void Exit()
	{
		base.StartCoroutine(this.WaitAndExit());
	}

	private void _Exit()
	{
		if (!this.isClosing)
		{
			this.updateAction = null;
			this.isClosing = true;
			ViewController.ClosePopupView();
		}
	}

	public override void Show(Action onComplete = null)
	{
		switch (this.effectType)
		{
		case PopupEffectType.TrainSuccess:
			AudioController.PlaySFX(SFX_ID.UI_LevelUp, null);
			this._ScaleInBackground(delegate
			{
				this._ScaleInIcon(new Action(this.Exit));
			});
			break;
		case PopupEffectType.TrainPerfect:
			AudioController.PlaySFX(SFX_ID.UI_PerfectTraining, null);
			this._ScaleInBackground(delegate
			{
				this._ScaleInIcon(new Action(this.Exit));
			});
			// For every 0.15 s of accumulated frame time one firework spawns. This continues until
			// _Exit clears updateAction.
			this.updateAction = delegate(float deltaTime)
			{
				this.loopTimeCount += deltaTime;
				if (this.loopTimeCount > 0.15f)
				{
					this.PlayFirework();
					this.loopTimeCount = 0f;
				}
			};
			break;
		case PopupEffectType.OwnerLvUp:
			AudioController.PlaySFX(SFX_ID.UI_LevelUp, null);
			this._ScaleInBackground(delegate
			{
				this._ScaleInIcon(new Action(this.Exit));
			});
			break;
		case PopupEffectType.JockeyLvUp:
			AudioController.PlaySFX(SFX_ID.UI_LevelUp, null);
			this._ScaleInBackground(delegate
			{
				this._ScaleInIcon(new Action(this.Exit));
			});
			break;
		}
	}

	public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
	{
		// param.onComplete runs right after the fade starts, not when the fade finishes.
		base.FadeOut(1f, onComplete);
		if (this.param.onComplete != null)
		{
			this.param.onComplete();
		}
	}
}
