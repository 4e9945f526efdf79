/*
 * Popup that lists another player's horses as scrollable cards and opens a read-only detail popup
 * when a card is tapped. Setup takes the horse list, wires the close button, then builds the
 * cards. The horse list and the card list are fields shared by Setup and SetupScrollView. Show and
 * Dismiss only scale the root component in or out.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendHouse_View : View
{
    public UIComponent root;

    public ScrollView scrollView;
    public UIButton closeButton;

    List<Data.HorseData> horseDataList = new List<Data.HorseData>();

    List<UIComponent> uiComList = new List<UIComponent>();

    public override void Setup(object obj = null)
    {
        // With a null argument the previous list is kept, which starts out empty, so the scroll
        // view then shows no cards.
        if (obj != null)
            horseDataList = (List<Data.HorseData>)obj;

        closeButton.Setup(delegate
        {
            ViewController.ClosePopupView(viewIdentifier);
        }, string.Empty);

        SetupScrollView();
    }

    /* Methods */
    public void SetupScrollView()
    {
        // Both the visual contents and the card list are emptied first, so rebuilding never stacks
        // old cards under new ones.
        scrollView.Clear();
        uiComList.Clear();

        foreach (var data in horseDataList)
        {
            var horseCard = HorseInfoCard.Create(data);
            horseCard.button.OnTap += delegate
            {
                // Reads the data back from the card created in this iteration, so each tap opens
                // that card's own horse.
                ShowHorseInfoView(horseCard.data);
            };
            horseCard.horseStatus.gameObject.SetActive(false);
            // uiComList is cleared above, so a second Setup call passes only the new cards to the
            // container.
            uiComList.Add(horseCard);
        }

        scrollView.SetupAutoArrangeContainer(uiComList);
    }

    public void ShowHorseInfoView(Data.HorseData horse)
    {
        AudioController.PlaySFX(SFX_ID.UI_Click);

        ViewIdentifier newViewID = ViewIdentifier.HorseInfo_View;
        var parameter = new HorseInfo_View.parameter();
        parameter.horseData = horse;
        // Marked as not the player's own horse, since these horses come from the friend's list
        // passed to Setup.
        parameter.isMyHorse = false;
        ViewController.ShowPopupView(newViewID, parameter);
    }

    /* Overrides */
    public override void Show(System.Action onComplete = null)
    {
        root.ScaleIn(onComplete);
    }

    public override void Dismiss(System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        root.ScaleOut(onComplete);
    }

}
