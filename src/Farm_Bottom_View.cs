/*
 * Bottom bar for the farm screen, with a back button and a breed button. Back closes this static
 * view and passes a callback that shows the main menu bottom view, and breed opens the breed view.
 * Show and Dismiss each refresh the center panel before sliding the bar in from the bottom or
 * walking it out.
 */
using UnityEngine;

public class Farm_Bottom_View : View
{
    public UIButton backButton;
    public UIButton breedButton;

    public override void Setup(object obj = null)
    {
        backButton.Setup(delegate
        {
            ViewController.CloseStaticView(viewIdentifier, delegate()
            {
                ViewController.ShowStaticView(ViewIdentifier.MainMenu_Bottom_View, null);
            });
        }, Translate.T("keyword.back"));

        breedButton.Setup(delegate
        {
            ViewController.Show(ViewIdentifier.Breed_View);
        }, Translate.T("keyword.breed"));

        base.Setup(null);
    }

    public override void Show(System.Action onComplete)
    {
        GameFlow.RefreshCenterPanel(false, true);

        WalkInFromBottom_Half(onComplete);
    }

    public override void Dismiss(System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        GameFlow.RefreshCenterPanel(true);

        WalkOut(onComplete);
    }
}
