/*
 * Shows a popup with two scroll lists built from Game.RuntimeData: one AnnouncementOption per
 * announcement and one Adhoc item per adhoc entry. Setup stores an optional Parameter, wires the
 * close button, and builds both lists. After the popup appears, a one-time tutorial talk may play.
 * After it is dismissed, the caller's onClosed runs if one was given.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Data;

public class Announcement_View : View
{
	public UIComponent root;
	public UIButton closeButton;
	public ScrollView announcement_ScrollView;
	public ScrollView adhoc_ScrollView;

	public Announcement_View.Parameter param;

	public class Parameter
	{
		public Action onClosed;
	}

	/*------Basic Function------*/
	public override void Setup (object obj = null)
	{
		// param is replaced only when obj is non-null; otherwise it keeps its current value, which
		// AfterDismiss null-checks.
		if (obj != null) param = (Announcement_View.Parameter)obj;

		closeButton.Setup (() => {
			// Passes this view's own identifier so this particular popup is the one closed.
			ViewController.ClosePopupView (viewIdentifier);
		}, string.Empty);
    
    /*---Announcement---*/
    SetupAnnouncement();
    SetupAdHoc();
	}

  public override void LateSetup ()
  {
  }

	public void SetupAnnouncement()
	{
    announcement_ScrollView.Clear();
    List<UIComponent> itemList = new List<UIComponent>();
    for (int i = 0, n = Game.RuntimeData.announcementList.Count; i < n; i++)
    {
      AnnouncementOption option = ZALLALOR_ResourcesController.Create<AnnouncementOption> (PrefabID.AnnouncementOption, null);
      option.Setup (Game.RuntimeData.announcementList [i]);
      itemList.Add (option);
    }

    // Announcements use the auto-arrange container, while adhoc items use a Setting with 20 units
    // of spacing.
    announcement_ScrollView.SetupAutoArrangeContainer (itemList);
	}

  public void SetupAdHoc()
  {
    adhoc_ScrollView.Clear();
    List<UIComponent> itemList = new List<UIComponent>();
    for (int i = 0, n = Game.RuntimeData.adhocList.Count; i < n; i++)
    {
      Adhoc adhoc = ZALLALOR_ResourcesController.Create<Adhoc> (PrefabID.AdHoc, null);
      adhoc.Setup (Game.RuntimeData.adhocList [i]);
      itemList.Add (adhoc);
    }

    ScrollView.Setting setting  = new ScrollView.Setting ();
    setting.space    = 20.0f;
    setting.itemList = itemList;
    adhoc_ScrollView.Setup (setting);
  }

	/*------Show/Hide------*/
  public override void Show(Action onComplete = null)
  {
    root.ScaleIn(onComplete);
  }

  public override void AfterShow()
  {
    ShowTutorial();
  }

  public override void Dismiss (Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
  {
    root.ScaleOut(onComplete);
  }

  public override void AfterDismiss ()
  {
    // Both checks are needed because Setup may run without a Parameter and onClosed may be left
    // unset.
    if (param != null && param.onClosed != null)
    {
      param.onClosed();
    }
  }

  public void ShowTutorial ()
  {
    // The flag is cleared before the dialog is shown, so the tutorial line appears only on the
    // first visit.
    if (PlayerPrefController.firstInAnnouncement)
    {
      PlayerPrefController.firstInAnnouncement = false;
      DialogController.ShowTalk
      (
        0,
        new List<string>()
        {
          Translate.T("secretary.tutorial.041")
        },
        null
      );
    }
  }
}
