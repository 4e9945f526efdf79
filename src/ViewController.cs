/*
 * Runs the game's view stack as a single MonoBehaviour: one main view, an ordered list of popups
 * and a list of slot-based static views, each built from a prefab path looked up by ViewIdentifier
 * in PrefabMapping. Every static method forwards to the instance stored in Awake, so none can be
 * called before that Awake has run. A new view is parked off-screen at -10000, then goes PreSetup,
 * Setup(obj), a deferred LateSetup, a move back into place, and Show with AfterShow as its
 * completion. A replaced main view or a closed popup is destroyed only inside its own Dismiss
 * callback, so removal waits for the exit animation. Popups are depth-sorted by list position, and
 * static views by slot index.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Game;
using Utility;

/// <summary>
/// Only PopUpLayer and DialogLayer are checked in _ShowPopupView; for any other value no SetParent
/// call is made there.
/// </summary>
public enum GameLayer : int
{
    UILayer,
    ViewLayer,
    StaticLayer,
    PopUpLayer,
    DialogLayer,
}

public class ViewController : MonoBehaviour
{
    /// <summary>
    /// Z step between stacked popups: with two popups counted, the next sits at z = 2 * -500 =
    /// -1000.
    /// </summary>
    private const float popupView_Gap = 500;
    public Transform UIRoot;
    /// <summary>
    /// Assigned in Awake and dereferenced by every static method; if several controllers run Awake,
    /// the last one wins.
    /// </summary>
    static ViewController instance;

    /// <summary>
    /// Null when no main view is shown, including after Show(ViewIdentifier.NONE).
    /// </summary>
    public View currentView;
    /// <summary>
    /// Kept oldest first, so the last entry is the topmost popup and the one _ClosePopupView()
    /// dismisses.
    /// </summary>
    public List<View> popupViews = new List<View>();
    /// <summary>
    /// Closing a static view leaves a null in its slot rather than removing it, so other views keep
    /// their index and depth and the gap is reused.
    /// </summary>
    public List<View> staticViews = new List<View>();

    // View prefab_path
    public static readonly Dictionary<ViewIdentifier, string> PrefabMapping = new Dictionary<ViewIdentifier, string>
    {
        { ViewIdentifier.MainMenu_UserInfo_View,        "Views/MainMenu_UserInfo_ViewPrefab" },
        { ViewIdentifier.MainMenu_Left_View,            "Views/MainMenu_Left_ViewPrefab" },
        { ViewIdentifier.MainMenu_Bottom_View,          "Views/MainMenu_Bottom_ViewPrefab" },
        { ViewIdentifier.MainMenu_HeaderButton_View,    "Views/MainMenu_HeaderButton_ViewPrefab" },
        { ViewIdentifier.MainMenu_CenterPanel_View,     "Views/MainMenu_CenterPanel_ViewPrefab" },

        { ViewIdentifier.Train_Bottom_View,     "Views/Train_Bottom_ViewPrefab" },
        { ViewIdentifier.Farm_Bottom_View,      "Views/Farm_Bottom_ViewPrefab" },
        { ViewIdentifier.Jockey_Bottom_View,    "Views/Jockey_Bottom_ViewPrefab" },

        { ViewIdentifier.HorseInfo_View,        "Views/HorseInfo_ViewPrefab" },
        { ViewIdentifier.Store_View,            "Views/Store_ViewPrefab" },
        { ViewIdentifier.Auction_View,          "Views/Auction_ViewPrefab" },
        { ViewIdentifier.MailBox_View,          "Views/MailBox_ViewPrefab" },
        { ViewIdentifier.Breed_View,            "Views/Breed_ViewPrefab" },

        { ViewIdentifier.Landing_View,          "Views/Landing_ViewPrefab" },
        { ViewIdentifier.AccountLogin_View,     "Views/AccountLogin_ViewPrefab" },

        { ViewIdentifier.UpgradeFacility_View,  "Views/UpgradeFacility_ViewPrefab" },
        { ViewIdentifier.Train_View,            "Views/Train_ViewPrefab" },
        { ViewIdentifier.Jockey_View,           "Views/Jockey_ViewPrefab" },

        { ViewIdentifier.Race_View,             "Views/Race_ViewPrefab" },
        { ViewIdentifier.HorseBreedInfo_View,   "Views/HorseBreedInfo_ViewPrefab" },

        { ViewIdentifier.UserInfo_View,         "Views/UserInfo_ViewPrefab" },

        { ViewIdentifier.Social_View,           "Views/Social_ViewPrefab" },

        { ViewIdentifier.Bet_View,              "Views/Bet_ViewPrefab" },

        { ViewIdentifier.HorseForm_View,        "Views/HorseForm_ViewPrefab" },

        { ViewIdentifier.Achievement_View,      "Views/Achievement_ViewPrefab" },

        { ViewIdentifier.RaceEnd_View,          "Views/RaceEnd_ViewPrefab" },

        { ViewIdentifier.Announcement_View,     "Views/Announcement_ViewPrefab" },

        { ViewIdentifier.RaceRecord_View,       "Views/RaceRecord_ViewPrefab" },

        { ViewIdentifier.Setting_View,          "Views/Setting_ViewPrefab" },

        { ViewIdentifier.Shop_View,             "Views/Shop_ViewPrefab" },

        { ViewIdentifier.HorseLineage_View,     "Views/HorseLineage_ViewPrefab" },

        { ViewIdentifier.Gacha_View,            "Views/Gacha_ViewPrefab" },
        
        { ViewIdentifier.UserIcon_View,         "Views/UserIcon_ViewPrefab" },

        { ViewIdentifier.PopupEffect_View,      "Views/PopupEffect_ViewPrefab" },

        { ViewIdentifier.JockeyInfo_View,       "Views/JockeyInfo_ViewPrefab" },
        { ViewIdentifier.JockeyInfo_Host_View,  "Views/JockeyInfo_ViewPrefab" },

        { ViewIdentifier.InputPopup_View,       "Views/InputPopup_ViewPrefab" },

        { ViewIdentifier.WorldRank_View,        "Views/WorldRank_ViewPrefab" },

        { ViewIdentifier.IAPPopup_View, "Views/IAPPopup_ViewPrefab" },

        { ViewIdentifier.JockeyInfo_Guest_View,    "Views/JockeyInfo_Guest_ViewPrefab" },

        { ViewIdentifier.Daily_View,            "Views/Daily_ViewPrefab" },

        { ViewIdentifier.SendMessage_View,       "Views/SendMessage_ViewPrefab" },

        { ViewIdentifier.HorseCardInfo_View,        "Views/HorseCardInfo_ViewPrefab" },

        { ViewIdentifier.FriendHouse_View,          "Views/FriendHouse_ViewPrefab" },

        { ViewIdentifier.SliderPopup_View,          "Views/SliderPopup_ViewPrefab" },

        {  ViewIdentifier.InputPopupMulti_View, "Views/InputPopupMulti_ViewPrefab"},

        { ViewIdentifier.WebView_View,            "Views/WebView_ViewPrefab"},

        { ViewIdentifier.JockeySilk_View,            "Views/JockeySilk_ViewPrefab"},

        { ViewIdentifier.GachaDetail_View,            "Views/GachaDetail_ViewPrefab"},
 
        { ViewIdentifier.GamePlayView,            "Views/GamePlay_ViewPrefab" },

        { ViewIdentifier.TestView,            "Views/Test_ViewPrefab" },
    };

    /// <summary>
    /// Returns null when no main view is shown.
    /// </summary>
    public static View GetCurrentView()
    {
        return instance.currentView;
    }

    /// <summary>
    /// Gives NONE instead of null when there is no main view, so callers can compare ids directly.
    /// </summary>
    public static ViewIdentifier CurrentViewId
    {
        get
        {
            if (instance.currentView == null)
                return ViewIdentifier.NONE;
            return instance.currentView.viewIdentifier;
        }
    }

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Polled every frame; the exit dialog appears on key release regardless of which view or popup
    /// is showing.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            DialogController.ShowExitGameDialog();
        }
    }

    /// <summary>
    /// Replaces the main view; passing NONE only clears it and runs the idle branch of _ShowView.
    /// </summary>
    public static void Show(ViewIdentifier viewId, object obj = null)
    {
        instance._Show(viewId, obj);
    }

    public void _Show(ViewIdentifier viewId, object obj = null)
    {
        // The new view is built only inside the old view's Dismiss callback, after its exit
        // finishes; the next id is passed so the outgoing view knows where navigation is going.
        if (currentView != null)
        {
            currentView.Dismiss(() =>
            {
                currentView.AfterDismiss();
                // currentView still refers to the old view here because _ShowView reassigns it
                // only on the next line, so this order must stay.
                GameObject.Destroy(currentView.gameObject);
                _ShowView(viewId, obj);
            }, viewId);
        }
        else
        {
            _ShowView(viewId, obj);
        }
    }

    void _ShowView(ViewIdentifier viewId, object obj = null)
    {

        if (viewId != ViewIdentifier.NONE)
        {
            // Dictionary indexing throws KeyNotFoundException for an id that has no entry in
            // PrefabMapping.
            currentView = ResourcesController.Create<View>(PrefabMapping[viewId], null);
            currentView.transform.SetParent(GameBase.instance.viewLayer_T);
            var rect_T = currentView.GetComponent<RectTransform>();
            // Zero offsets make the rect match its anchor rectangle exactly.
            rect_T.offsetMin = new Vector2(0f, 0f);
            rect_T.offsetMax = new Vector2(0f, 0f);
            currentView.transform.localScale = new Vector3(1, 1, 1);
            // Parked far off-screen so content is not visible while the setup chain runs; it is
            // moved to the origin only after LateSetup.
            currentView.transform.localPosition = new Vector3(-10000F, -10000F, -10000F);
            // Set before PreSetup so the view's own setup code and CurrentViewId already see the
            // right id.
            currentView.viewIdentifier = viewId;
            // PreSetup gates Setup; LateSetup and Show run in a later coroutine step, after Setup
            // has done its work.
            currentView.PreSetup(() =>
            {
                currentView.Setup(obj);
                GameBase.StartCoroutineAction(() =>
                {
                    currentView.LateSetup();
                    currentView.transform.localPosition = Vector3.zero;
                    currentView.Show(currentView.AfterShow);
                });
            });
        }
        else
        {
            // NONE means "no main view": assets no longer referenced are unloaded, a collection is
            // forced, and the main theme plays.
            currentView = null;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            AudioController.PlayBGM(BGM_ID.BGM_Main_Theme);
            // A stamp of 0 or less disables the check; with a stamp of 1000 and Common.timestamp
            // 1001 the daily update dialog is shown.
            if (RuntimeData.dailyUpdateTimeStamp > 0 && Common.timestamp > RuntimeData.dailyUpdateTimeStamp)
            {
                DialogController.Show(DialogTemplete.GetDailyUpdateDialogSetting());
            }
        }
    }

    public static void ShowPopupView(ViewIdentifier viewId, object obj = null)
    {
        instance._ShowPopupView(GameLayer.PopUpLayer, viewId, obj);
    }

    /// <summary>
    /// Creates a new instance on every call, so the same id can be open twice; lookups and closing
    /// by id act on the first match.
    /// </summary>
    public void _ShowPopupView(GameLayer showAt, ViewIdentifier viewId, object obj = null)
    {
        var UI = ResourcesController.Create<View>(PrefabMapping[viewId], null);
        if (showAt == GameLayer.PopUpLayer)
        {
            UI.transform.SetParent(GameBase.instance.popupViewLayer_T);
        }
        else if (showAt == GameLayer.DialogLayer)
        {
            UI.transform.SetParent(GameBase.instance.dialogLayer_T);
        }
        var rect_T = UI.GetComponent<RectTransform>();
        rect_T.offsetMin = new Vector2(0f, 0f);
        rect_T.offsetMax = new Vector2(0f, 0f);
        UI.transform.localPosition = new Vector3(-10000F, -10000F, -10000F);
        UI.transform.localScale = new Vector3(1, 1, 1);
        UI.viewIdentifier = viewId;
        UI.PreSetup(() =>
        {
            UI.Setup(obj);
            GameBase.StartCoroutineAction(() =>
            {
                UI.LateSetup();
                // popupViews.Count is read when this deferred step runs, not when _ShowPopupView
                // was called; a count of 0 gives z = -1, a count of 3 gives -1500.
                UI.transform.localPosition = new Vector3(0F, 0F, popupViews.Count == 0 ? -1 : popupViews.Count * -popupView_Gap);
                UI.Show(UI.AfterShow);
            });
        });
        // Added synchronously, so the popup is listed, findable and closable before its setup
        // chain finishes.
        popupViews.Add(UI);
    }

    public static void ShowPopupViewInDialogLayer(ViewIdentifier viewId, object obj = null)
    {
        instance._ShowPopupView(GameLayer.DialogLayer, viewId, obj);
    }

    public static void ClosePopupView()
    {
        instance._ClosePopupView();
    }

    public void _ClosePopupView()
    {
        // Does nothing when no popup is open.
        if (popupViews.Count > 0)
        {
            View v = popupViews[popupViews.Count - 1];
            v.Dismiss(() =>
            {
                v.AfterDismiss();
                GameObject.Destroy(v.gameObject);
                // Removal waits for the dismiss animation; until then the popup stays last, so a
                // second call made meanwhile picks it again.
                popupViews.Remove(v);
            });
        }
    }

    public static void ClosePopupView(ViewIdentifier viewId)
    {
        instance._ClosePopupView(viewId);
    }

    /// <summary>
    /// Closes the first popup with this id. The popup is captured before Dismiss starts, so the
    /// callback acts on that popup even if popupViews changes during the animation.
    /// </summary>
    public void _ClosePopupView(ViewIdentifier viewId)
    {
        // FindIndex returns the oldest popup with this id, since the list is ordered by opening
        // time.
        int index = popupViews.FindIndex(v => v.viewIdentifier == viewId);
        if (index != -1)
        {
            View target = popupViews[index];
            target.Dismiss(() =>
            {
                target.AfterDismiss();
                GameObject.Destroy(target.gameObject);
                popupViews.Remove(target);
            });
        }
    }

    public static T GetPopupView<T>(ViewIdentifier viewId) where T : View
    {
        return instance._GetPopupView<T>(viewId);
    }

    /// <summary>
    /// Returns null when no popup has this id or when the first match is not a T.
    /// </summary>
    public T _GetPopupView<T>(ViewIdentifier viewId) where T : View
    {
        return popupViews.Find(v => v.viewIdentifier == viewId) as T;
    }

    // Static View Operations
    public static void ShowStaticView(ViewIdentifier viewId, object obj = null)
    {
        instance._ShowStaticView(viewId, obj);
    }

    public void _ShowStaticView(ViewIdentifier viewId, object obj = null)
    {
        var UI = ResourcesController.Create<View>(PrefabMapping[viewId], null);
        UI.transform.SetParent(GameBase.instance.staticViewLayer_T);
        var rect_T = UI.GetComponent<RectTransform>();
        rect_T.offsetMin = new Vector2(0f, 0f);
        rect_T.offsetMax = new Vector2(0f, 0f);
        // The first null slot is reused before the list grows; slot 2 gives z = 2 * -100 = -200.
        int staticIndex = staticViews.FindIndex(v => v == null);
        if (staticIndex != -1)
        {
            UI.transform.localPosition = new Vector3(0F, 0F, staticIndex * -100);
            staticViews[staticIndex] = UI;
        }
        else
        {
            UI.transform.localPosition = new Vector3(0F, 0F, staticViews.Count * -100);
            staticViews.Add(UI);
        }
        UI.transform.localScale = new Vector3(1, 1, 1);
        // Keeps the z from the slot and moves only x and y off-screen during setup.
        UI.transform.localPosition = new Vector3(-10000F, -10000F, UI.transform.localPosition.z);
        UI.viewIdentifier = viewId;
        UI.PreSetup(() =>
        {
            UI.Setup(obj);
            GameBase.StartCoroutineAction(() =>
            {
                UI.LateSetup();
                // Restores x and y to 0 while keeping the slot depth.
                UI.transform.localPosition = new Vector3(0F, 0F, UI.transform.localPosition.z);
                UI.Show(UI.AfterShow);
            });
        });
    }

    public static void CloseStaticView(ViewIdentifier viewId, Action onComplete = null)
    {
        instance._CloseStaticView(viewId, onComplete);
    }

    public void _CloseStaticView(ViewIdentifier viewId, Action onComplete = null)
    {
        View v = _GetStaticView<View>(viewId);
        v.Dismiss(() =>
        {
            // The slot is looked up again after the animation, not captured before it, and is
            // nulled rather than removed so other slots keep their depth.
            int staticIndex = staticViews.FindIndex(view => view != null && view.viewIdentifier == viewId);
            staticViews[staticIndex] = null;
            GameObject.Destroy(v.gameObject);
            if (onComplete != null)onComplete();
        });
    }

    public static T GetStaticView<T>(ViewIdentifier viewId) where T : View
    {
        return instance._GetStaticView<T>(viewId);
    }

    public T _GetStaticView<T>(ViewIdentifier viewId) where T : View
    {
        // Null slots are skipped; the first live view with the id is returned, cast with `as`, so
        // a type mismatch yields null.
        return staticViews.Find(v => v != null && v.viewIdentifier == viewId) as T;
    }

    public static List<View> GetAllStaticView()
    {
        // Returns the live list, null slots included; changes made by the caller change the
        // controller's state.
        return instance.staticViews;
    }

    public static void WalkInAllStaticView()
    {
        // Only calls Show on existing views; nothing is created, and no completion callback is
        // passed.
        foreach (var view in instance.staticViews)
            if (view != null)
                view.Show();
    }

    public static void WalkOutAllStaticView()
    {
        // Dismiss here does not destroy or unslot the views, so WalkInAllStaticView can show them
        // again.
        foreach (var view in instance.staticViews)
            if (view != null)
                view.Dismiss();
    }

    /// <summary>
    /// Each view's id is checked linearly against excludes; with no excludes it behaves like
    /// WalkInAllStaticView.
    /// </summary>
    public static void WalkInAllStaticView_Exclude(params ViewIdentifier[] excludes)
    {
        foreach (var view in instance.staticViews)
        {
            if (view == null)
                continue;

            bool walkin = true;
            for (int i = 0; i < excludes.Length; i++)
            {
                if (view.viewIdentifier == excludes[i])
                {
                    walkin = false;
                    break;
                }
            }

            if (walkin)
                view.Show();
        }
    }

    /// <summary>
    /// Mirror of WalkInAllStaticView_Exclude that calls Dismiss instead; excluded views keep their
    /// current state.
    /// </summary>
    public static void WalkOutAllStaticView_Exclude(params ViewIdentifier[] excludes)
    {
        foreach (var view in instance.staticViews)
        {
            if (view == null)
                continue;

            bool walkout = true;
            for (int i = 0; i < excludes.Length; i++)
            {
                if (view.viewIdentifier == excludes[i])
                {
                    walkout = false;
                    break;
                }
            }

            if (walkout)
                view.Dismiss();
        }
    }
}
