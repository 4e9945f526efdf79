/*
 * Popup that lists the user's jockeys in a fixed number of slots and lets the user buy more slots
 * with gold. SetupJockeySlot rebuilds the slot list from hostJockeyDict and jockeyCapacity. It
 * runs again after a successful extend request so the new slots appear. AfterShow plays a tutorial
 * talk the first time the popup is opened.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class Jockey_View : View {
    public UIComponent container;
    public ScrollView scrollView;
    public UIButton closeButton;
    public UIButton levelupButton;

    public override void Setup (object obj = null) {
        closeButton.Setup(() => { ViewController.ClosePopupView(ViewIdentifier.Jockey_View); });
        levelupButton.Setup(AskLevelup, Translate.T("keyword.extend"));
        SetupJockeySlot();
    }

    public void SetupJockeySlot () {
        // Clearing first makes repeated calls replace the slots instead of adding to them.
        scrollView.Clear();

        var hjDs = Game.RuntimeData.hostJockeyDict.Values.ToList();
        var slots = new List<UIComponent>();

        // One slot per unit of capacity, filled with jockeys in dictionary order and padded with
        // empty slots. Capacity 5 with 3 jockeys gives 3 filled slots and 2 empty ones; jockeys
        // beyond capacity get no slot.
        for (int i = 0; i < Game.RuntimeData.user.jockeyCapacity; i++) {
            var jI = ZALLALOR_ResourcesController.Create<JockeySlot>(PrefabID.JockeySlot);
            if (i < hjDs.Count) {
                jI.Setup(hjDs[i]);
            } else {
                jI.Setup(null);
            }
            slots.Add(jI);
        }

        scrollView.Setup(new ScrollView.Setting() {
            itemList = slots,
            space = 30
        });
    }

    public void Refresh (bool withAnimation = true) {
        if (withAnimation) {
            container.ScaleOut(() => {
                _Refresh();
                container.ScaleIn();
            });
        } else {
            _Refresh();
        }
    }

    void _Refresh () {
        SetupJockeySlot();
    }

    public void AskLevelup () {
        var prevCapa = Game.RuntimeData.user.jockeyCapacity;

        var ds = DialogTemplete.GetAskSpendDialogSetting(
            CurrencyType.gold,
            Translate.T("dialog.jockey.ExtendConfirm"),
            Game.Config.Cost_ExtendJockeySpace,
            LevelUp
        );

        // Prepends the capacity change, taken at ask time: capacity 10 with jockeyExCapacity 5
        // shows "10 > 15" above the confirmation text.
        ds.content = prevCapa + " > " + (prevCapa + Game.Config.jockeyExCapacity) + "\n" + ds.content;

        DialogController.Show(ds);
    }

    public void LevelUp () {
        var je = new API.Jockey.JockeyExtend(LevelUpSuccess);
        je.Request();
    }

    public void LevelUpSuccess () {
        DialogController.Show(new DialogSetting(Translate.T("dialog.jockey.extended"), Translate.T("keyword.ok")));
        // Rebuilds without animation, using whatever jockeyCapacity holds when the request
        // succeeds.
        _Refresh();
    }

    public override void Show (Action onComplete = null) {
        container.ScaleIn(onComplete);
    }

    public override void AfterShow () {
        ShowTutorial();
    }

    public override void Dismiss (Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL) {
        container.ScaleOut(onComplete);
    }

    public void ShowTutorial () {
        if (PlayerPrefController.firstInJockey) {
            // The flag is cleared before the talk starts, so the tutorial shows only once.
            PlayerPrefController.firstInJockey = false;
            DialogController.ShowTalk(0, new List<string> {
                Translate.T("secretary.tutorial.036"),
                    Translate.T("secretary.tutorial.037"),
                    Translate.T("secretary.tutorial.038")
            });
        }
    }
}
