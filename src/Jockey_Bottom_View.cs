/*
 * Bottom bar for the jockey section. Back closes this static view and, when that finishes, shows
 * the main menu bottom bar. The other two buttons open the jockey list popup and the silk editor
 * popup. It slides in from the bottom on Show and walks out on Dismiss.
 */
using System;

public class Jockey_Bottom_View : View {
    public UIButton backButton;
    public UIButton jockeyButton;
    public UIButton jSilkButton;

    public override void Setup (object obj = null) {
        backButton.Setup(() => {
            ViewController.CloseStaticView(viewIdentifier, () => {
                ViewController.ShowStaticView(ViewIdentifier.MainMenu_Bottom_View);
            });
        }, Translate.T("keyword.back"));
        jockeyButton.Setup(() => { ViewController.ShowPopupView(ViewIdentifier.Jockey_View); }, Translate.T("keyword.jockey"));
        jSilkButton.Setup(() => { ViewController.ShowPopupView(ViewIdentifier.JockeySilk_View); }, Translate.T("keyword.jockeySilk"));
        base.Setup(null);
    }

    public override void Show (Action onComplete) {
        WalkInFromBottom_Half(onComplete);
    }

    public override void Dismiss (Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL) {
        WalkOut(onComplete);
    }
}
