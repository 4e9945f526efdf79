/*
 * Scrolls a container of UI items along one axis inside a fixed view, driven by drag, swipe and
 * finger events from the scrollArea button. Setup() wires those events. The list overloads lay out
 * items, either directly or through the arrange container at the end of the frame, and then record
 * the container size that canScroll compares with the view collider. Each Update first starts an
 * edge bounce when the container has overshot and no finger is down. It then advances whichever
 * bounce, snap-to-item or glide animation is running, and finally culls off-view items and moves
 * the scroll bar. Horizontally the head sits at x = 0 and the tail at a negative x; vertically the
 * head is y = 0 and the tail a positive y.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScrollView : UIComponent
{
    public DirectionAxis direction;
    public MoveDirection moveDirection;

    public bool isSmoothen;

    public GameObject container;
    /// <summary>
    /// Lazily filled cache behind container_T.
    /// </summary>
    private Transform _container_T;

    public float containerWidth;
    public float containerHeight;

    public UIAutoArrangeContainer arrangeContainer;

    public GameObject depthMask_Prefab;

    public Button scrollArea;

    public ScrollBar scrollBar;
    /// <summary>
    /// Set only by LateSetup; until then UpdateScrollBar does nothing, so the bar is never driven
    /// before it has been given this view.
    /// </summary>
    private bool scrollBarReady;

    private bool _canScroll;

    public bool isPressed;

    public bool isGliding;
    /// <summary>
    /// Per-frame displacement while gliding; Glide sets it from the swipe delta and Update shrinks
    /// it by forceDecayFactor each frame.
    /// </summary>
    public Vector3 force;
    /// <summary>
    /// These tuning values are static, so changing one affects every ScrollView. decayLimit is the
    /// distance, or force magnitude, below which an animation snaps to its end and stops.
    /// </summary>
    public static float forceFactor = 1.25f;
    public static float forceDecayFactor = 0.9f;
    public static float decayFactor = 0.92f;
    public static float decayLimit = 2.0f;

    /// <summary>
    /// Update checks these four flags in this order and animates only the first one that is set.
    /// </summary>
    public bool isAutoBouncing_L_to_R;
    public bool isAutoBouncing_R_to_L;
    public bool isAutoBouncing_Downward;
    public bool isAutoBouncing_Upward;
    /// <summary>
    /// When set, releasing the finger snaps the container to an item boundary through
    /// TargetBouncing, and Update no longer starts edge bounces.
    /// </summary>
    public bool isClampPosition;
    private bool _isAutoBouncing_Target;

    private List<UIComponent> _containList = new List<UIComponent>();
    /// <summary>
    /// Gap placed before every item and after the last, along the scroll axis.
    /// </summary>
    private float space = 10.0f;

    public bool useDepthMask = true;


    private Transform container_T
    {
        get
        {
            if (_container_T == null)
            {
                _container_T = container.transform;
            }
            return _container_T;
        }
    }

    /// <summary>
    /// View size is read from the scrollArea collider's size on each access.
    /// </summary>
    public float scrollViewWidth
    {
        get { return scrollArea.Collider.size.x; }
    }

    public float scrollViewHeight
    {
        get { return scrollArea.Collider.size.y; }
    }

    /// <summary>
    /// True only when the content is longer than the view along the scroll axis; equal lengths, or
    /// any direction other than horizontal or vertical, give false. Most input handlers return
    /// early when it is false.
    /// </summary>
    public bool canScroll
    {
        get
        {
            bool returnValue = false;

            if (direction == DirectionAxis.Horizon)
            {
                if (containerWidth > scrollViewWidth)
                    returnValue = true;
            }
            else if (direction == DirectionAxis.Vertical)
            {
                if (containerHeight > scrollViewHeight)
                    returnValue = true;
            }
            else
            {
                returnValue = false;
            }


            return returnValue;
        }
    }

    public bool isAutoBouncing_Target
    {
        get { return _isAutoBouncing_Target; }
        set
        {
            // Clearing the flag also resets targetBouncingPosition to zero; setting it true leaves
            // the target as it is.
            _isAutoBouncing_Target = value;
            if (value == false)
            {
                targetBouncingPosition = Vector2.zero;
            }
        }
    }

    private void Update()
    {
        if (!isPressed)
        {
            // With clamping on, overshoot is resolved by TargetBouncing on release instead of by
            // edge bounces.
            if (canScroll && !isClampPosition)
            {
                Bouncing();
            }
        }

        //######   BOUNCING   ######
        if (isAutoBouncing_L_to_R)
        {
            // bouncingDist is how far the container's right end falls short of the view's right
            // edge. With view 100 and content 300 (tail x = -200), x = -250 gives 50, which decays
            // to 46, so x becomes -246.
            float bouncingDist = scrollViewWidth - (container_T.localPosition.x + containerWidth);

            Vector3 pos = container_T.localPosition;
            bouncingDist = bouncingDist * decayFactor;
            pos.x = (scrollViewWidth - containerWidth) - bouncingDist;
            container_T.localPosition = pos;

            if (bouncingDist < decayLimit)
            {
                container_T.localPosition = new Vector3(scrollViewWidth - containerWidth, container_T.localPosition.y,
                                                        container_T.localPosition.z);

                isAutoBouncing_L_to_R = false;
            }
        }
        else if (isAutoBouncing_R_to_L)
        {
            // Shrinks the positive overshoot past the head by 8% per frame: x = 50 becomes 46, and
            // so on until it is under decayLimit and snaps to 0.
            Vector3 pos = container_T.localPosition;
            pos.x = pos.x * decayFactor;
            container_T.localPosition = pos;

            if (Mathf.Abs(container_T.localPosition.x) < decayLimit)
            {
                container_T.localPosition = new Vector3(0, container_T.localPosition.y, container_T.localPosition.z);
                isAutoBouncing_R_to_L = false;
            }
        }
        else if (isAutoBouncing_Upward)
        {
            // Container sits below the head (y < 0); scaling y toward 0 moves it back up.
            Vector3 pos = container_T.localPosition;
            pos.y = pos.y * decayFactor;
            container_T.localPosition = pos;

            if (Mathf.Abs(container_T.localPosition.y) < decayLimit)
            {
                container_T.localPosition = new Vector3(container_T.localPosition.x, 0, container_T.localPosition.z);
                isAutoBouncing_Upward = false;
            }
        }
        else if (isAutoBouncing_Downward)
        {
            // Distance past the tail. With view 100 and content 300 (tail y = 200), y = 250 gives
            // 100 - 50 = 50, which decays to 46, so y becomes -(-200 - 46) = 246.
            float bouncingDist =
                scrollViewHeight - Mathf.Abs(container_T.localPosition.y - containerHeight);
            Vector3 pos = container_T.localPosition;
            bouncingDist = bouncingDist * decayFactor;
            pos.y = ((scrollViewHeight - containerHeight) - bouncingDist)*-1.0f;
            container_T.localPosition = pos;

            if (bouncingDist < decayLimit)
            {
                // Snaps to |scrollViewHeight - containerHeight|, which equals the tail
                // containerHeight - scrollViewHeight whenever canScroll is true.
                container_T.localPosition = new Vector3(container_T.localPosition.x, Mathf.Abs(scrollViewHeight - containerHeight),
                                                        container_T.localPosition.z);

                isAutoBouncing_Downward = false;
            }
        }

        //########   TARGET SCROLLING   #########
        if (isAutoBouncing_Target)
        {
            if (direction == DirectionAxis.Horizon)
            {
                Vector3 pos = container_T.localPosition;
                // Moves 8% (1 - decayFactor) of the remaining distance each frame: x = -50 with
                // target -100 gives distance -50 and a new x of -54. Within decayLimit it snaps
                // exactly and clears the flag, which also zeroes the target.
                float bouncingDist = -pos.x + targetBouncingPosition.x;
                pos.x = pos.x + (bouncingDist * (1 - decayFactor));
                container_T.localPosition = pos;

                if (Mathf.Abs(bouncingDist) <= decayLimit)
                {
                    container_T.SetLocalX(targetBouncingPosition.x);
                    isAutoBouncing_Target = false;
                }
            }
            else
            {
                // Any non-horizontal direction uses the y component.
                Vector3 pos = container_T.localPosition;
                float bouncingDist = -pos.y + targetBouncingPosition.y;
                pos.y = pos.y + (bouncingDist * (1 - decayFactor));
                container_T.localPosition = pos;

                if (Mathf.Abs(bouncingDist) <= decayLimit)
                {
                    container_T.SetLocalY(targetBouncingPosition.y);
                    isAutoBouncing_Target = false;
                }
            }

        }

        //######   SMOOTHEN GLIDING   #######
        if (isGliding)
        {
            // Decay comes before the step. A swipe delta of 40 gives force 50 in Glide, so the
            // first frame moves 45.
            force *= forceDecayFactor;
            container_T.localPosition = container_T.localPosition + force;

            if (force.magnitude < decayLimit)
            {
                force = Vector3.zero;
                isGliding = false;
            }
        }

        // Runs every frame after all movement above, so item visibility follows the final position
        // of the frame.
        AABB();

        UpdateScrollBar();
    }

    /// <summary>
    /// Options consumed by Setup(Setting); onComplete runs after the deferred layout finishes.
    /// </summary>
    public class Setting
    {
        public Action onComplete;
        public float space = 10f;
        public List<UIComponent> itemList = new List<UIComponent>();
        public bool useDepthMask = true;
        public bool clampPosition;
    }

    public void Setup(Setting setting)
    {
        // Space and clamping are applied first because the deferred arrangement reads space.
        space = setting.space;
        isClampPosition = setting.clampPosition;
        SetupAutoArrangeContainer(setting.itemList, setting.onComplete);
    }

    public void Setup(List<UIComponent> containList)
    {
        containerWidth = 0f;
        containerHeight = 0f;
        _containList = containList;

        int i = 0;
        foreach (UIComponent com in containList)
        {
            if (direction == DirectionAxis.Horizon)
            {
                containerWidth += space;
                com.transform.parent = container_T;
                // Each item goes at the running length after its leading gap. With space 10 and
                // widths 50 and 60, items sit at x = 10 and x = 70, and the width ends at 140
                // after the trailing gap.
                com.transform.localPosition = (Vector3.zero) + new Vector3(containerWidth, 0, 0);
                containerWidth += com.width;
                containerHeight = Mathf.Max(containerHeight, com.height);
            }
            else if (direction == DirectionAxis.Vertical)
            {
                containerHeight += space;
                com.transform.parent = container_T;
                // Items stack downward, so their y values are negative while the container's
                // scroll offset is positive.
                com.transform.localPosition = (Vector3.zero) + new Vector3(0f, -containerHeight, 0);
                containerHeight += com.height;
                containerWidth = Mathf.Max(containerWidth, com.width);
            }

            i++;
        }

        if (direction == DirectionAxis.Horizon)
        {
            containerWidth += space;
        }
        else if (direction == DirectionAxis.Vertical)
        {
            containerHeight += space;
        }

        // LateSetup needs the sizes computed above to decide whether the scroll bar is shown.
        Setup();
        LateSetup();
    }

    /// <summary>
    /// Binds the scroll bar to this view, shows it only when scrolling is possible and starts it at
    /// position 0.
    /// </summary>
    public void LateSetup()
    {
        if (scrollBar != null)
        {
            scrollBar.Setup(this);
            scrollBarReady = true;
            if (canScroll == false)
            {
                scrollBar.gameObject.SetActive(false);
            }
            else
            {
                scrollBar.gameObject.SetActive(true);
                scrollBar.UpdatePosition(0.0f, direction);
            }
        }
    }

    public void SetupAutoArrangeContainer(List<UIComponent> containList, Action onComplete = null)
    {
        _containList = containList;
        // Setup() attaches touch handlers immediately, while the layout only changes at the end of
        // the frame.
        StartCoroutine(_SetupAutoArrangeContainer(containList, onComplete));
        Setup();
    }

    private IEnumerator _SetupAutoArrangeContainer(List<UIComponent> containList, Action onComplete = null)
    {
        // Until this resumes, sizes and canScroll still reflect the previous layout.
        yield return new WaitForEndOfFrame();

        // The wrap limit is the view's cross-axis size: a horizontal scroll wraps items into
        // columns no taller than the view, and a vertical one into rows no wider.
        arrangeContainer.Setup(containList, direction, (direction == DirectionAxis.Horizon) ? scrollViewHeight : scrollViewWidth, space);

        containerWidth = arrangeContainer.width;
        containerHeight = arrangeContainer.height;

        // When nothing scrolls, AABB culling returns early in OnMove, so every item is switched on
        // here instead.
        if (canScroll == false)
        {
            foreach (UIComponent uiCom in containList)
            {
                uiCom.gameObject.SetActive(true);
            }
        }

        if(onComplete != null)
            onComplete();

        LateSetup();
    }

    public void UpdateAutoArrangeContainer(List<UIComponent> containList)
    {
        _containList = containList;
        StartCoroutine(_SetupAutoArrangeContainer(containList));
    }

    public void Add(UIComponent uiCom)
    {
        _containList.Add(uiCom);
        // After re-layout, a scrollable list jumps to its tail so the new item is in view.
        StartCoroutine(_SetupAutoArrangeContainer(_containList, () =>
        {
            if (canScroll == true)
            {
                ToTail();
            }
        }));
    }

    public void Remove(int uiid)
    {
        // Removes the first item whose UIID matches; nothing happens when none does.
        UIComponent uiCom = _containList.Find((tmp) =>
        {
            return tmp.UIID == uiid;
        });

        if (uiCom != null)
        {
            Remove(uiCom);
        }
    }

    public void Remove(UIComponent uiCom)
    {
        // Matching is by UIID, so the destroyed object is the list's entry with that id, which may
        // be a different instance from uiCom.
        int index = _containList.FindIndex((tmp) =>
        {
            return tmp.UIID == uiCom.UIID;
        });

        if (index != -1)
        {
            Destroy(_containList[index].gameObject);
            _containList.RemoveAt(index);

            StartCoroutine(_SetupAutoArrangeContainer(_containList, () =>
            {
                // If the remaining items now fit the view, the container returns to the head,
                // since no drag can move it there.
                if (canScroll == false)
                {
                    ToHead();
                }
            }));
        }
    }

    public void Clear()
    {
        arrangeContainer.Clear();
        _containList.Clear();
        ToHead();
    }

    /// <summary>
    /// Returns the live list, so edits to it change the view's contents without a re-layout.
    /// </summary>
    public List<UIComponent> GetContainList()
    {
        return _containList;
    }

    /// <summary>
    /// Builds a new list on each call; a cast throws InvalidCastException if any item is not a T.
    /// </summary>
    public List<T> GetContainList<T>() where T : UIComponent
    {
        List<T> list = new List<T>();

        foreach (UIComponent uiCom in _containList)
        {
            list.Add((T)uiCom);
        }

        return list;
    }

    public void ToHead()
    {
        if (direction == DirectionAxis.Horizon)
        {
            container_T.localPosition = new Vector3(0, container_T.localPosition.y, container_T.localPosition.z);
        }
        else
        {
            container_T.localPosition = new Vector3(container_T.localPosition.x, 0, container_T.localPosition.z);
        }
    }

    public void ToTail()
    {
        if (direction == DirectionAxis.Horizon)
        {
            container_T.localPosition = new Vector3(scrollViewWidth - containerWidth, container_T.localPosition.y,
                                                    container_T.localPosition.z);
        }
        else
        {
            container_T.localPosition = new Vector3(container_T.localPosition.x, Mathf.Abs(scrollViewHeight - containerHeight),
                                                    container_T.localPosition.z);
        }
    }

    /// <summary>
    /// OnFingerDown, OnFingerUp and OnSwipe are added with +=, so each call adds another
    /// subscription, while OnDrag is assigned and replaced. isSmoothen is read only here, so
    /// setting it later does not attach the swipe handler.
    /// </summary>
    public void Setup()
    {
        scrollArea.OnFingerDown += OnFignerDown;
        scrollArea.OnFingerUp += OnFingerUp;
        scrollArea.OnDrag = (pos, deltaPos) => OnMove(deltaPos);
        if (isSmoothen)
        {
            scrollArea.OnSwipe += deltaPos => OnSwipe(deltaPos);
        }
    }

    public void Activate()
    {
        scrollArea.Activate();
    }

    public void Deactivate()
    {
        scrollArea.Deactivate();
    }

    public void ForceOnOff(bool isOn)
    {
        // Turning off sets isPressed, which stops Update from starting edge bounces; turning on
        // clears it. Both cancel every running animation.
        isPressed = !isOn;
        isGliding = false;
        isAutoBouncing_L_to_R = false;
        isAutoBouncing_R_to_L = false;
        isAutoBouncing_Downward = false;
        isAutoBouncing_Upward = false;
        isAutoBouncing_Target = false;
        if (isOn)
        {
            scrollArea.Activate();
        }
        else
        {
            scrollArea.Deactivate();
        }
    }

    #region SCROLL TOUCH

    public void OnFignerDown()
    {
        // Ignored when the content fits the view; otherwise any touch stops all animations so the
        // drag starts from the current position.
        if (canScroll == false)
            return;
        isPressed = true;
        isGliding = false;
        isAutoBouncing_L_to_R = false;
        isAutoBouncing_R_to_L = false;
        isAutoBouncing_Downward = false;
        isAutoBouncing_Upward = false;
        isAutoBouncing_Target = false;
    }

    public void OnFingerUp(Vector3 pos)
    {
        if (canScroll == false)
            return;

        isPressed = false;

        // With clamping, release snaps to the nearest item start at or before the current offset.
        if (isClampPosition)
        {
            TargetBouncing();
        }
    }

    public void OnSwipe(Vector2 deltaPos)
    {
        if (canScroll == false)
            return;

        if (isSmoothen)
        {
            Glide(deltaPos);
        }
    }

    public void OnMove(Vector3 deltaPos)
    {
        if (canScroll == false)
            return;

        // Applies the raw drag delta on the scroll axis only, with no limit; overshoot is
        // corrected by a bounce or snap after release.
        if (direction == DirectionAxis.Horizon)
        {
            moveDirection = deltaPos.x < 0 ? MoveDirection.Left : MoveDirection.Right;
            container.transform.localPosition += new Vector3(deltaPos.x, 0, 0f);
        }
        else
        {
            moveDirection = deltaPos.y < 0 ? MoveDirection.Down : MoveDirection.Up;
            container.transform.localPosition += new Vector3(0, deltaPos.y, 0f);
        }
    }

    public void AABB()
    {
        if (arrangeContainer != null)
        {
            // The view rectangle starts at the scrollArea's world position and has the collider
            // size; arrangeContainer toggles each item's active state against it.
            Rect inArea = new Rect(scrollArea.transform.position.x,
                                   scrollArea.transform.position.y,
                                   scrollViewWidth,
                                   scrollViewHeight);
            arrangeContainer.OnMove(inArea, this);
        }
    }

    public void Glide(Vector2 deltaPos)
    {
        // The swipe sets the force outright rather than adding to a running glide.
        isGliding = true;
        if (direction == DirectionAxis.Horizon)
        {
            force = new Vector3(deltaPos.x * forceFactor,
                                                   0f,
                                                   0f);
        }
        else
        {
            force = new Vector3(0f,
                                                   deltaPos.y * forceFactor,
                                                   0f);
        }
    }

    public void Bouncing()
    {
        // Starts at most one edge bounce per call and cancels gliding and target snapping;
        // horizontally the tail check comes first, vertically the head check.
        if (direction == DirectionAxis.Horizon)
        {
            if (container_T.localPosition.x + containerWidth < scrollViewWidth)
            {
                isGliding = false;
                isAutoBouncing_Target = false;
                isAutoBouncing_L_to_R = true;
            }
            else if ((container_T.localPosition.x) > 0)
            {
                isGliding = false;
                isAutoBouncing_Target = false;
                isAutoBouncing_R_to_L = true;
            }
        }

        else if (direction == DirectionAxis.Vertical)
        {
            if ((container_T.localPosition.y) < 0)
            {
                isGliding = false;
                isAutoBouncing_Target = false;
                isAutoBouncing_Upward = true;
            }
            else if (container_T.localPosition.y - containerHeight > -scrollViewHeight)
            {
                // This branch runs when y is past the tail y = containerHeight - scrollViewHeight.
                isGliding = false;
                isAutoBouncing_Target = false;
                isAutoBouncing_Downward = true;
            }
        }
    }

    public void TargetBouncing()
    {
        // Runs only when no snap or bounce is already running, so a second release mid-animation
        // keeps the first target.
        if (isClampPosition && !isAutoBouncing_Target && !isAutoBouncing_L_to_R && !isAutoBouncing_R_to_L && !isAutoBouncing_Upward && !isAutoBouncing_Downward)
        {
            isGliding = false;
            isAutoBouncing_Target = true;
            if (direction == DirectionAxis.Horizon)
            {
                float tmp = 0f;
                for (int i = 0; i < _containList.Count; i++)
                {
                    if ((container_T.localPosition.x) < 0)
                    {
                        // Walks items from the head, adding each item's width plus space while the
                        // offset still reaches past that item's end. With widths 100, space 10 and
                        // x = -250, it adds 110 and then 220, stops at the third item (250 < 330)
                        // and targets -220. The last item is never added, and a container at x >=
                        // 0 targets 0.
                        if (Mathf.Abs(container_T.localPosition.x) >= (tmp + _containList[i].width + space) && i != _containList.Count - 1)
                        {
                            tmp += _containList[i].width + space;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                targetBouncingPosition = new Vector2(-tmp, 0);
            }
            else
            {
                float tmp = 0f;
                for (int i = 0; i < _containList.Count; i++)
                {
                    if ((container_T.localPosition.y) > 0)
                    {
                        if (Mathf.Abs(container_T.localPosition.y) >= (tmp + _containList[i].height + space) && i != _containList.Count - 1)
                        {
                            tmp += _containList[i].height + space;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // Same walk on y with heights; a container at y <= 0 targets 0.
                targetBouncingPosition = new Vector2(0, tmp);
            }
        }
    }

    /// <summary>
    /// Mathf.Lerp clamps t to 0..1. Horizontally t = 0 is the head and 1 the tail. Vertically t is
    /// inverted, so t = 1 is the head; with content 300, view 100 and t = 0.25, y becomes 150.
    /// </summary>
    public void MoveTo(float t)
    {
        if (!canScroll)
            return;

        if (direction == DirectionAxis.Horizon)
            container_T.SetLocalX(Mathf.Lerp(0, -containerWidth + scrollViewWidth, t));
        else
        {
            t = 1 - t;
            container_T.SetLocalY(Mathf.Lerp(0, containerHeight - scrollViewHeight, t));
        }
    }

    /// <summary>
    /// Reports progress from the head (0) toward the tail (1): with content 300, view 100 and x =
    /// -100, t is 0.5. Overshoot past the tail gives values above 1, as nothing clamps them.
    /// </summary>
    public void UpdateScrollBar()
    {
        if (scrollBar != null && scrollBarReady == true)
        {
            float t = 0f;

            if (direction == DirectionAxis.Horizon)
            {
                if ((container_T.localPosition.x) < 0)
                {
                    t = Mathf.Abs(container_T.localPosition.x) / (containerWidth - scrollViewWidth);
                }
                else
                {
                    t = 0f;
                }
            }
            else
            {
                if ((container_T.localPosition.y) > 0)
                {
                    t = (container_T.localPosition.y) / (containerHeight - scrollViewHeight);
                }
                else
                {
                    t = 0f;
                }
            }

            scrollBar.UpdatePosition(t, direction);
        }
    }


    //TARGET SCROLLING!!!!
    public Vector2 targetBouncingPosition = Vector2.zero;

    /// <summary>
    /// Set by OnMove from the sign of each drag delta.
    /// </summary>
    public enum MoveDirection
    {
        Left = 0,
        Right,
        Up,
        Down
    }

    #endregion SCROLL TOUCH
}
