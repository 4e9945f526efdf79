/*
 * One row of an announcement list. Setup shows the title, the end date after the "until" keyword
 * and the sender. A tap plays a click and then opens ShowAnnouncement, which builds a dialog
 * titled with the announcement, with a scrollable text of its content and an OK button.
 */
using Data;
using UnityEngine;

public class AnnouncementOption : UIComponent
{
    public AnnouncementData data;
    public TextMesh titleLabel;
    public TextMesh dateLabel;
    public TextMesh senderLabel;
    public Button selfButton;

    public void Setup( AnnouncementData aData)
    {
        data = aData;

        TextControl.SetText( titleLabel, aData.title);
        TextControl.SetText(dateLabel, Translate.T("keyword.until") + Common.DateText(data.endTime));
        TextControl.SetText(senderLabel, data.sender);

        selfButton.OnTap += () => {AudioController.PlaySFX(SFX_ID.UI_Click);};
        // Both handlers are added with +=, so each Setup call adds them again.
        selfButton.OnTap += ShowAnnouncement;
    }

    public void ShowAnnouncement()
    {
        DialogSetting newDialogSetting = new DialogSetting();
        newDialogSetting.title = data.title;
        // The scroll text is created with no parent and reaches the dialog only through
        // displayObjList.
        UIScrollText content = ZALLALOR_ResourcesController.Create<UIScrollText>(PrefabID.UIScrollText, null);
        content.Setup(data.content);
        newDialogSetting.displayObjList.Add(content);
        newDialogSetting.AddButton(Translate.T("keyword.ok"));
        DialogController.Show(newDialogSetting);
    }

}
