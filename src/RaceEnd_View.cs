/*
 * Shows the race results screen after a race and leads back to the main menu. Setup builds a
 * scroll list from the runtime race data: the placing, any cash, token or ticket prize, the bet
 * result when a bet was placed, and the horse form panel last. Show fades through black, walks the
 * panel in, and only then enables the tap that asks to leave. AfterShow runs the one-time tutorial
 * and any event dialogs. After dismissal, level-up popups and a deferred daily login are chained
 * through PopupEffect_View's onComplete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RaceEnd_View : View
{
	public RaceHeading heading;

	/// <summary>
	/// Setup appends items here in display order, and this list becomes the scroll view's items.
	/// </summary>
	public List<UIComponent> uiComList = new List<UIComponent>();

	public ScrollView scrollView;

	private HorseForm_End horseForm;

	public Button screenButton;

	public override void Setup(object obj = null)
	{
		this.heading.Setup(Game.RuntimeData.currentRace);
		RaceResultIcon raceResultIcon = ZALLALOR_ResourcesController.Create<RaceResultIcon>(PrefabID.RaceResultIcon, null);
		raceResultIcon.Setup(Game.RuntimeData.racePrize.placing);
		this.uiComList.Add(raceResultIcon);
		// Each prize item is added only when its amount is positive, so a race without winnings
		// shows just the placing, any bet and the form.
		if (Game.RuntimeData.racePrize.prize > 0)
		{
			RaceResultPrize raceResultPrize = ZALLALOR_ResourcesController.Create<RaceResultPrize>(PrefabID.RaceResultPrize, null);
			raceResultPrize.transform.SetLocalZ(-200f);
			raceResultPrize.Setup(CurrencyType.cash, Game.RuntimeData.racePrize.prize);
			this.uiComList.Add(raceResultPrize);
		}
		if (Game.RuntimeData.racePrize.token > 0)
		{
			RaceResultPrize raceResultPrize2 = ZALLALOR_ResourcesController.Create<RaceResultPrize>(PrefabID.RaceResultPrize, null);
			raceResultPrize2.transform.SetLocalZ(-200f);
			raceResultPrize2.Setup(CurrencyType.token, Game.RuntimeData.racePrize.token);
			this.uiComList.Add(raceResultPrize2);
		}
		// A nonzero ticketType is cast straight to CurrencyType, and ticketQty is shown as its
		// amount.
		if (Game.RuntimeData.racePrize.ticketType > 0)
		{
			RaceResultPrize raceResultPrize3 = ZALLALOR_ResourcesController.Create<RaceResultPrize>(PrefabID.RaceResultPrize, null);
			raceResultPrize3.transform.SetLocalZ(-200f);
			raceResultPrize3.Setup((CurrencyType)Game.RuntimeData.racePrize.ticketType, Game.RuntimeData.racePrize.ticketQty);
			this.uiComList.Add(raceResultPrize3);
		}
		if (Game.RuntimeData.betAmmount > 0)
		{
			RaceResultBet raceResultBet = ZALLALOR_ResourcesController.Create<RaceResultBet>(PrefabID.RaceResultBet, null);
			raceResultBet.transform.SetLocalZ(-200f);
			raceResultBet.Setup(Game.RuntimeData.betList, (float)Game.RuntimeData.betAmmount, Game.RuntimeData.betRatio, (float)Game.RuntimeData.racePrize.betToken);
			this.uiComList.Add(raceResultBet);
		}
		this.horseForm = ZALLALOR_ResourcesController.Create<HorseForm_End>(PrefabID.FormPanel_End, null);
		this.horseForm.Setup(Game.RuntimeData.currentEntry.ID, Game.RuntimeData.attendHouseDict, Game.RuntimeData.currentRace.canBet, Game.RuntimeData.currentRace.distance);
		this.uiComList.Add(this.horseForm);
		ScrollView.Setting settings = new ScrollView.Setting
		{
			itemList = this.uiComList,
			space = 20f
		};
		this.scrollView.Setup(settings);
		this.screenButton.OnTap += new Action(this.Confirm);
		// The screen tap stays off until Show's walk-in finishes, so Confirm can't fire during the
		// entrance.
		this.screenButton.Deactivate();
	}

	public void Confirm()
	{
		AudioController.PlaySFX(SFX_ID.UI_Click, null);
		// Only the yes button leaves; no just closes the dialog.
		DialogController.Show(new DialogSetting(Translate.T("ui.leaveView"), Translate.T("keyword.yes"), delegate
		{
			this.Exit();
		}, Translate.T("keyword.no"), null));
	}

	public void Exit()
	{
		// The screen fades to black on the popup layer first, then the normal background is
		// restored and the game returns to the main menu.
		Game.GameBase.FadeInBlackAtPopupLayer(1f, delegate
		{
			BackgroundController.SetBackground(BackgroundController.backgroundID.normal);
			GameFlow.BackToMainMenu();
		});
	}

	public override void Show(Action onComplete = null)
	{
		// The panel stays hidden until the screen is black, so it first appears as the black fades
		// out.
		base.gameObject.SetActive(false);
		Game.GameBase.FadeInBlackAtPopupLayer(1f, delegate
		{
			Game.GameBase.FadeOutBlack(null);
			base.gameObject.SetActive(true);
			this.WalkInFromBottom(delegate
			{
				// onComplete is called without a null check, so callers must pass one.
				onComplete();
				this.screenButton.Activate();
			});
		});
	}

	public override void AfterShow()
	{
		// The tutorial comes first, then the dialog matching the race's event type, if the race is
		// an event.
		this.ShowTutorial();
		if (Game.RuntimeData.raceIsEvent)
		{
			switch (Game.RuntimeData.raceEventType)
			{
			case RaceEventType.EP:
				DialogController.ShowEvent(new EventDialog.Parameter
				{
					data = Game.RuntimeData.raceEventEP
				}, EventDialogType.EP);
				break;
			case RaceEventType.COOP:
			{
				// The completion state shows once currentScore reaches or passes targetScore; for
				// example, 100 of 100 counts as complete.
				bool showComplete = Game.RuntimeData.raceEventCoop.currentScore >= Game.RuntimeData.raceEventCoop.targetScore;
				DialogController.ShowEvent(new CoopEventDialog.Parameter
				{
					showComplete = showComplete,
					data = Game.RuntimeData.raceEventCoop
				}, EventDialogType.Coop);
				break;
			}
			case RaceEventType.Team_2P:
			{
				TeamEventDialog_Get.Param param = new TeamEventDialog_Get.Param
				{
					eventType = RaceEventType.Team_2P,
					data = Game.RuntimeData.raceEventTeam_2p
				};
				// Team events show the gain dialog first and open the team dialog when it closes.
				DialogController.ShowEvent(param, EventDialogType.Team_Get, delegate
				{
					DialogController.ShowEvent(new TeamEventDialog.Parameter
					{
						eventType = RaceEventType.Team_2P,
						data = Game.RuntimeData.raceEventTeam_2p
					}, EventDialogType.Team);
				});
				break;
			}
			case RaceEventType.Team_4P:
			{
				TeamEventDialog_Get.Param param2 = new TeamEventDialog_Get.Param
				{
					eventType = RaceEventType.Team_4P,
					data = Game.RuntimeData.raceEventTeam_4p
				};
				DialogController.ShowEvent(param2, EventDialogType.Team_Get, delegate
				{
					DialogController.ShowEvent(new TeamEventDialog.Parameter
					{
						eventType = RaceEventType.Team_4P,
						data = Game.RuntimeData.raceEventTeam_4p
					}, EventDialogType.Team);
				});
				break;
			}
			}
		}
	}

	public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
	{
		// Game-play data is cleared only when a completion callback is given, but the black fade
		// is lifted either way.
		if (onComplete != null)
		{
			Game.RuntimeData.ClearGamePlayData();
			onComplete();
		}
		Game.GameBase.FadeOutBlack(null);
	}

	public override void AfterDismiss()
	{
		// The popups chain as owner level-up, then jockey level-up, then daily login. Each step
		// starts from the previous popup's Dismiss through its onComplete.
		if (Game.RuntimeData.isOwnerLvUp && Game.RuntimeData.isJockeyLvUp)
		{
			this.ShowOwnerLvUp(delegate
			{
				this.ShowJockeyLvUp(new Action(this.ShowDailyLogin));
			});
		}
		else if (Game.RuntimeData.isOwnerLvUp)
		{
			this.ShowOwnerLvUp(new Action(this.ShowDailyLogin));
		}
		else if (Game.RuntimeData.isJockeyLvUp)
		{
			this.ShowJockeyLvUp(new Action(this.ShowDailyLogin));
		}
		else
		{
			this.ShowDailyLogin();
		}
		// The flags are reset right away, because the popups above already carry their types.
		Game.RuntimeData.isOwnerLvUp = false;
		Game.RuntimeData.isJockeyLvUp = false;
	}

	public void ShowOwnerLvUp(Action onComplete = null)
	{
		ViewController.ShowPopupView(ViewIdentifier.PopupEffect_View, new PopupEffect_View.Param
		{
			type = PopupEffectType.OwnerLvUp,
			onComplete = delegate
			{
				// This wrapper tolerates a null onComplete.
				if (onComplete != null)
				{
					onComplete();
				}
			}
		});
	}

	public void ShowJockeyLvUp(Action onComplete = null)
	{
		ViewController.ShowPopupView(ViewIdentifier.PopupEffect_View, new PopupEffect_View.Param
		{
			type = PopupEffectType.JockeyLvUp,
			onComplete = delegate
			{
				if (onComplete != null)
				{
					onComplete();
				}
			}
		});
	}

	public void ShowDailyLogin()
	{
		// This runs once per deferred first login: it shows the daily screen, then the
		// announcement.
		if (Game.RuntimeData.isDeferFirstLogin)
		{
			GameFlow.ShowDaily(new Action(GameFlow.ShowAnnounement));
			Game.RuntimeData.isDeferFirstLogin = false;
		}
	}

	public void ShowTutorial()
	{
		// The flag is cleared before the talk starts, so the tutorial appears only on the first
		// race end.
		if (PlayerPrefController.firstEndRace)
		{
			PlayerPrefController.firstEndRace = false;
			// The first line substitutes the current horse's name for @name.
			DialogController.ShowTalk(0, new List<string>
			{
				Translate.T("secretary.tutorial.028", new object[]
				{
					"@name",
					Game.RuntimeData.currentEntry.horseName
				}),
				Translate.T("secretary.tutorial.029"),
				Translate.T("secretary.tutorial.030"),
				Translate.T("secretary.tutorial.031"),
				Translate.T("secretary.tutorial.032"),
				Translate.T("secretary.tutorial.033")
			}, null);
		}
	}
}
