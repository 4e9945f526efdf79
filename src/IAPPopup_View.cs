/*
 * Builds a popup listing gold purchase options: Setup wires the close button and rebuilds the
 * scroll list with one ShopItemOption per entry in Game.RuntimeData.iapGoldList, while Show and
 * Dismiss scale the root component in and out.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class IAPPopup_View : View
{
    // == Component ==

    public UIComponent root;
    public UIButton closeButton;
    public ScrollView scrollView;

    List<UIComponent> itemList = new List<UIComponent>();

    // == Function ==

    public override void Setup(object obj = null)
    {
        // close button
        closeButton.Setup(() => { ViewController.ClosePopupView(viewIdentifier); }, string.Empty);
        SetupShopScrollView();
    }

    private void SetupShopScrollView()
    {
        // The scroll view and itemList are both cleared first, so calling Setup again rebuilds the
        // list rather than appending duplicate options.
        scrollView.Clear();
        itemList.Clear();
        foreach (var data in Game.RuntimeData.iapGoldList)
        {
            ShopItemOption om = ZALLALOR_ResourcesController.Create<ShopItemOption>(PrefabID.ShopItemOption, null);
            om.Setup(data);
            itemList.Add(om);
        }
        scrollView.SetupAutoArrangeContainer(itemList, null);
    }

    public override void Show(Action onComplete = null)
    {
        root.ScaleIn(onComplete);
    }

    public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        root.ScaleOut(onComplete);
    }
}
