/*
 * Fills one friend-list row from a Data.Friend with its icon, name and buttons, in one of two
 * modes. SetupRequest shows a pending application: the gift, horse and delete buttons are hidden
 * and the mail button carries the supplied callback. Setup shows an existing friend: the horse
 * button loads that friend's horses, the mail button opens a message view, the delete button asks
 * for confirmation, and tapping the row opens user info. Every handler reads data.userID, so one
 * of the two setups must run before any button is tapped.
 */
using System;
using UnityEngine;

public class FriendOption : UIComponent
{
    public Data.Friend data;

    public Transform userIconRoot;
    UserIcon icon;
    public TextMesh titleLabel;
    public TextMesh onlineLabel;

    public UIButton giftButton;
    public UIButton horseButton;
    public UIButton mailButton;
    public UIButton deleteButton;

    public Button selfButton;

    public tk2dSprite metal;

    Action OnRequest;
    public void SetupRequest(Data.Friend friend, Action in_onRequest){

        data = friend;
        OnRequest = in_onRequest;
        icon = ZALLALOR_ResourcesController.Create<UserIcon>(PrefabID.UserIcon, userIconRoot);
        icon.ScaleTransformTo(0.75f);
        icon.Setup(friend.iconID);

        TextControl.SetText(titleLabel, friend.name);

        giftButton.gameObject.SetActive(false);
        horseButton.gameObject.SetActive(false);
        // The mail button is reused as the apply button and is bound to the callback passed in,
        // which may be null.
        mailButton.Setup(OnRequest != null? OnRequest : null, Translate.T("keyword.applyFriend"));
        deleteButton.gameObject.SetActive(false);
        // The metal sprite shows only when lastSeason is non-zero.
        metal.gameObject.SetActive(friend.lastSeason != 0);
        
    }

    public void Setup(Data.Friend friend){
        data = friend;
        icon = ZALLALOR_ResourcesController.Create<UserIcon>(PrefabID.UserIcon, userIconRoot);
        icon.ScaleTransformTo(0.75f);

        icon.Setup(friend.iconID);

        TextControl.SetText(titleLabel, friend.name);

        giftButton.gameObject.SetActive(false);

        horseButton.Setup(GetFriendHorseList, Translate.T("keyword.house"));
        mailButton.Setup (SendMessage,Translate.T("ui.friend.sendMail"));
        deleteButton.Setup (AskDelete, Translate.T("keyword.delete"));

        // Handlers are added with +=, so calling Setup again on the same row adds them again; the
        // click sound is added first, so it plays before FriendInfo runs.
        selfButton.OnTap += () => AudioController.PlaySFX(SFX_ID.UI_Click);
        selfButton.OnTap += FriendInfo;

        metal.gameObject.SetActive(friend.lastSeason != 0);
    }

    public void SendMessage()
    {
        ViewController.ShowPopupView(ViewIdentifier.SendMessage_View, data.userID);
    }

    public void AskDelete(){
        DialogController.Show(
            new DialogSetting
            (Translate.T("dialog.friendDelete.ask"),
            Translate.T("keyword.ok"),
            Delete,
            Translate.T("keyword.back")
        ));
    }

    public void Delete(){
        var friendID = data.userID;
        // DeleteSuccess runs only when the request succeeds; the confirm dialog in AskDelete is
        // the only caller shown.
        var request = new API.Friend.Delete(friendID, DeleteSuccess);
        request.Request();
    }

    public void DeleteSuccess(){
        
        DialogController.Show(Translate.T("dialog.friendDelete.success"));
        // The deleted friend's ID is passed with -1 so the social view can refresh.
        GameFlow.RefreshSocialView(data.userID, -1);
    }

    public void FriendInfo()
    {
        var viewID = (int)ViewIdentifier.UserInfo_View;
        var param = new UserInfo_View.Param();
        param.user = data;
        param.isMe = false;
        ViewController.ShowPopupView((ViewIdentifier)viewID, param);
    }

    public void GetFriendHorseList()
    {
        // On success the returned horse list is passed to GoToFriendHouseSuccess, which opens the
        // friend house view with it.
        var request = new API.Friend.FriendHorseList(data.userID, GoToFriendHouseSuccess);
        request.Request();
    }
    
    public void GoToFriendHouseSuccess(System.Collections.Generic.List<Data.HorseData> horseList)
    {
        ViewController.ShowPopupView(ViewIdentifier.FriendHouse_View, horseList);
    }

}
