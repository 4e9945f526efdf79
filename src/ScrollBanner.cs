/*
 * Cycles through a list of ad entries with two URLImage slots under moveRoot. Setup loads the
 * current and next entries, and Update calls ShowNext every showTime seconds. ShowNext tweens
 * moveRoot left by one width. MoveEnd then reorders the slots, loads the following entry into the
 * second one and puts both slots and moveRoot back in place for the next cycle. With a single
 * entry the timer never runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScrollBanner: UIComponent
{
    public Transform                 moveRoot;
    public List<URLImage>            bannerList = new List<URLImage>();
    private float                    showTime   = 5f;
    public  float                    time       = 0;
    public  bool                     running    = false;
    private List<Data.AdHocData>     adhocList    = new List<Data.AdHocData>();
    private int _currentIndex = 0;
    /// <summary>
    /// Setting the index at or past the list length wraps it to 0. For example, with 3 entries, 2
    /// plus 1 becomes 0.
    /// </summary>
    public int currentIndex
    {
        get { return _currentIndex; }
        set
        {
            if (value >= adhocList.Count)
            {
                _currentIndex = 0;
            }
            else
            {
                _currentIndex = value;
            }
        }
    }

    /// <summary>
    /// Wraps the same way, so with one entry the next index is 0.
    /// </summary>
    public int nextIndex
    {
        get
        {
            if (currentIndex + 1 >= adhocList.Count)
            {
                return 0;
            }
            else
            {
                return currentIndex + 1;
            }
        }
    }

    private string urlSuffix = string.Empty;

    public void Setup(List<Data.AdHocData> in_adhocList, string suffix = "")
    {
        // Size comes from the first slot. adhocList must be non-empty, and bannerList needs two
        // slots when there is more than one entry.
        width   = bannerList[0].width;
        height  = bannerList[0].height;
        adhocList = in_adhocList;
        // Assigning the index to itself re-applies the wrap, so an index left over from a longer
        // earlier list resets to 0.
        currentIndex = _currentIndex;
        urlSuffix = suffix;

        if (adhocList.Count > 1)
        {

            bannerList[0].Setup(adhocList[currentIndex], urlSuffix);
            bannerList[1].Setup(adhocList[nextIndex], urlSuffix);
            running = true;
        }
        else
        {
            bannerList[0].Setup(adhocList[currentIndex], urlSuffix);
            running = false;
        }
    }

    public void Update()
    {
        if (running)
        {
            time += Time.deltaTime;
            // The timer resets to 0 after a switch, so any time beyond showTime is dropped.
            if (time > showTime)
            {
                ShowNext();
                time = 0;
            }
        }
    }

    public void ShowNext()
    {
        // The index moves before the 0.5 second tween starts, so nextIndex in MoveEnd already
        // points one past the newly shown entry.
        currentIndex++;
        iTween.MoveTo(moveRoot.gameObject, iTween.Hash("x", -width, "islocal", true,  "time", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", new Action<object>((object newVal) =>
        {
            MoveEnd();
        })));
    }

    public void MoveEnd()
    {
        // After the reorder, slot 1 gets the entry after the current one and waits at x width.
        // Slot 0 and moveRoot return to x 0, where the tween started.
        bannerList[0].transform.SetLocalX(width);

        bannerList = Common.MoveTo(bannerList, 0, 1);

        bannerList[1].Setup(adhocList[nextIndex], urlSuffix);

        bannerList[0].transform.SetLocalX(0);
        bannerList[1].transform.SetLocalX(width);
        moveRoot.transform.SetLocalX(0);
    }
}
