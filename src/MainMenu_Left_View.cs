/*
 * Drives the left-side menu buttons and the number badges on mailbox, social and achievement.
 * Setup wires the four buttons and sets the achievement and mail badges from RuntimeData right
 * away. It also requests the friend message list, whose callback sets the social badge later. The
 * mail and message badges subtract counts stored in PlayerPrefController, so they show only items
 * beyond those stored counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Game;
using Data;

public class MainMenu_Left_View : View
{
    public UIButton     boxButton;
    public Transform    boxNoticeT;
    public TextMesh     boxNoticeLabel;

    public UIButton     socialButton;
    public Transform    socialNoticeT;
    public TextMesh     socialNoticeLabel;

    public UIButton     achievementButton;
    public Transform    achievementNoticeT;
    public TextMesh     achievementNoticeLabel;

    public UIButton     announcementButton;

    public override void Setup(object obj = null)
    {
        boxButton.Setup(() => { ViewController.ShowPopupView(ViewIdentifier.MailBox_View); }, Translate.T("keyword.mailbox"));
        socialButton.Setup(() => { ViewController.ShowPopupView(ViewIdentifier.Social_View); }, Translate.T("keyword.social"));
        achievementButton.Setup(() => { ViewController.Show(ViewIdentifier.Achievement_View); }, Translate.T("keyword.achievement"));
        announcementButton.Setup(() => { ViewController.ShowPopupView(ViewIdentifier.Announcement_View); }, Translate.T("keyword.announcement"));

        // An achievement counts as unclaimed only when its ID is in the user's status map with
        // value false; IDs missing from the map are not counted.
        List<AchievementData> unclaimedAchievements = RuntimeData.achievementDict.Values.Where(data => 
                RuntimeData.user.achievementStatus.ContainsKey(data.ID) && RuntimeData.user.achievementStatus[data.ID] == false
            ).ToList();
        refreshAchievement(unclaimedAchievements.Count);

        // New items from the mail list and the reward list are added together. Example: 3 new
        // mails and 1 new reward with a stored MailCount of 2 give a badge of 2.
        int mailCount = 0;
        for (int i = 0; i < RuntimeData.mailList.Count; i++)
        {
            if (RuntimeData.mailList[i].isNew)
            {
                mailCount++;
            }
        }
        for (int i = 0; i < RuntimeData.mailRewardList.Count; i++)
        {
            if (RuntimeData.mailRewardList[i].isNew)
            {
                mailCount++;
            }
        }
        refreshMailBox(mailCount - PlayerPrefController.MailCount);

        API.Friend.MessageList request;
        // GetMessage runs when the request returns, so the social badge updates after Setup has
        // finished.
        request = new API.Friend.MessageList(GetMessage);
        request.Request(false, true);
    }

    public void GetMessage(List<MessageData> messageList)
    {
        // Every returned message is counted, not only new ones; 7 messages with a stored
        // MessageCount of 5 give a badge of 2.
        int count = messageList.Count;
        refreshMessageList(count - PlayerPrefController.MessageCount);
    }

    /// <summary>
    /// Zero or negative counts hide the badge. The label changes only when the badge is shown, so a
    /// hidden badge keeps its old text.
    /// </summary>
    public void refreshMessageList(int count)
    {
        socialNoticeT.gameObject.SetActive(count > 0);
        if (count > 0)
        {
            TextControl.SetText(socialNoticeLabel, string.Empty + count);
        }
    }

    public void refreshMailBox(int count)
    {
        boxNoticeT.gameObject.SetActive(count > 0);
        if (count > 0)
        {
            TextControl.SetText(boxNoticeLabel, string.Empty + count);
        }
    }

    public void refreshAchievement(int count)
    {
        achievementNoticeT.gameObject.SetActive(count > 0);
        if (count > 0)
        {
            TextControl.SetText(achievementNoticeLabel, string.Empty + count);
        }
    }

    public override void Show(System.Action onComplete)
    {
        WalkInFromLeft_Half(onComplete);
    }

    public override void Dismiss(System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        WalkOut(onComplete);
    }
}
