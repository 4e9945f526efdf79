/*
 * Runs the main menu's bottom bar. Setup subscribes to user updates to pick the stable button
 * sprite, and gives each button its label and action. Store, auction and shop open full views.
 * Farm, train and jockey first close this static view and open their own bottom view once it is
 * closed. Dropping a horse card on the train or race button acts on that horse. After the bar
 * walks in, ShowTutorial runs either the first farm tutorial step or the pointer from the stable
 * to the race button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Data;

public class MainMenu_Bottom_View : View {

  public UIButton storeButton,
                  auctionButton,
                  farmButton,
                  houseButton,
                  jockeyButton,
                  shopButton,
                  raceButton;

  public ScrollBanner scrollBanner;

  public override void Setup(object obj = null) {
    UserControl.UserUpdate += OnUserUpdate;
    OnUserUpdate(Game.RuntimeData.user);


    storeButton.Setup(
      () => { ViewController.Show(ViewIdentifier.Store_View); },
      Translate.T("keyword.store")
    );

    auctionButton.Setup(
      () => { ViewController.Show(ViewIdentifier.Auction_View); },
      Translate.T("keyword.auction")
    );

    farmButton.Setup(
      () => {
        // The next static view is opened only in the close callback, so the two bars never animate
        // in at the same time.
        ViewController.CloseStaticView(viewIdentifier, () => {
          ViewController.ShowStaticView(ViewIdentifier.Farm_Bottom_View);
        });
      },
      Translate.T("keyword.farm")
    );

    houseButton.Setup(
      () => {
        ViewController.CloseStaticView(viewIdentifier, () => {
          ViewController.ShowStaticView(ViewIdentifier.Train_Bottom_View);
        });
      },
      Translate.T("keyword.train")
    );

    // Only a horse entry that is not a card and whose horseType is Race triggers the train
    // button's tap. The drop action runs in every case when one is given.
    houseButton.button.OnDropIn += (button, action) => {
      AudioController.PlaySFX(SFX_ID.UI_Click);
      HorseInfoCard card = button.gameObject.GetComponent<HorseInfoCard>();
      if (card != null && !card.isCard) {
        HorseData horseData = card.data;
        if (horseData.horseType == HorseType.Race) {
          houseButton.button.OnTap();
        }
      }
      if (action != null)
          action();
    };

    jockeyButton.Setup(
      () => {
        ViewController.CloseStaticView(viewIdentifier, () => {
          ViewController.ShowStaticView(ViewIdentifier.Jockey_Bottom_View);
        });
      },
      Translate.T("keyword.jockey")
    );

    shopButton.Setup(
      () => { ViewController.Show(ViewIdentifier.Shop_View); },
      Translate.T("keyword.shop")
    );

    raceButton.Setup(null, Translate.T("keyword.race"));

    // Status 1 and status 2 each give a secretary warning, and any other status opens the race
    // view with that horse. A dropped card item gets an invalid-type dialog instead.
    raceButton.button.OnDropIn += (button, action) => {
      AudioController.PlaySFX(SFX_ID.UI_Click);
      HorseInfoCard card = button.gameObject.GetComponent<HorseInfoCard>();
      if (card != null) {
        if (!card.isCard) {
          HorseData data = card.data;
          if (data.status == 1) {
            DialogController.ShowTalk(SPRITE_ID.Portrail_HH, Translate.T("dialog.horse.status.raceNotTrained"));
          } else if (data.status == 2) {
            DialogController.ShowTalk(SPRITE_ID.Portrail_HH, Translate.T("dialog.horse.status.raceNotFeeded"));
          } else {
            ViewController.Show(ViewIdentifier.Race_View, data);
          }
        } else {
          DialogController.Show(new DialogSetting(Translate.T("ui.race.invalidHorseType"), Translate.T("keyword.ok")));
        }
      }
      if (action != null) { action(); }
    };

    // The tap handler is added only when a URL is configured. The base URL is joined directly to
    // "uid=", so any separator has to be part of racelistUrl already.
    if(!string.IsNullOrEmpty(Game.Config.racelistUrl)) {
      raceButton.button.OnTap += () => {
        Game.GameBase.OpenURL(Game.Config.racelistUrl + "uid=" + Game.RuntimeData.user.uid + "&session=" + Game.RuntimeData.user.session);
      };
    }

    // The banner gets the same uid and session query string, and it is hidden when there are no ad
    // hoc events.
    if(Game.RuntimeData.eventAdhocList.Count > 0) {
      scrollBanner.Setup(Game.RuntimeData.eventAdhocList, "uid=" + Game.RuntimeData.user.uid + "&session=" + Game.RuntimeData.user.session);
      scrollBanner.gameObject.SetActive(true);
    } else {
      scrollBanner.gameObject.SetActive(false);
    }
  }

  public void OnUserUpdate(Data.User user) {
    // Sprites are picked by house level: 5 and up use Stable03, 3 to 4 use Stable02, and anything
    // lower uses Stable01. For example, level 4 gives Button_Stable02.
    if (user.houseLV >= 5) {
      houseButton.sprite.SetSprite("Button_Stable03");
    } else if (user.houseLV >= 3) {
      houseButton.sprite.SetSprite("Button_Stable02");
    } else {
      houseButton.sprite.SetSprite("Button_Stable01");
    }
  }

  public override void Show(Action onComplete) {
    WalkInFromBottom_Half(onComplete);
  }

  public override void AfterShow() {
    ShowTutorial();
  }

  public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL) {
    WalkOut(onComplete);
  }

  public void ShowTutorial() {
    // Setting firstInFarm to 1 here makes the farm intro run only once. It masks everything except
    // the farm button and moves the farm tutorial to SelectChild1.
    if(PlayerPrefController.firstInFarm == 0) {
      TutorialMaskGenerator.CreateFullScreen(farmButton.button.GetCenterBaseRect());

      DialogController.ShowTalk(SPRITE_ID.Portrail_HH, Translate.T("secretary.tutorial.006"));
      TutorialController.farmStep = TutorialController.Step.SelectChild1;
      PlayerPrefController.firstInFarm = 1;
    } else if(TutorialController.trainStep == TutorialController.Step.GoToRace) {

      TutorialMaskGenerator.DisableMask();
      DialogController.ShowTalk( SPRITE_ID.Portrail_HH,
                                 new List<string>(){ Translate.T("secretary.tutorial.024") },
                                 () => {
                                  // After the talk, taps are disabled and a finger moves from the
                                  // first stable in the center panel to the race button. The start
                                  // z is set 2000 below the button's z and the end z is moved 100
                                  // lower. The train step is then cleared so that this branch does
                                  // not run again.
                                  iTouch.tapEnable = false;

                                  Vector3 StablePos = ViewController.GetStaticView<MainMenu_CenterPanel_View>(ViewIdentifier.MainMenu_CenterPanel_View).houseScrollView.GetContainList()[0].transform.position;
                                  Vector3 RaceButtonPos = raceButton.transform.position;
                                  StablePos.z = RaceButtonPos.z - 2000.0f;
                                  RaceButtonPos.z += -100.0f;

                                  Finger.MoveFromTo(StablePos, RaceButtonPos);

                                  TutorialController.trainStep = TutorialController.Step.NONE;
                                 });
    }

  }



}
