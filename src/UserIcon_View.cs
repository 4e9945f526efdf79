/*
 * Popup listing the selectable user icons; tapping one asks for confirmation, then sends a change
 * icon request and closes. On success it shows a message and refreshes UserInfo_View if that popup
 * is open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UserIcon_View : View {
	public UIComponent root;
	public UIButton closeButton;
	public ScrollView scrollView;
	
	private List<UIComponent> comList = new List<UIComponent>();
	/// <summary>
	/// Icons are numbered 1 to 24 inclusive, and those numbers are the ids sent to the server.
	/// </summary>
	private const int Max_icon = 24;
	
	public override void Setup(object obj = null)
	{	
		closeButton.Setup(()=>ViewController.ClosePopupView(viewIdentifier), string.Empty);
		
		for (int i = 1; i <= Max_icon; i++)
		{
			UserIcon item = ZALLALOR_ResourcesController.Create<UserIcon>(PrefabID.UserIcon);
			item.Setup(i);
			// Copied into a per-iteration local so each tap closure keeps its own id instead of
			// sharing the loop variable.
			int id = i;
			item.button.OnTap += () => _AskChangeIcon(id);
			comList.Add(item);
		}
		scrollView.SetupAutoArrangeContainer(comList);
	}
	
	private void _AskChangeIcon(int id)
	{
		DialogSetting setting = new DialogSetting(Translate.T("dialog.confirmChangeUserIcon"), Translate.T("keyword.ok"), () => ChangeIcon(id), Translate.T("keyword.back"), null);
		DialogController.Show(setting);
	}
	
	private void ChangeIcon(int id)
	{
		var req = new API.User.ChangeIcon(id, () => 
        {
            DialogController.Show(Translate.T("dialog.UserIconChanged"));
            UserInfo_View popup = ViewController.GetPopupView<UserInfo_View>(ViewIdentifier.UserInfo_View);
            if (popup != null)
                popup.Refresh();
        });
		req.Request();
		
		
		// The popup closes as soon as the request is sent, without waiting for its reply.
		ViewController.ClosePopupView(viewIdentifier);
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
