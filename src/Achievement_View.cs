/*
 * Lists achievements in a scroll view split across three tabs, based on the user's
 * achievementStatus map. Tab 0 holds achievements with no entry, tab 1 those whose entry is false,
 * and tab 2 those whose entry is true. Setup builds tab 0 first, and LateSetup wires the tab panel
 * so switching tabs, or calling Refresh, rebuilds the list for that index. After dismissal it
 * counts the tab-1 achievements and passes that count to the notification refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Data;

public class Achievement_View : View {
  public UITabPanel tabPanel;
  public ScrollView scrollView;
  public TextMesh numLabel;

  /// <summary>
  /// Holds the options for the current tab only; SetupScrollView is the only code that fills it,
  /// and every item is an AchievementOption.
  /// </summary>
  public List<UIComponent> uiComList = new List<UIComponent>();
  int notiCount = 0;

  /*---Basic function---*/
  public override void Setup(object obj = null)
  {
    SetupScrollView(0);
  }

  public override void LateSetup()
  {
    tabPanel.Setup(
      OnSwitchTab,
      new string[]{
        Translate.T ("ui.unfinish"),
        Translate.T ("ui.finished"),
        Translate.T ("ui.received")
      }
    );
  }

  public void OnSwitchTab(int index)
  {
    SetupScrollView(index);
  }

  public void SetupScrollView(int index)
  {
    // Both containers are cleared first so options from the previously shown tab do not remain.
    scrollView.Clear();
    uiComList.Clear();

    // An index outside 0–2 leaves the list empty, so the counter reads "0/total".
    List<AchievementData> dataList = new List<AchievementData>();
    if (index == 0)
    {
      dataList = Game.RuntimeData.achievementDict.Values.Where (data =>  
      {
        return !Game.RuntimeData.user.achievementStatus.ContainsKey(data.ID);
      }).ToList();
    }
    else if (index == 1)
    {
      dataList = Game.RuntimeData.achievementDict.Values.Where (data =>  
      {
        return Game.RuntimeData.user.achievementStatus.ContainsKey(data.ID) && !Game.RuntimeData.user.achievementStatus[data.ID];
      }).ToList();
    }
    else if (index == 2)
    {
      dataList = Game.RuntimeData.achievementDict.Values.Where (data =>  
      {
        var received = true;
        return Game.RuntimeData.user.achievementStatus.ContainsKey(data.ID) && Game.RuntimeData.user.achievementStatus[data.ID] == received;
      }).ToList();      
    }


    // Shows the current tab's count over all achievements, e.g. 3 in tab 1 out of 20 gives "3/20".
    TextControl.SetText(numLabel, dataList.Count + "/" + Game.RuntimeData.achievementDict.Values.Count);
    foreach (var data in dataList)
    {
      AchievementOption option = ZALLALOR_ResourcesController.Create<AchievementOption> (PrefabID.AchievementOption, null);
      option.Setup(data, index);
      uiComList.Add (option);
    }

    ScrollView.Setting setting = new ScrollView.Setting ();
    setting.space = 20.0f;
    setting.itemList = uiComList;
    // Once the scroll view finishes its setup, SetupRectT runs on every created option.
    setting.onComplete = SetupRectT;
    scrollView.Setup (setting);
  }
 
  public void SetupRectT()
  {
    foreach (var ui in uiComList)
    {
      ((AchievementOption)ui).SetupRectT();
    }
  }

  public void Refresh()
  {
    // Rebuilds whichever tab the panel currently has selected.
    SetupScrollView(tabPanel.currentIndex);
  }

  public override void Show (Action onComplete = null)
  {
    // Hides every static view except the user info and header button views, and switches the
    // header icon to x. Dismiss reverses this with the gear icon.
    ViewController.WalkOutAllStaticView_Exclude(ViewIdentifier.MainMenu_UserInfo_View, ViewIdentifier.MainMenu_HeaderButton_View);
    ViewController.GetStaticView<MainMenu_HeaderButton_View> (ViewIdentifier.MainMenu_HeaderButton_View).Change(
			MainMenu_HeaderButton_View.IconType.x, false);
    WalkInFromBottom(onComplete);
  }

  public override void Dismiss (Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
  {
    ViewController.WalkInAllStaticView_Exclude(ViewIdentifier.MainMenu_UserInfo_View, ViewIdentifier.MainMenu_HeaderButton_View);
    ViewController.GetStaticView<MainMenu_HeaderButton_View> (ViewIdentifier.MainMenu_HeaderButton_View).Change(
			MainMenu_HeaderButton_View.IconType.gear, false);
    WalkOut(onComplete);
  }

  public override void AfterDismiss ()
  {
    // Uses the same filter as tab 1, entries present but false. The other two arguments to
    // RefreshNotification are passed as -1.
    notiCount = Game.RuntimeData.achievementDict.Values.Where (data =>  
      {
        return 
        (
          Game.RuntimeData.user.achievementStatus.ContainsKey(data.ID) && 
          !Game.RuntimeData.user.achievementStatus[data.ID]
        )
        ;
      }).ToList().Count;
    GameFlow.RefreshNotification(-1, -1, notiCount);
  }
}
