/*
 * Builds the mailbox popup. Setup makes one Mail item for each runtime mail and then one for each
 * reward mail, puts them all in the scroll view, and shows their count against Game.Config.maxMsg.
 * That count is also stored in PlayerPrefController.MailCount. The popup scales in and out, and
 * after it closes notiCount is sent to GameFlow.RefreshNotification.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Data;

public class MailBox_View : View {
  public UIComponent root;
  public ScrollView mailScrollView;

  public TextMesh numLabel;

  public UIButton receiveAllButton;
  public UIButton closeButton;

  /// <summary>
  /// Setup resets this to 0, and AfterDismiss passes it as the first argument to
  /// RefreshNotification.
  /// </summary>
  private int notiCount; // 未讀檔數


  public override void Setup(object obj = null) {
    List<UIComponent> list = new List<UIComponent>();


    for (int i=0; i<Game.RuntimeData.mailList.Count; i++) {
      Mail mail = ZALLALOR_ResourcesController.Create<Mail>(PrefabID.Mail);
      mail.Setup(Game.RuntimeData.mailList[i]);
      list.Add(mail);
    }

    // Reward mails are added after the ordinary mails, so in the list they always come after them.
    for (int i=0; i<Game.RuntimeData.mailRewardList.Count; i++) {
      Mail mail = ZALLALOR_ResourcesController.Create<Mail>(PrefabID.Mail);
      mail.Setup(Game.RuntimeData.mailRewardList[i]);
      list.Add(mail);
    }

    mailScrollView.SetupAutoArrangeContainer(list, null);

    // For example, 3 mails plus 2 reward mails with a maxMsg of 50 show "5/50".
    numLabel.SetText(list.Count + "/" + Game.Config.maxMsg);
    
    receiveAllButton.Setup(null, Translate.T("keyword.receive") + Translate.T("keyword.all"));
    closeButton.Setup(() => { ViewController.ClosePopupView(); }, string.Empty);

    PlayerPrefController.MailCount = list.Count;
    notiCount = 0;
  }

  public override void Show(Action onComplete = null) {
    root.ScaleIn(onComplete);
  }

  public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL) {
    root.ScaleOut(onComplete);
  }

  public override void AfterDismiss() {
    GameFlow.RefreshNotification(notiCount, -1, -1);
  }

}
