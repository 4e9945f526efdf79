/*
 * Shows the daily login reward popup. Setup builds one reward card per day from the passed Param
 * and marks the days already collected. AfterShow then highlights today's card, and AfterDismiss
 * runs the caller's OnClose callback. Tapping the screen or the close button closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class Daily_View : View {
    public Button screenButton;

    public UIButton closeButton;
    public UIComponent root;

    public Transform [] dayRoots;
    public System.Action OnClose;

    private Param param;
    public List<NewItemCard> itemList = new List<NewItemCard>();

    /// <summary>
    /// obj must be a Param, because param.OnClose is read straight away and a null or wrong object
    /// throws here.
    /// </summary>
    public override void Setup(object obj = null) {
        param = (Param) obj;
        OnClose = param.OnClose;

        // Two separate handlers are added, so one tap closes the popup and also plays the click
        // sound.
        screenButton.OnTap += () => {
            ViewController.ClosePopupView (viewIdentifier);
        };

        screenButton.OnTap += () => {
            AudioController.PlaySFX (SFX_ID.UI_Click);
        };

        closeButton.Setup (()=> {
            ViewController.ClosePopupView (viewIdentifier);
        }, string.Empty);

        // Card i is parented to dayRoots[i], so dayRoots needs at least as many entries as
        // newItemData.
        for (int i=0; i < param.newItemData.Count; i++) {

            var newItemCard = ZALLALOR_ResourcesController.Create<NewItemCard> (PrefabID.NewItemCard, dayRoots [i]);
            newItemCard.Setup (Translate.T("ui.day." + (i + 1)), param.newItemData [i]);
            // With keepLogin 3, indices 0 and 1 (days 1 and 2) are marked Received, and index 2 is
            // left for AfterShow.
            if (i + 1 < Game.RuntimeData.keepLogin)
            {
                newItemCard.SetState(NewItemCard.State.Received);
            }
            itemList.Add (newItemCard);
        }
    }

    public override void Show(System.Action onComplete=null) {
        root.ScaleIn (onComplete);
    }

    public override void AfterShow() {

        // Index keepLogin - 1 is today's card, so keepLogin must be between 1 and the number of
        // cards or this throws.
        Game.GameBase.StartCoroutineAction(()=>{
        itemList[Game.RuntimeData.keepLogin - 1].SetState(NewItemCard.State.ReceiveNow);
        },1f);
    }

    public override void Dismiss( System.Action onComplete=null, ViewIdentifier nextViewID=ViewIdentifier.NULL) {
        root.ScaleOut (onComplete);
    }

    public override void AfterDismiss() {
        if (OnClose != null) {
            OnClose ();
        }
    }

    public class Param {
        public System.Action OnClose;
        public List<NewItemData> newItemData = new List<NewItemData> ();
    }
}
