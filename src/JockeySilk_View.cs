/*
 * Builds a popup where the user picks a silk pattern plus main and sub colors, previews them on a
 * 3D model they can rotate, and saves the choice on close. Setup creates one option per pattern
 * and per color and sorts the patterns. It also starts the model scene from the user's saved silk
 * and seeds patternID, mainColorID and subColorID from the same saved values. Selection callbacks
 * update those three fields and the model; owned patterns apply at once, while priced ones go
 * through a spend dialog and a purchase request first. LeaveView sends a change request only when
 * a field differs from the saved value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class JockeySilk_View : View {
    public class Parameter {

    }

    public UIComponent container;
    public UIButton closeButton;
    public ScrollView patternScrollView;
    public ScrollView colorScrollView;
    public UITabPanel colorTabPanel;
    public Button silkArea;

    public tk2dSlicedSprite viewCover;

    List<UIComponent> patternUIComList = new List<UIComponent>();
    List<UIComponent> colorUIComList = new List<UIComponent>();
    JockeySilkScene silkScene;
    Camera3Dto2D camera3D;

    int patternID;
    int mainColorID;
    int subColorID;

    /// <summary>
    /// Decides which slot a color pick writes to; it starts true and becomes false when the tab
    /// panel reports any tab other than 0.
    /// </summary>
    bool isEditingMainColor = true;

    Parameter param;

    public override void Setup (object obj = null) {
        closeButton.Setup(LeaveView);
        foreach (var pData in Game.RuntimeData.jockeySilkDict) {
            var po = ZALLALOR_ResourcesController.Create<JockeySilk_PatternOption>(PrefabID.JockeySilk_PatternOption);
            po.UIID = pData.Value.ID;
            // UIID is set to the pattern ID so BuySilkSuccess can find this option again by ID.
            po.Setup(pData.Value.ID, onPatternSelected);
            patternUIComList.Add(po);
        }
        // The sort key is the pattern ID, shifted by -1000 for owned patterns and by -500 for
        // unowned ones with a nonzero currency. Owned ID 7 gives -993, priced ID 3 gives -497 and
        // free unowned ID 1 gives 1, so owned patterns come first, then purchasable ones, then the
        // rest, as long as IDs stay below 500.
        patternUIComList = patternUIComList.OrderBy(option => {
            var po = option as JockeySilk_PatternOption;
            return po.patternID + (Game.RuntimeData.user.silkList.Contains(po.patternID) ? -1000 : Game.RuntimeData.jockeySilkDict[po.patternID].currency != 0 ? -500 : 0);
        }).ToList();
        patternScrollView.Setup(new ScrollView.Setting() {
            itemList = patternUIComList,
            space = 20
        });

        foreach (var colorData in Game.Database.jockeySilkColorDict) {
            var ci = ZALLALOR_ResourcesController.Create<JockeySilk_ColorOption>(PrefabID.JockeySilk_ColorOption);
            ci.Setup(colorData.Key, onColorSelected);
            ci.isSelected = false;
            colorUIComList.Add(ci);
        }
        colorScrollView.Setup(new ScrollView.Setting() {
            itemList = colorUIComList,
            space = 20
        });

        colorTabPanel.Setup(OnColorTabChanged, Translate.T("ui.jockey.silk.mainColor"), Translate.T("ui.jockey.silk.subColor"));

        silkArea.OnDrag = OnSilkDrag;

        silkScene = ModelController.Setup<JockeySilkScene>(ModelType.JockeySilk);
        silkScene.Setup(Game.RuntimeData.user.silkPatternID, Game.RuntimeData.user.silkMainColorID, Game.RuntimeData.user.silkSubColorID);

        RefreshPatternState(Game.RuntimeData.user.silkPatternID);
        // Only the main color is highlighted here, because the tab panel starts on the main color
        // tab.
        RefreshColorState(Game.RuntimeData.user.silkMainColorID);

        // LeaveView compares these with the saved values, so they must equal them after Setup or
        // closing without changes would send a ChangeSilk request.
        patternID = Game.RuntimeData.user.silkPatternID;
        mainColorID = Game.RuntimeData.user.silkMainColorID;
        subColorID = Game.RuntimeData.user.silkSubColorID;
    }

    /// <summary>
    /// An owned pattern becomes the selection at once. An unowned pattern with a nonzero currency
    /// opens a spend dialog whose confirm buys it. An unowned pattern with zero currency, or an ID
    /// missing from jockeySilkDict, only plays the failure sound.
    /// </summary>
    public void onPatternSelected (JockeySilk_PatternOption patternOption) {
        if (Game.RuntimeData.user.silkList.Contains(patternOption.patternID)) {
            RefreshPatternState(patternOption.patternID);
            silkScene.silk.SetTexture(patternOption.patternID);
            patternID = patternOption.patternID;
            return;
        } else if (Game.RuntimeData.jockeySilkDict.ContainsKey(patternOption.patternID)) {
            if (Game.RuntimeData.jockeySilkDict[patternOption.patternID].currency != 0) {
                DialogController.Show(
                    DialogTemplete.GetAskSpendDialogSetting(
                        Game.RuntimeData.jockeySilkDict[patternOption.patternID].currencyType,
                        Translate.T("dialog.confirmBuyPattern"),
                        Game.RuntimeData.jockeySilkDict[patternOption.patternID].cost,
                        () => {
                            BuySilk(patternOption.patternID);
                        }
                    )
                );
            } else {
                AudioController.PlaySFX(SFX_ID.UI_Dialog_False);
            }
        } else {
            AudioController.PlaySFX(SFX_ID.UI_Dialog_False);
        }
    }

    /// <summary>
    /// The highlight always moves to the picked color, but the tab decides which field changes and
    /// which model call is made: main uses SetColor, sub uses SetMaskColor.
    /// </summary>
    public void onColorSelected (JockeySilk_ColorOption colorOption) {
        RefreshColorState(colorOption.colorID);
        if (isEditingMainColor) {
            mainColorID = colorOption.colorID;
            silkScene.silk.SetColor(colorOption.colorID);
        } else {
            subColorID = colorOption.colorID;
            silkScene.silk.SetMaskColor(colorOption.colorID);
        }
    }

    /// <summary>
    /// Per option: the given id is unblackened with no price. Other owned patterns are blackened.
    /// Unowned patterns with a nonzero currency show their price and are blackened. Unowned free
    /// patterns, and patterns missing from jockeySilkDict, are deep blackened.
    /// </summary>
    public void RefreshPatternState (int id) {
        foreach (var pUI in patternUIComList) {
            var pO = pUI as JockeySilk_PatternOption;

            if (pO.patternID == id) {
                pO.isBlacken = false;
                pO.DisablePrice();
            } else if (Game.RuntimeData.user.silkList.Contains(pO.patternID)) {
                pO.isBlacken = true;
            } else if (Game.RuntimeData.jockeySilkDict.ContainsKey(pO.patternID)) {
                if (Game.RuntimeData.jockeySilkDict[pO.patternID].currency == 0) {
                    pO.DisablePrice();
                    pO.isDeepBlacken = true;
                } else {
                    pO.EnablePrice(
                        Game.RuntimeData.jockeySilkDict[pO.patternID].currencyType,
                        Game.RuntimeData.jockeySilkDict[pO.patternID].cost
                    );
                    pO.isBlacken = true;
                }
            } else {
                pO.isDeepBlacken = true;
            }

        }
    }

    public void RefreshColorState (int id) {
        foreach (var cUI in colorUIComList) {
            var cO = cUI as JockeySilk_ColorOption;

            if (cO.colorID == id) {
                cO.isSelected = true;
            } else {
                cO.isSelected = false;
            }

        }
    }

    public void OnColorTabChanged (int tabID) {
        isEditingMainColor = tabID == 0;
    }

    public void OnSilkDrag (Vector3 pos, Vector2 deltaPos) {
        if (silkScene != null) {
            // The first manual drag turns off auto rotation so it stops competing with the drag.
            if (silkScene.autoRotate) {
                silkScene.autoRotate = false;
            }
            // The model turns by half the horizontal drag in degrees: at angle 10 with deltaPos.x
            // 40 the new angle is 10 - 20 = -10, and % 360 keeps the result between -360 and 360.
            var y = (silkScene.silk.transform.localEulerAngles.y - deltaPos.x / 2) % 360;
            silkScene.silk.transform.SetLocalEulerAngleY(y);
        }
    }

    void BuySilk (int pID) {
        var abr = new API.User.BuySilk(pID, () => {
            BuySilkSuccess(pID);
        });
        abr.Request();
    }

    /// <summary>
    /// Finds the bought option by UIID and runs it back through onPatternSelected to select it.
    /// </summary>
    void BuySilkSuccess (int pID) {
        DialogController.Show(Translate.T("dialog.shop.buySuccess"));
        onPatternSelected(patternUIComList.Find(option => { return option.UIID == pID; }) as JockeySilk_PatternOption);
    }

    void ConfirmSilk () {
        var cs = new API.User.ChangeSilk(patternID, mainColorID, subColorID, ConfirmSilkSuccess);
        cs.Request();
    }

    void ConfirmSilkSuccess () {
        ViewController.ClosePopupView(viewIdentifier);
    }

    /// <summary>
    /// If anything changed, the popup closes only from ChangeSilk's success callback; otherwise it
    /// closes right away.
    /// </summary>
    void LeaveView () {
        if (
            Game.RuntimeData.user.silkPatternID != patternID ||
            Game.RuntimeData.user.silkMainColorID != mainColorID ||
            Game.RuntimeData.user.silkSubColorID != subColorID
        ) {
            ConfirmSilk();
        } else {
            ViewController.ClosePopupView(viewIdentifier);
        }
    }

    public override void Show (Action onComplete) {
        container.ScaleIn(onComplete);
    }

    public override void AfterShow () {
        // The 3D camera gets viewCover's screen position and dimensions on the popup layer, so the
        // model renders inside that covered area.
        var pos = Game.GameBase.GetScreenPosition(viewCover.transform.position);
        camera3D = Game.GameBase.instance.camera3Dto2D;
        camera3D.Setup(pos, viewCover.dimensions, GameLayer.PopUpLayer);
        camera3D.FadeOut();
    }

    /// <summary>
    /// The camera fades in first. Only in its callback are the texture unloaded, models cleared and
    /// the camera deactivated, and only after that does the container scale out and call
    /// onComplete.
    /// </summary>
    public override void Dismiss (Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL) {
        camera3D.FadeIn(() => {
            silkScene.silk.UnloadTex();
            ModelController.Clear();
            camera3D.Deactivate();
            container.ScaleOut(onComplete);
        });
    }

    public override void AfterDismiss () {
        // Frees assets no longer referenced once the model and its texture were released in
        // Dismiss.
        Resources.UnloadUnusedAssets();
    }
}
