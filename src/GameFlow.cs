/*
 * Static entry points that move the game between screens by driving ViewController,
 * BackgroundController and the GameBase fades. Entering or returning to the main menu builds the
 * static views and sets the frame rate, and returning also shows pending level-up popups from
 * RuntimeData. Entering gameplay fades to black before swapping views. Every Refresh method except
 * RefreshCenterPanel looks the view up first and does nothing when it is not open. The gift
 * helpers turn item data into translated dialog lines, and RestartGame clears runtime data and
 * reloads the first scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Game;
using Data;

public class GameFlow {
	/// <summary>
	/// Shows the five main menu static views over the normal background, which is enabled first.
	/// </summary>
	public static void EnterMainMenu()
	{
		BackgroundController.SetBackground(BackgroundController.backgroundID.normal);
		BackgroundController.Enable(true);
		ViewController.ShowStaticView(ViewIdentifier.MainMenu_Left_View);
		ViewController.ShowStaticView(ViewIdentifier.MainMenu_Bottom_View);
		ViewController.ShowStaticView(ViewIdentifier.MainMenu_CenterPanel_View);
		ViewController.ShowStaticView(ViewIdentifier.MainMenu_HeaderButton_View);
		ViewController.ShowStaticView(ViewIdentifier.MainMenu_UserInfo_View);
	}
	
	/// <summary>
	/// Cleans up the course, hides the background and clears the main view with NONE. It then
	/// resets the header icon to the gear and walks the static views back in.
	/// </summary>
	public static void BackToMainMenu()
	{
		CourseBuilder.CleanUp();
		BackgroundController.Enable(false);
		ViewController.Show(ViewIdentifier.NONE);

		ViewController.GetStaticView<MainMenu_HeaderButton_View>(ViewIdentifier.MainMenu_HeaderButton_View).Change(MainMenu_HeaderButton_View.IconType.gear, true);

		ViewController.WalkInAllStaticView();
		
		// When both levels rose, the jockey popup opens from the owner popup's onComplete, so the
		// two appear one after the other.
		if(RuntimeData.isOwnerLvUp && RuntimeData.isJockeyLvUp)
		{
			ViewController.ShowPopupView(ViewIdentifier.PopupEffect_View, new PopupEffect_View.Param(){ type = PopupEffectType.OwnerLvUp, touchClose = true, onComplete = () =>
			{
				ViewController.ShowPopupView(ViewIdentifier.PopupEffect_View, new PopupEffect_View.Param(){ type = PopupEffectType.JockeyLvUp, touchClose = true});
			}});
		}
		else if(RuntimeData.isOwnerLvUp)
		{
			ViewController.ShowPopupView(ViewIdentifier.PopupEffect_View, new PopupEffect_View.Param(){ type = PopupEffectType.OwnerLvUp, touchClose = true});
		}
		else if(RuntimeData.isJockeyLvUp)
		{
			ViewController.ShowPopupView(ViewIdentifier.PopupEffect_View, new PopupEffect_View.Param(){ type = PopupEffectType.JockeyLvUp, touchClose = true});
		}
		// The flags are cleared straight after the popups are requested, so a later return to the
		// menu will not show them again.
		RuntimeData.isOwnerLvUp = false;
		RuntimeData.isJockeyLvUp = false;
		
		// The menu runs at 30 fps, and EnterGamePlay raises it to 60.
		Application.targetFrameRate = 30;
	}
	
	public static void RefreshCenterPanel(bool isRaceHorse, bool withAnimation)
	{
		MainMenu_CenterPanel_View view = ViewController.GetStaticView<MainMenu_CenterPanel_View>(ViewIdentifier.MainMenu_CenterPanel_View);
		view.Refresh(isRaceHorse, withAnimation);
	}
	/// <summary>
	/// This overload always passes isRaceHorse as true.
	/// </summary>
	public static void RefreshCenterPanel(bool withAnimation = true)
	{
		RefreshCenterPanel(true, withAnimation);
	}

	public static void RefreshJockeyView(bool withAnimation)
	{
		Jockey_View view = ViewController.GetPopupView<Jockey_View>(ViewIdentifier.Jockey_View);
		if(view != null)
		{
			view.Refresh(withAnimation);
		}
	}
	
	public static void RefreshMailBox()
	{
		MailBox_View view = ViewController.GetPopupView<MailBox_View>(ViewIdentifier.MailBox_View);
		// Refreshes by closing and reopening the popup, and only when it is already open.
		if(view != null)
		{
			ViewController.ClosePopupView(ViewIdentifier.MailBox_View);
			ViewController.ShowPopupView(ViewIdentifier.MailBox_View);
		}
	}
	
	public static void RefreshSocialView(int removeFriendID, int removeMessageID)
	{
		Social_View view = ViewController.GetPopupView<Social_View>(ViewIdentifier.Social_View);
		if(view != null)
		{
			// -1 means no change for that ID. A friend and a message can both be removed in one
			// call.
			if(removeFriendID != -1)
				view.DeleteFriend(removeFriendID);
			if(removeMessageID != -1)
				view.DeleteMessage(removeMessageID);
		}
	}
	
	public static void RefreshSocialView(Data.Friend newFriend)
	{
		Social_View view = ViewController.GetPopupView<Social_View>(ViewIdentifier.Social_View);
		if(view != null)
		{
			view.AddFriend(newFriend);
		}
	}
	
	public static void RefreshSocialView(List<Data.Friend> friendList, List<Data.MessageData> messageList)
	{
		Social_View view = ViewController.GetPopupView<Social_View>(ViewIdentifier.Social_View);
		if(view != null)
		{
			view.Refresh(friendList, messageList);
		}
	}
	
	public static void RefreshNotification(int mailBox, int socialMessage, int achievement)
	{
		MainMenu_Left_View view = ViewController.GetStaticView<MainMenu_Left_View>(ViewIdentifier.MainMenu_Left_View);
		if(view != null)
		{
			// -1 leaves that counter untouched. Any other value, including 0, is passed to the
			// view.
			if(mailBox != -1)
				view.refreshMailBox(mailBox);
			if(socialMessage != -1)
				view.refreshMessageList(socialMessage);
			if(achievement != -1)
				view.refreshAchievement(achievement);
		}
	}	
	
	
	public static void EnterGamePlay(RaceData raceData)
	{
		// Static views walk out while the screen fades to full black at dialog depth. Only once
		// the fade completes does the gameplay view replace the current one and the frame rate go
		// to 60. The overlay is still at alpha 1 when this method finishes.
		ViewController.WalkOutAllStaticView();
		GameBase.FadeInBlackAtDialogLayer(1.0f,() => {
			BackgroundController.Disable(false);
			ViewController.Show(ViewIdentifier.GamePlayView, new GamePlay_View.Parameter { raceData = raceData});
			Application.targetFrameRate = 60;
		});	
	}

	public static void ShowDaily(System.Action onClose = null)
    {
        // The item shown comes from RuntimeData.dailyLoginItem at the moment of the call.
        ViewController.ShowPopupView(ViewIdentifier.Daily_View, new Daily_View.Param { newItemData = RuntimeData.dailyLoginItem, OnClose = onClose }); 
    }

	public static void ShowAnnounement()
	{
		ViewController.ShowPopupView(ViewIdentifier.Announcement_View);
	}

	public static void GetGift(ViewIdentifier viewID)
	{
		// Only the first gift's name appears in the talk line, but the extra dialog setting is
		// built from the whole giftList. The list is cleared after the dialog is requested, so
		// each batch is presented once.
		if(RuntimeData.giftList.Count > 0)
		{
			string name = string.Empty;
			string descript = string.Empty;
			
			ZALLALOR_Common.GetItemData(RuntimeData.giftList[0].itemType, RuntimeData.giftList[0].ID, out name, out descript);
			
			string talk = string.Empty;
			
			// Breed, Train and HorseInfo each have their own wording, and every other view uses
			// the generic key.
			switch(viewID)
			{
			case ViewIdentifier.Breed_View:		talk = Translate.T("secretary.gift.breed", "@name", name);			break;
			case ViewIdentifier.Train_View:		talk = Translate.T("secretary.gift.train", "@name", name);			break;
			case ViewIdentifier.HorseInfo_View:	talk = Translate.T("secretary.gift.feed", "@name", name);			break;
			default :							talk = Translate.T("secretary.gift.other", "@name", name);			break;
			}
			
			// Dims to half black at dialog depth, and the dialog's close callback fades it back
			// out.
			GameBase.FadeInBlackAtDialogLayer(0.5f);
			DialogController.ShowTalk_WithExtraDialog(new List<string>{talk}, DialogTemplete.GetGiftDialogSetting(RuntimeData.giftList), () =>
			                                                                   {
				GameBase.FadeOutBlack();
			});
			
			RuntimeData.giftList.Clear();
		}
	}
	
	public static void GetGift(ViewIdentifier viewID, NewItemData newItem)
	{
		string name = string.Empty;
		string descript = string.Empty;
		ZALLALOR_Common.GetItemData(newItem.itemType, newItem.ID, out name, out descript);
		string talk = Translate.T("secretary.gift.other", "@name", name);	
		
		// The talk line and the dialog setting both come from newItem; RuntimeData.giftList is
		// left untouched by this overload.
		DialogController.ShowTalk_WithExtraDialog(new List<string>{talk}, DialogTemplete.GetGiftDialogSetting(new List<NewItemData>{newItem}));
	}
	
	public static void RestartGame()
	{
		// Clears runtime data, unloads unused assets and forces a collection before reloading
		// scene 0. LoadLevel takes effect at the end of the frame, so the BGM call still runs in
		// this frame.
		RuntimeData.ClearAll();
		Resources.UnloadUnusedAssets(); 
		System.GC.Collect();
		Application.LoadLevel(0);	
		AudioController.PlayBGM(BGM_ID.BGM_Main_Theme);
	}
	public static void ClearAccLoginData()
	{
		AccountData.ClearData();
	}

}
