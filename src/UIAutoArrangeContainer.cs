/*
 * Flows a list of UI items into lines and sizes itself, a box collider and an optional sliced
 * background to fit them. Build reparents every child and places each by its centre from a
 * top-left origin, with padding around items. It starts a new line when the current one would
 * exceed maxRange or already holds maxItemInLine items, then shifts all children for the anchor
 * and resizes the collider. Vertical fills rows left to right and stacks them downward; Horizontal
 * fills columns top to bottom and stacks them rightward. OnMove switches off children outside a
 * given rectangle and is called by ScrollView each frame.
 */
using System;
using System.Collections.Generic;
using Game;
using Library;
using UnityEngine;

public class UIAutoArrangeContainer : UIComponent
{
    public List<UIComponent> childList = new List<UIComponent>();

    public DirectionAxis direction;
    /// <summary>
    /// Length limit of one line, measured from the origin including the leading padding.
    /// </summary>
    public float maxRange;
    public float padding;
    /// <summary>
    /// Above 0 it caps the items per line; 0 means no count limit; 1 also centres every item across
    /// the content.
    /// </summary>
    public int maxItemInLine;

    public BoxCollider boxCollider;
    public tk2dSlicedSprite bg;
    public Anchor anchor;

    private PrefabID prefabID;
    private List<IUIPoolUnit> dataList;

    /// <summary>
    /// This overload keeps the current direction.
    /// </summary>
    public void Setup(List<UIComponent> in_childList, float clampRange, float in_Padding = 10.0f)
    {
        childList = in_childList;
        maxRange = clampRange;
        padding = in_Padding;

        // The background stays hidden after each setup until EnableBackground is called.
        if (bg != null)
            bg.gameObject.SetActive(false);

        Build();
    }

    public void Setup(List<UIComponent> in_childList, DirectionAxis dir, float clampRange, float in_Padding = 10.0f)
    {
        childList = in_childList;
        direction = dir;
        maxRange = clampRange;
        padding = in_Padding;

        if (bg != null)
            bg.gameObject.SetActive(false);

        Build();
    }

    public void Foreach(Action<UIComponent> action, float waitGap = 0f)
    {
        // With a gap, all children are hidden first and each is shown and handed to action after i
        // * waitGap through GameBase.StartCoroutineAction; without one, action runs on each child
        // at once.
        if (waitGap > 0f)
        {
            foreach (UIComponent tmp in childList)
            {
                tmp.gameObject.SetActive(false);
            }

            for (int i = 0; i < childList.Count; i++)
            {
                UIComponent com = childList[i];
                // com is declared inside the loop, so each delayed callback gets its own item;
                // Unity's null check skips items destroyed before their delay ends.
                GameBase.StartCoroutineAction(() =>
                {
                    if (com != null)
                    {
                        com.gameObject.SetActive(true);
                        action(com);
                    }
                }, i * waitGap);
            }
        }
        else
        {
            foreach (UIComponent tmp in childList)
            {
                action(tmp);
            }
        }
    }

    /// <summary>
    /// Unity destroys the objects at the end of the frame, but the list is emptied at once.
    /// </summary>
    public void Clear()
    {
        foreach (UIComponent tmp in childList)
        {
            Destroy(tmp.gameObject);
        }
        childList.Clear();
    }

