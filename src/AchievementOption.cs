/*
 * Builds one row of an achievement list and handles its claim. Setup stores the achievement data,
 * creates a reward icon under iconRoot, fills the title and reward text, wires the claim button to
 * Claim and applies the state passed in. SetState switches the claimed and finished markers and
 * the button, and resizes both title bars to match. Claim sends a ClaimAchievement request with
 * ClaimSuccess as its callback, which shows a dialog and refreshes the current view.
 */
using API.User;
using Data;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class AchievementOption : UIComponent
{
    /// <summary>
    /// The integer values are the ones Setup receives as an int and casts straight to this enum.
    /// </summary>
    public enum State
    {
        unfinsih = 0,
        finished = 1,
        claimed = 2
    }

    public Data.AchievementData   data;
    public RectTransform        rectT;
    public RectTransform        titleBarUp_RectT;
    public RectTransform        titleBarDown_RectT;
    public tk2dSlicedSprite     background;
    public TextMesh             titleLabel;
    public TextMesh             contentLabel;
    public Transform            iconRoot;
    private AllItemIcon         icon;
    public TextMesh             finishedLabel;
    public tk2dSprite           newSprite;
    public TextMesh             progressLabel;
    public tk2dSprite           receivedLabel;
    public UIButton             claimButton;

    public void Setup(Data.AchievementData aData, int state)
    {
        data = aData;

        // A new icon is created under iconRoot on every call to Setup.
        icon = ZALLALOR_ResourcesController.Create<AllItemIcon>(PrefabID.AllItemIcon, iconRoot);
        icon.transform.SetLocalZ(-5);
        TextControl.SetText(titleLabel, data.name);

        string itemName;
        string iconSpriteName;
        ZALLALOR_Common.GetItemData(data.itemType, data.itemID, out itemName,out iconSpriteName);
        // The reward line is the translated reward keyword, a colon, the item name and " x" with
        // the quantity, so a quantity of 3 ends in "x3".
        TextControl.SetText(contentLabel, Translate.T("keyword.reward") + ": " + itemName + " x" + data.itemQty);
        icon.Setup(data.itemType, iconSpriteName);
        claimButton.Setup(()=>{Claim();}, Translate.T("keyword.receive"));
        SetState((State)state);
    }

    public void SetState(State state)
    {
        receivedLabel.gameObject.SetActive(state == State.claimed);
        finishedLabel.gameObject.SetActive(state == State.finished);
        // The claim button only appears in the finished state, so a claimed or unfinished
        // achievement cannot be claimed from this row.
        claimButton.gameObject.SetActive(state == State.finished);

        // Unfinished rows pull the right edge of both title bars 10 units in from the anchor; the
        // other two states pull it 220 units in, and _Setup is run again after each offset change.
        if (state == State.unfinsih)
        {
            titleBarUp_RectT.offsetMax = new Vector2(-10, titleBarUp_RectT.offsetMax.y);
            titleBarUp_RectT.GetComponent<AutoFill_Sprite>()._Setup();
            titleBarDown_RectT.offsetMax = new Vector2(-10, titleBarDown_RectT.offsetMax.y);
            titleBarDown_RectT.GetComponent<AutoFill_Sprite>()._Setup();
        }
        else
        {
            titleBarUp_RectT.offsetMax = new Vector2(-220, titleBarUp_RectT.offsetMax.y);
            titleBarUp_RectT.GetComponent<AutoFill_Sprite>()._Setup();
            titleBarDown_RectT.offsetMax = new Vector2(-220, titleBarDown_RectT.offsetMax.y);
            titleBarDown_RectT.GetComponent<AutoFill_Sprite>()._Setup();
        }
    }

    public void SetupRectT()
    {
        // Left and right offsets are both set to 10, then the background is sized to the resulting
        // rect.
        rectT.offsetMin = new Vector2(10, rectT.offsetMin.y);
        rectT.offsetMax = new Vector2(10, rectT.offsetMax.y);
        background.dimensions = new Vector2(rectT.rect.width, rectT.rect.height);
    }

    public void Claim()
    {
        var request = new ClaimAchievement(data.ID, ClaimSuccess);
        request.Request();
    }

    public void ClaimSuccess()
    {
        DialogController.Show(Translate.T("dialog.claimedAchievement"));

        // A direct cast throws if the current view is some other type, while a null view passes
        // the cast and the refresh is skipped.
        var view = (Achievement_View)ViewController.GetCurrentView();
        if (view != null)
        {
            view.Refresh();
        }


    }
}
