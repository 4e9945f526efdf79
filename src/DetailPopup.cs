/*
 * Runs one shared popup that appears beside a target transform. GetInstance creates it on first
 * use. Setup lays the given components out in the container at a fixed content width and sizes the
 * sprites and rectT from the container's collider plus padding. It then parents the popup under
 * the target, moves it to the chosen side, shifts it back inside the screen and scales it in.
 * Dismiss scales it out, clears it, unparents it and moves it out of view so the same instance can
 * be reused.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;


public class DetailPopup : UIComponent
{
    public Transform            target;
    public tk2dSlicedSprite     bg_sprite;
    public tk2dSlicedSprite     innerBg_sprite;
    public UIAutoArrangeContainer container;
    private Direction           _dir;

    private const float contentWidth = 340;
    private const float space = 10;

    public List<UIComponent> uiComList = new List<UIComponent> ();

    public static DetailPopup _instance;
    public static DetailPopup GetInstance()
    {
        if (_instance == null)
        {
            _instance = ZALLALOR_ResourcesController.Create<DetailPopup>(PrefabID.DetailPopup);
        }
        return _instance;
    }


    public void Setup(Transform in_target, Direction direction, UIComponent com)
    {
        // A single component is shown without the inner background.
        Setup(in_target, direction, new List<UIComponent>() { com }, false);
    }

    public void Setup( Transform in_target, Direction direction, List<UIComponent> comList, bool enableInner)
    {
        _dir = direction;

        target = in_target;
        // A target without a UIComponent counts as size 0, so the popup sits only half its own
        // size plus space away from the target's centre.
        var targetComp = target.GetComponent<UIComponent>();
        float height = 0;
        float width = 0;
        if (targetComp != null)
        {
            height = targetComp.height;
            width = targetComp.width;
        }

        // 排列元件
        container.Clear();
        uiComList = comList;
        container.Setup(comList, contentWidth);
        // The outer size is the container plus 10 on each side. The inner background adds another
        // 20, and the inner sprite is drawn 20 smaller, so it sits 10 inside the outer one.
        this.width = container.boxCollider.size.x + 20;
        this.height = container.boxCollider.size.y + 20;
        if (enableInner)
        {
            this.width += 20;
            this.height += 20;
        }
                
        // 背景與RectTransform比例調整
        innerBg_sprite.dimensions = new Vector2(this.width - 20, this.height - 20);
        bg_sprite.dimensions = new Vector2(this.width, this.height);
        innerBg_sprite.gameObject.SetActive(enableInner);
        rectT.sizeDelta = new Vector2(this.width, this.height);
        

        // 設定本身的Pivot
        transform.SetParent(target);
        // Offsets are half the target size plus half the popup size plus space. For example, a
        // target 100 high and a popup 60 high with Up gives y = 50 + 30 + 10 = 90. Any other
        // direction leaves the local position as it was.
        switch (direction)
        {
            case Direction.Up:
                {
                    transform.localPosition = Vector3.zero + new Vector3(0f, (height / 2f) + (this.height / 2f) + space, -100f);
                    break;
                }
            case Direction.Down:
                {
                    transform.localPosition = Vector3.zero + new Vector3(0f, -((height / 2f) + (this.height / 2f)) - space, -100f);
                    break;
                }
            case Direction.Left:
                {
                    transform.localPosition = Vector3.zero + new Vector3(-(width / 2f) - ((this.width / 2) + space), 0f, -100f);
                    break;
                }
            case Direction.Right:
                {
                    transform.localPosition = Vector3.zero + new Vector3((width / 2f) + (this.width / 2) + space, 0f, -100f);
                    break;
                }
        
        }

        // 超出螢幕範圍時修正位置
        var localPos = GameBase.instance.UIRoot_T.InverseTransformPoint(transform.position);
        var posxL = 0f;
        var posxR = 0f;
        var posyU = 0f;
        var posyD = 0f;

        // posxL is the gap from the screen's left edge to the popup's left edge, and a negative
        // value means it overflows. posxR is only computed when the left side fits, so at most one
        // horizontal correction applies. posyU and posyD work the same way, starting from the top.
        posxL = (localPos.x - (this.width / 2)) + (GameBase.ScreenSize.x / 2f);
        if(posxL >= 0f)
            posxR = (localPos.x + (this.width / 2)) - (GameBase.ScreenSize.x / 2f);
        posyU = (localPos.y + (this.height / 2) )- (GameBase.ScreenSize.y/2f);
        if(posyU <= 0f)
            posyD = (localPos.y - (this.height / 2)) + (GameBase.ScreenSize.y / 2f);

        if (posxL < 0f || posxR > 0f || posyU > 0f || posyD < 0f)
        {
            // 修正距離 (修正的座標)
            var adjX = 0f;
            // Example: screen width 1000, centre x -450, width 200 gives posxL = -550 + 500 = -50,
            // so adjX is 50 and the left edge lands on -500.
            if( posxL < 0f)
            {
                adjX = 0f -posxL;
            }
            else if( posxR > 0f)
            {
                adjX = 0f - posxR;
            }
            else
            {
                adjX = 0;
            }
            var adjY = 0f;
            // posyD can only be non-zero when posyU was 0 or less, so the two vertical cases never
            // both apply.
            if (posyD < 0f)
            {
                adjY = 0f -posyD;
            }
            else if (posyU > 0f)
            {
                adjY = 0f - posyU;
            }
            else
            {
                adjY = 0;
            }
            transform.localPosition += new Vector3(adjX, adjY, 0);
        }


        ScaleIn();
    }
    public void Setup(Transform in_target, Direction direction, string content)
    {
        UILabel label = ZALLALOR_ResourcesController.Create<UILabel>(PrefabID.UILabel);
        // The label wraps the text at contentWidth, and the string overload always turns the inner
        // background on.
        label.Setup(content, 7, contentWidth, 0);
        List<UIComponent> comList = new List<UIComponent>() { label };
        Setup(in_target, direction, comList,true);
    }


    public void Dismiss()
    {
        // Nothing happens when there is no target, that is, when the popup is not shown or has
        // already been dismissed.
        if(target != null)
            ScaleOut(() => { 
                container.Clear();
                target = null;
                transform.SetParent(null);
                // The popup is parked far off screen with unit scale, ready for the next Setup on
                // the same instance.
                transform.position = new Vector3(10000, 0, 10000);
                transform.localScale = Vector3.one;                
            });
    }
}