    /// <summary>
    /// Example for Vertical with padding 10, maxRange 100 and three 40 by 20 items: centres land at
    /// (30, -20) and (80, -20); the third would need 150 &gt; 100, so it wraps to (30, -50), giving
    /// width 110 and height 70.
    /// </summary>
    public void Build()
    {
        float pivotX = 0f;
        float pivotY = 0f;

        int lineCount = 0;
        float stackLineMaxHeight = 0f;
        float maxX = 0f;
        float maxY = 0f;

        pivotX += padding;
        pivotY -= padding;

        for (int i = 0; i < childList.Count; i++)
        {
            UIComponent com = childList[i];
            // SetParent keeps world scale by default, which alters localScale; restoring it keeps
            // the item's own local scale.
            Vector3 scale = com.transform.localScale;
            com.transform.SetParent(transform);
            com.transform.localScale = scale;

            if (direction == DirectionAxis.Vertical)
            {
                // Wraps when the item would cross maxRange or the row already holds maxItemInLine
                // items; the new row starts below the tallest item of the last one, plus padding.
                if (pivotX + com.width > maxRange || maxItemInLine > 0 && lineCount >= maxItemInLine)
                {
                    pivotY -= stackLineMaxHeight;
                    pivotY -= padding;

                    pivotX = padding;
                    lineCount = 0;
                    stackLineMaxHeight = 0f;
                }

                com.transform.localPosition = GetCenterPos(pivotX, pivotY, com.width, com.height);

                pivotX += com.width;
                pivotX += padding;
                lineCount++;
                stackLineMaxHeight = Mathf.Max(stackLineMaxHeight, com.height);

                // The last item closes its row, so the total height includes the last row and a
                // trailing padding.
                if (i == childList.Count - 1)
                {
                    pivotY -= stackLineMaxHeight;
                    pivotY -= padding;
                }

                maxX = Mathf.Max(maxX, pivotX);
                // pivotY runs negative; maxY keeps the depth reached as a positive value.
                maxY = Mathf.Max(Mathf.Abs(maxY), Mathf.Abs(pivotY));

                //Set Even
                if (maxItemInLine == 1)
                {
                    // Runs on every iteration, so the final pass centres all items on the final
                    // maxX.
                    foreach (UIComponent uiCom in childList)
                    {
                        uiCom.transform.SetLocalX(maxX/2.0f);
                    }
                }
            }
            else
            {
                // Wraps when the item would extend more than maxRange below the origin or the
                // column is full; the next column starts right of the widest item plus padding.
                if (Mathf.Abs(pivotY - com.height) > maxRange || (maxItemInLine > 0 && lineCount >= maxItemInLine))
                {
                    pivotX += stackLineMaxHeight;
                    pivotX += padding;

                    pivotY = -padding;
                    lineCount = 0;
                    stackLineMaxHeight = 0f;
                }

                com.transform.localPosition = GetCenterPos(pivotX, pivotY, com.width, com.height);

                pivotY -= com.height;
                pivotY -= padding;
                lineCount++;
                // Column thickness is the widest item in it.
                stackLineMaxHeight = Mathf.Max(stackLineMaxHeight, com.width);

                if (i == childList.Count - 1)
                {
                    pivotX += stackLineMaxHeight;
                    pivotX += padding;
                }

                maxX = Mathf.Max(maxX, pivotX);
                maxY = Mathf.Max(Mathf.Abs(maxY), Mathf.Abs(pivotY));

                //Set Even
                if (maxItemInLine == 1)
                {
                    foreach (UIComponent uiCom in childList)
                    {
                        uiCom.transform.SetLocalY(-maxY/2.0f);
                    }
                }
            }
        }

        // Both sizes include padding on every side.
        width = maxX;
        height = maxY;
        SetAnchor();
        UpdateCollider();
    }

    public Vector3 GetCenterPos(float rootX, float rootY, float w, float h)
    {
        // Turns a top-left corner into a centre, with y negative downward: corner (10, -10) for a
        // 40 by 20 item gives (30, -20).
        return new Vector3(rootX + w/2, rootY - h/2);
    }

    public void UpdateCollider()
    {
        // Centres the box over the content after SetAnchor's shift: UpperLeft content spans x
        // 0..width and y 0..-height, hence centre (width/2, -height/2). Anchors not listed leave
        // the centre unchanged.
        boxCollider.size = new Vector3(width, height, 0f);

        switch(anchor)
        {
            case Anchor.UpperLeft:
                boxCollider.center = new Vector3(boxCollider.size.x/2f, -boxCollider.size.y/2f, 0);
                break;

            case Anchor.UpperCenter:
                boxCollider.center = new Vector3(0, -boxCollider.size.y / 2f, 0);
                break;

            case Anchor.UpperRight:
                boxCollider.center = new Vector3(-boxCollider.size.x/2f, -boxCollider.size.y / 2f, 0);
                break;

            case Anchor.MiddleLeft:
                boxCollider.center = new Vector3(boxCollider.size.x / 2f, 0f, 0);
                break;

            case Anchor.MiddleCenter:
                boxCollider.center = new Vector3(0f, 0, 0);
                break;

            case Anchor.MiddleRight:
                boxCollider.center = new Vector3(-boxCollider.size.x / 2f, 0, 0);
                break;

            case Anchor.LowerLeft:
                boxCollider.center = new Vector3(boxCollider.size.x / 2f, boxCollider.size.y / 2f, 0);
                break;

            case Anchor.LowerCenter:
                boxCollider.center = new Vector3(0, boxCollider.size.y / 2f, 0);
                break;

            case Anchor.LowerRight:
                boxCollider.center = new Vector3(-boxCollider.size.x / 2f, boxCollider.size.y / 2f, 0);
                break;
        }
    }

