/*
 * Runs the single header button. Its icon switches between a gear and a close mark, and a tap
 * returns to NONE, exits a race, or opens settings depending on ViewController.CurrentViewId.
 */
using UnityEngine;
using Game;
using Data;

public class MainMenu_HeaderButton_View : View
{
    public enum IconType
    {
        gear,
        x
    }

    public UIButton settingButton;

    /// <summary>
    /// Indexed by the IconType value, so the order must match the enum: gear 0, x 1.
    /// </summary>
    public readonly string[] iconSpriteName = new string[] { "Button_Setting", "Dialog01_Close" };

    public override void Setup(object obj = null)
    {
        settingButton.Setup(OnClick, string.Empty);
    }

    public override void Show(System.Action onComplete)
    {
        WalkInFromTop_Half(onComplete);
    }

    public override void Dismiss(System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        WalkOut(onComplete);
    }

    /// <summary>
    /// With isForce the icon swaps at once; otherwise the panel walks out, swaps the icon, and
    /// walks back in from the top.
    /// </summary>
    public void Change(IconType iconType, bool isForce = false)
    {
        if (isForce == true)
        {
            _Setup(iconType);
        }
        else
        {
            WalkOut(delegate
            {
                _Setup(iconType);
                WalkInFromTop_Half(null);
            });
        }
    }
    public void _Setup(IconType iconType)
    {
        if (iconType == IconType.gear)
        {
            // The gear sprite is drawn at 0.9 scale, while the close sprite uses full scale.
            settingButton.sprite.scale = new Vector3(0.9f, 0.9f, 0.9f);
        }
        else if (iconType == IconType.x)
        {
            settingButton.sprite.scale = new Vector3(1f, 1f, 1f);
        }
        settingButton.sprite.SetSprite(iconSpriteName[(int)iconType]);
    }

    public void OnClick()
    {
        // Five full views go back to NONE, Race_View hands off to its own exit handler, and any
        // other view opens the Setting_View popup.
        switch (ViewController.CurrentViewId)
        {
            case ViewIdentifier.Store_View:
            case ViewIdentifier.Auction_View:
            case ViewIdentifier.Breed_View:
            case ViewIdentifier.Achievement_View:
            case ViewIdentifier.Shop_View:
                ViewController.Show(ViewIdentifier.NONE);
                break;
            case ViewIdentifier.Race_View:
                ((Race_View)ViewController.GetCurrentView()).OnExitClicked();
                break;
            default:
                ViewController.ShowPopupView(ViewIdentifier.Setting_View);
                break;
        }
    }
}
