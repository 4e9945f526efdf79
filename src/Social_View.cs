/*
 * Builds the friends-and-mailbox popup from two server lists. PreSetup fetches the friend list and
 * then the message list, and only then calls onComplete, so Setup can render both scroll views
 * from the cached lists. Friend search picks an ID lookup or a name lookup from the typed text,
 * and a hit opens a dialog that can send a friend request. AddFriend and Refresh replace the
 * cached data and rebuild the affected list, while the Delete methods remove single rows by UIID.
 * notiCount is reset whenever the mailbox is rebuilt and is handed to GameFlow after the popup
 * closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Data;
using API;
using UnityEngine.UI;
using HighlightingSystem;

public class Social_View : View
{
    public UIComponent root;
    public UIButton closeButton;
    public UITabPanel mainTabPanel;
    public Button searchFriendButton;
    public UIButton facebookInviteButton;
    public ScrollView friend_ScrollView;
    public TextMesh friendNumCount;
    public UIButton acceptAllButton;
    public ScrollView message_ScrollView;
    public TextMesh messageNumCount;
    public TextMesh inviteNumCount;

    List<Friend> friendDataList = new List<Friend>();
    List<UIComponent> friendList = new List<UIComponent>();

    List<MessageData> messageDataList = new List<MessageData>();
    List<UIComponent> messageList = new List<UIComponent>();

    private int notiCount = 0;

    public override void PreSetup(Action onComplete = null)
    {
        // The message request starts only inside the friend callback, so the two calls run one
        // after another and onComplete fires once both lists are stored.
        GetFriendList(() => GetMessageList(onComplete));
    }
    public void GetFriendList(Action onComplete)
    {
        API.Friend.FriendList request = new API.Friend.FriendList(
        (List<Friend> fList) =>
        {
            // Only stores the list; nothing on screen changes until SetupFriendList runs.
            friendDataList = fList;

            if (onComplete != null)
                onComplete();
        });
        request.Request();
    }
    public void GetMessageList(Action onComplete)
    {
        API.Friend.MessageList request = new API.Friend.MessageList(
        (List<MessageData> msgList) =>
        {
            messageDataList = msgList;

            if (onComplete != null)
                onComplete();
        });
        request.Request();
    }

    public override void Setup(object obj = null)
    {
        // Closing goes through ViewController with this view's own identifier, so Dismiss and
        // AfterDismiss run as for any popup.
        closeButton.Setup(() => ViewController.ClosePopupView(viewIdentifier));

        searchFriendButton.OnTap += () =>
        {
            // The input callback receives the entered text and hands it straight to
            // OnSearchFriend.
            InputManager.Setup("", null,
                (str) =>
                {
                    OnSearchFriend(str);
                });
        };
        facebookInviteButton.gameObject.SetActive(false);

        SetupFriendList();

        acceptAllButton.Setup(() => AcceptAllFriend(), Translate.T("keyword.all") + Translate.T("keyword.accept"));

        SetupMessageList();
    }

    public override void LateSetup()
    {
        string[] tabNameArray = { Translate.T("ui.social.friendList"), Translate.T("ui.social.mailbox") };

        mainTabPanel.Setup(tabNameArray);
    }

    void OnSearchFriend(string str)
    {
        int searchUserID;
        // Exactly nine characters that parse as an int go to the ID search, e.g. "123456789";
        // "12345" or "abc" fall through to the name search.
        if (str.Length == 9 && int.TryParse(str, out searchUserID))
        {
            API.Friend.Search request = new API.Friend.Search(searchUserID, SearchSuccess);
            request.Request();
        }
        else
        {
            API.Friend.NameSearch request = new API.Friend.NameSearch(str, SearchSuccess);
            request.Request();
        }
    }
    public void SearchSuccess(Friend friend)
    {
        DialogSetting setting = new DialogSetting();
        setting.title = Translate.T("dialog.friendSearch.ask");
        // The "apply" button and the FriendOption callback below both end in Request; the
        // FriendOption path closes the dialog itself first.
        setting.AddButton(Translate.T("keyword.applyFriend"),
        () =>
        {
            Request(friend.userID);
        });
        setting.AddButton(Translate.T("keyword.back"), null);

        FriendOption friendOption = ZALLALOR_ResourcesController.Create<FriendOption>(PrefabID.FriendOption);
        friendOption.SetupRequest(friend,
        () =>
        {
            DialogController.Close();
            Request(friend.userID);
        });

        // The FriendOption is wrapped in a BlackBackground, and that wrapper is what the dialog
        // displays.
        BlackBackground bg = ZALLALOR_ResourcesController.Create<BlackBackground>(PrefabID.BlackBackground);
        bg.Setup(friendOption);

        setting.width = 640;
        setting.displayObjList.Add(bg);

        DialogController.Show(setting);
    }
    public void Request(int userID)
    {
        API.Friend.SendRequest request = new API.Friend.SendRequest(userID, RequestSuccess);
        request.Request();
    }
    public void RequestSuccess()
    {
        DialogController.Show(Translate.T("dialog.friendRequest.apply.success"));
    }

    void SetupFriendList()
    {
        friend_ScrollView.Clear();
        friendList.Clear();

        // Each row's UIID is the friend's userID, which is the key DeleteFriend later passes to
        // the scroll view.
        for (int i = 0; i < friendDataList.Count; i++)
        {
            var friendOption = ZALLALOR_ResourcesController.Create<FriendOption>(PrefabID.FriendOption);
            friendOption.UIID = friendDataList[i].userID;
            friendOption.Setup(friendDataList[i]);
            friendList.Add(friendOption);
        }

        friend_ScrollView.SetupAutoArrangeContainer(friendList);

        // For example, 12 friends and a maxFriend of 50 show "12/50".
        TextControl.SetText(friendNumCount, friendDataList.Count + "/" + Game.Config.maxFriend);
    }
    void SetupMessageList()
    {
        message_ScrollView.Clear();
        messageList.Clear();

        int msgCount = 0;
        int frCount = 0;
        for (int i = 0; i < messageDataList.Count; i++)
        {
            var msgOption = ZALLALOR_ResourcesController.Create<MessageOption>(PrefabID.MessageOption);
            msgOption.UIID = messageDataList[i].msgID;
            msgOption.Setup(messageDataList[i]);

            messageList.Add(msgOption);

            // Requests and plain messages share one list but are counted apart; five entries with
            // two requests show three in messageNumCount and two in inviteNumCount.
            if (messageDataList[i].isRequest)
                frCount++;
            else
                msgCount++;

        }
        message_ScrollView.SetupAutoArrangeContainer(messageList);
        TextControl.SetText(messageNumCount, msgCount + "/" + Game.Config.maxMsg);
        TextControl.SetText(inviteNumCount, frCount + "/" + Game.Config.maxFriendRequest);

        // Stores the total entry count, requests included.
        PlayerPrefController.MessageCount = messageDataList.Count;
        notiCount = 0; //MainMenu button notification icon
    }

    void AcceptAllFriend()
    {
        // Each request row still shown is accepted as its own accept button does.
        foreach (UIComponent row in message_ScrollView.GetContainList().ToArray())
        {
            // A row is accepted only when a cached message with the same msgID is flagged
            // isRequest; ordinary mail rows are skipped.
            if (messageDataList.Exists(m => m.msgID == row.UIID && m.isRequest))
                ((MessageOption)row).Accept();
        }
    }

    public void AddFriend(Friend newFriend)
    {
        friendDataList.Add(newFriend);
        // Switches to tab 0, the friend list, before the list is rebuilt with the new entry.
        mainTabPanel.OnSwitch(0, false);

        SetupFriendList();
    }
    public void DeleteFriend(int removeFriendID)
    {
        // Removes only the row whose UIID matches; friendDataList and the count text are left as
        // they are.
        friend_ScrollView.Remove(removeFriendID);
    }
    public void DeleteMessage(int removeMessageID)
    {
        message_ScrollView.Remove(removeMessageID);
    }

    public void Refresh(List<Friend> fDataList, List<MessageData> mDataList)
    {
        // A null argument leaves that side as it is, so Refresh(null, messages) rebuilds only the
        // mailbox.
        if (fDataList != null)
        {
            friendDataList = fDataList;
            SetupFriendList();
        }
        if (mDataList != null)
        {
            messageDataList = mDataList;
            SetupMessageList();
        }
    }

    public override void Show(Action onComplete = null)
    {
        Game.GameBase.FadeInBlackAtPopupLayer();
        root.ScaleIn(onComplete);
    }
    public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        Game.GameBase.FadeOutBlack();
        root.ScaleOut(onComplete);
    }
    public override void AfterDismiss()
    {
        // notiCount goes in as the middle argument, with -1 in the other two.
        GameFlow.RefreshNotification(-1, notiCount, -1);
    }
}
