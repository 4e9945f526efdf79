/*
 * Lucky-draw screen: the player drags a crank handle around a 3D machine, and a near-full turn
 * starts the draw and then reveals the items won. Setup must run first; it takes a Parameter,
 * builds the LuckyDraw scene, keeps its machine and handle, and hooks the drag, release and exit
 * input. Show fades to the 3D camera and then pulses a hint arrow. Dragging rotates the handle
 * until the turn threshold disables the arrow, plays the machine with ShowResult as its callback
 * and zooms the camera. ShowResult shows one large card or a dialog of smaller cards, then enables
 * the full-screen exit button, and Dismiss tears the scene down behind a black fade.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class Gacha_View : View
{

    public class Parameter
    {
        public int gachaCount;
        public GachaType gachaType;
        public CurrencyType curType;
        public List<Data.GachaItemData> gachaItemDataList;
    }

    #region ValueDefine

    /// <summary>
    /// Delay in seconds between starting the machine and starting the camera zoom; zoomLastTime is
    /// passed as the zoom's duration.
    /// </summary>
    private const float zoomWaitTime = 0.5f;
    private const float zoomLastTime = 1.5f;

    public Button screenButton;
    public Button handle;

    public Transform center;
    public tk2dSprite arrow;
    public Transform arrowRoot;

    public Transform resultRoot;

    public UIComponent dialogRoot;
    public tk2dSlicedSprite dialogSprite;
    public UIAutoArrangeContainer container;
    List<UIComponent> uiComList = new List<UIComponent>();

    int gachaCount = 0;
    GachaType gachaType;

    List<Data.GachaItemData> itemDatas;

    Parameter param;

    float lastAudioAngle = 0f;

    LuckyDrawScene scene;
    LuckyDrawMachine machine;
    Transform handleT;

    #endregion

    #region Function

    /// <summary>
    /// Runs only while the machine is not playing, so drags after the draw has started leave the
    /// handle alone.
    /// </summary>
    public void OnDrag(Vector3 pos, Vector2 deltaPos)
    {
        if (!machine.isPlaying)
        {
            handle.transform.localPosition += new Vector3(deltaPos.x, deltaPos.y, 0);
            // Angle of the center-to-handle direction measured from center.right around center.up,
            // negated so that turning the handle gives a growing negative value.
            var angle = Library.MathLib.AngleBetween(center.right, (-center.transform.position + handle.transform.position).normalized, center.up, true);
            angle *= -1f;
            // Throttles the roll sound: a click plays only when the angle's magnitude has moved
            // more than 15 degrees from the last click, for example from 0 to -20.
            if (Mathf.Abs(Mathf.Abs(lastAudioAngle) - Mathf.Abs(angle)) > 15f)
            {
                lastAudioAngle = angle;
                AudioController.PlaySFX(SFX_ID.UI_LuckyDrawRoll_01);
            }
            handleT.transform.localEulerAngles = new Vector3(angle, 0, 0);
            // A turn past -330 degrees counts as one full crank and starts the draw.
            if (angle < -330f)
            {
                DisableArrow();
                machine.Play(ShowResult);
                GameBase.StartCoroutineAction(ZoomIn, zoomWaitTime);
            }
        }
    }

    public void OnFingerUp(Vector3 pos)
    {
        if (!machine.isPlaying)
        {
            // Releasing before the threshold resets both the 3D handle rotation and the on-screen
            // handle position, so a partial turn has to start over.
            handleT.transform.localEulerAngles = new Vector3(0, 0, 0);
            handle.transform.localPosition = Vector3.zero;
        }
    }

    void ZoomIn()
    {
        ModelController.MoveCamera(ModelController.gachaZoomIn, zoomLastTime);
    }

    void ShowResult()
    {
        // A single draw shows one large card in resultRoot; any other count lays out every item in
        // the dialog container.
        if (gachaCount == 1)
        {
            float scale = 1f;

            var data = itemDatas[0];

            ItemBaseData itemData = itemDatas[0].GetData();
            UIComponent resultUiCom = null;

            if (data.itemType == ItemType.horseCard)
            {
                var card = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard, resultRoot);
                Data.HorseCardData itemCardData = null;

                // A horse card whose ID is absent from the database is still created and shown,
                // just without card data.
                if (Game.Database.horseCardDict.ContainsKey(data.ID))
                {
                    itemCardData = Game.Database.horseCardDict[data.ID];
                    card.Setup_Card(itemCardData);
                }
                resultUiCom = card;
                scale = 1.8f;
            }
            else if (data.itemType == ItemType.food)
            {
                var itemCardData = (Data.FoodData)itemData;

                var card = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, resultRoot);
                card.Setup(itemCardData);
                card.Setup_ItemCount(itemCardData.count);
                resultUiCom = card;
                scale = 1.8f;
            }
            else
            {
                var itemCardData = (Data.ConsumableItemData)itemData;

                var card = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, resultRoot);
                card.Setup(itemCardData);
                card.Setup_ItemCount(itemCardData.count);
                resultUiCom = card;
                scale = 1.8f;
            }

            AudioController.PlaySFX(SFX_ID.UI_LuckyDrawGet);

            // The card drops from 3x size to its final 1.8 scale; only when that finishes does the
            // frame effect appear and the exit button turn on.
            resultUiCom.ScaleFromTo(3f, scale, delegate
            {
                ZALLALOR_ResourcesController.Create(PrefabID.Vfx_CardFrame_Big, resultUiCom.transform);
                EnableExit();
            });
        }
        else
        {
            // Each branch below overwrites targetScale, and the value left after the loop sizes
            // every card's reveal animation.
            float targetScale = 1f;

            foreach (var d in itemDatas)
            {
                ItemBaseData itemData = d.GetData();

                if (d.itemType == ItemType.horseCard)
                {
                    var card = ZALLALOR_ResourcesController.Create<HorseInfoCard>(PrefabID.HorseInfoCard, resultRoot);
                    // Horse cards are shrunk to 0.7 before layout so they fit beside the item
                    // cards.
                    card.ScaleTransformTo(new Vector2(0.7f, 0.7f));
                    Data.HorseCardData itemCardData = null;

                    if (Game.Database.horseCardDict.ContainsKey(d.ID))
                    {
                        itemCardData = Game.Database.horseCardDict[d.ID];
                        card.Setup_Card(itemCardData);
                    }
                    uiComList.Add(card);
                    targetScale = 0.7f;
                }
                else if (d.itemType == ItemType.food)
                {
                    var itemCardData = (Data.FoodData)itemData;

                    var card = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, resultRoot);
                    card.Setup(itemCardData);
                    card.Setup_ItemCount(itemCardData.count);
                    uiComList.Add(card);
                    targetScale = 1f;
                }
                else
                {
                    var itemCardData = (Data.ConsumableItemData)itemData;

                    var card = ZALLALOR_ResourcesController.Create<ItemCard>(PrefabID.ItemCard, resultRoot);
                    card.Setup(itemCardData);
                    card.Setup_ItemCount(itemCardData.count);
                    uiComList.Add(card);
                    targetScale = 1f;
                }
            }

            // The container is laid out within the dialog's width and then hidden, so its measured
            // size can frame the dialog before any card appears.
            container.Setup(uiComList, dialogRoot.width);
            container.gameObject.SetActive(false);
            // Adds a 20-unit margin to each dimension, for example a 400 by 300 container gives a
            // 420 by 320 dialog sprite.
            dialogSprite.dimensions = new Vector2(container.width + 20, container.height + 20);
            dialogRoot.gameObject.SetActive(true);

            // Once the dialog has scaled in, exit is enabled and the cards are revealed one after
            // another, each with a sound and a drop from three times its target scale.
            dialogRoot.ScaleIn(delegate
            {
                EnableExit();
                container.gameObject.SetActive(true);
                container.Foreach(delegate(UIComponent com)
                {
                    AudioController.PlaySFX(SFX_ID.UI_LuckyDrawGet);
                    com.ScaleFromTo(targetScale * 3f, targetScale, delegate
                    {
                        ZALLALOR_ResourcesController.Create(PrefabID.Vfx_CardFrame_Small, com.transform);
                    });
                }, 0.1f);
            });
        }
    }

    void EnableExit()
    {
        // The screen button was hidden in Setup and calls Exit on tap, so the player can leave
        // only after results are on screen.
        screenButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Set on the first Exit so that repeated taps on the full-screen button close the popup only
    /// once.
    /// </summary>
    bool isExiting = false;

    void Exit()
    {
        if (!isExiting)
        {
            isExiting = true;
            ViewController.ClosePopupView(viewIdentifier);
        }
    }

    public void DisableArrow()
    {
        // Tweens are stopped before hiding so the looping alpha tween started in Show does not
        // keep driving a hidden sprite.
        iTween.Stop(arrowRoot.gameObject);
        iTween.Stop(arrow.gameObject);
        arrowRoot.gameObject.SetActive(false);
        arrow.gameObject.SetActive(false);
    }

    #endregion

    #region Override

    public override void Setup(object obj = null)
    {
        // The argument must be a Parameter; with null, the field reads on the next line fail.
        param = (Parameter)obj;

        itemDatas = param.gachaItemDataList;
        gachaCount = param.gachaCount;
        gachaType = param.gachaType;

        scene = ModelController.Setup<LuckyDrawScene>(ModelType.LuckyDraw);
        scene.Setup(param.gachaType, param.curType, param.gachaCount, param.gachaItemDataList);

        machine = scene.machine;

        // handleT is the machine's 3D handle, rotated by OnDrag, while handle is the on-screen
        // drag target.
        handleT = machine.handle;

        handle.OnDrag += OnDrag;
        handle.OnFingerUp += OnFingerUp;

        screenButton.OnTap += Exit;
        // The exit button, arrow and result dialog all start hidden; EnableExit, Show and
        // ShowResult turn them on at their own stages.
        screenButton.gameObject.SetActive(false);

        arrowRoot.gameObject.SetActive(false);
        arrow.gameObject.SetActive(false);

        dialogRoot.gameObject.SetActive(false);
    }

    public override void Show(System.Action onComplete = null)
    {
        GameBase.FadeInOutBlack(GameLayer.DialogLayer, delegate
        {
            // While the screen is black, the 3D camera is set to cover the full screen, so the
            // machine appears as the fade clears.
            GameBase.Get3DCamera().Setup(new Vector2(0, 0), GameBase.ScreenSize, GameLayer.StaticLayer);
            GameBase.Get3DCamera().FadeOut();
        }, delegate
        {
            if (onComplete != null)
                onComplete();

            arrowRoot.gameObject.SetActive(true);
            arrow.gameObject.SetActive(true);
            // After the fade, the arrow's alpha loops between 1 and 0 in ping-pong to hint at the
            // crank, until DisableArrow stops it.
            Common.iTweenChange(arrow.gameObject, 1f, 0f, 1f, 0f, iTween.LoopType.pingPong, delegate(float v)
            {
                arrow.color = new Color(1, 1, 1, v);
            });
        });
    }

    public override void Dismiss(System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        GameBase.FadeInOutBlack(GameLayer.DialogLayer, delegate
        {
            // Results, the 3D camera and the loaded models are all cleared while the screen is
            // black, and onComplete runs only after that.
            resultRoot.gameObject.SetActive(false);
            GameBase.Get3DCamera().Deactivate();
            GameBase.Get3DCamera().FadeIn();

            ModelController.Clear();

            if (onComplete != null)
                onComplete();
        }, delegate { });
    }

    #endregion



}