    public void SetAnchor()
    {
        // Shifts every child so the anchor point of the content lands on the local origin: with
        // width 110 and height 70, MiddleCenter moves children by (-55, 35). Build places children
        // afresh before calling this, but calling it alone shifts them again.
        Vector2 move = Vector2.zero;

        switch(anchor)
        {
            case Anchor.UpperLeft:
                move.x = 0;
                move.y = 0;
                break;

            case Anchor.UpperCenter:
                move.x = -width/2f;
                move.y = 0;
                break;

            case Anchor.UpperRight:
                move.x = -width;
                move.y = 0;
                break;

            case Anchor.MiddleLeft:
                move.x = 0;
                move.y = height/2f;
                break;

            case Anchor.MiddleCenter:
                move.x = -width/2f;
                move.y = height/2f;
                break;

            case Anchor.MiddleRight:
                move.x = -width;
                move.y = height/2f;
                break;

            case Anchor.LowerLeft:
                move.x = 0;
                move.y = height;
                break;

            case Anchor.LowerCenter:
                move.x = -width/2f;
                move.y = height;
                break;

            case Anchor.LowerRight:
                move.x = -width;
                move.y = height;
                break;
        }

        if (move != Vector2.zero)
        {
            foreach (UIComponent com in childList)
            {
                com.transform.localPosition += new Vector3(move.x, move.y, 0);
            }
        }
    }

    public void EnableBackground()
    {
        // Shows the background with the matching sprite anchor and sized to the content, so it
        // should follow a Build.
        if (bg == null)
            return;

        bg.gameObject.SetActive(true);

        switch (anchor)
        {
            case Anchor.UpperLeft:
                bg.anchor = tk2dBaseSprite.Anchor.UpperLeft;
                break;

            case Anchor.UpperCenter:
                bg.anchor = tk2dBaseSprite.Anchor.UpperCenter;
                break;

            case Anchor.UpperRight:
                bg.anchor = tk2dBaseSprite.Anchor.UpperRight;
                break;

            case Anchor.MiddleLeft:
                bg.anchor = tk2dBaseSprite.Anchor.MiddleLeft;
                break;

            case Anchor.MiddleCenter:
                bg.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
                break;

            case Anchor.MiddleRight:
                bg.anchor = tk2dBaseSprite.Anchor.MiddleRight;
                break;

            case Anchor.LowerLeft:
                bg.anchor = tk2dBaseSprite.Anchor.LowerLeft;
                break;

            case Anchor.LowerCenter:
                bg.anchor = tk2dBaseSprite.Anchor.LowerCenter;
                break;

            case Anchor.LowerRight:
                bg.anchor = tk2dBaseSprite.Anchor.LowerRight;
                break;
        }

        bg.dimensions = new Vector2(width, height);
    }

    public void OnMove(Rect inArea, ScrollView scrollView = null)
    {
        // Skipped when the view cannot scroll, leaving active states unchanged; otherwise a child
        // is active exactly when MathLib.AABB returns true for its rect and the view rect.
        if (scrollView != null && scrollView.canScroll == false)
            return;

        foreach (UIComponent uiCom in childList)
        {
            bool isInView = MathLib.AABB(uiCom.GetRect(), inArea);
            uiCom.gameObject.SetActive(isInView);
        }
    }

    /////////////////////////////////
    ///  Hotlist
    /// /////////////////////////////
    public void Setup(PrefabID pID, List<IUIPoolUnit> dList)
    {
        // Only stores the prefab id and data list; no layout happens here.
        prefabID = pID;
        dataList = dList;
    }
}
