/*
 * One row in the mailbox. Setup fills in the icon, title, sender, date and "new" badge. It then
 * shows either a delete button, for text mail, or a receive button, for any other mail type. Each
 * button opens a dialog holding a MailContent; its close callback closes that dialog. Tapping the
 * row itself runs the same handler as the visible button.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mail : UIComponent
{
	public Transform userIconRoot;
	private UserIcon icon;
	public Button selfButton;
	public TextMesh titleLabel;
	public TextMesh senderLabel;
	public TextMesh dateLabel;
	public tk2dSprite newSprite;
	public UIButton receiveButton;
	public UIButton deleteButton;
	
	public Data.MailData data;

	public void Setup(Data.MailData in_data)
	{
		data = in_data;
		icon = ZALLALOR_ResourcesController.Create<UserIcon>(PrefabID.UserIcon, userIconRoot);
		icon.ScaleTransformTo (0.7f);
		// The user icon is always set up with ID 0, whoever the sender is.
		icon.Setup(0);

		TextControl.SetText(titleLabel, data.title);
		// Titles wider than 260 units are clamped.
		TextControl.ClampText(titleLabel, 260f);
		TextControl.SetText(senderLabel, Translate.T("keyword.sender") + ": " + data.sender);
        // A createTime of zero or less leaves the date blank instead of formatting it.
        if (data.createTime > 0)
            TextControl.SetText(dateLabel, Common.DateText(data.createTime));
        else
            TextControl.SetText(dateLabel, string.Empty);
		newSprite.gameObject.SetActive(data.isNew);

		if(data.mailType == MailType.text)
		{
			deleteButton.gameObject.SetActive(true);

			deleteButton.Setup(()=>
			{
				MailContent ct = ZALLALOR_ResourcesController.Create<MailContent>(PrefabID.MailContent);
				DialogSetting ds = new DialogSetting();
				ds.title = Translate.T ("keyword.mail");
				ds.haveCloseButton = true;
				ds.displayObjList = new List<UIComponent>(){ct};
				ds.width = 760f;
				Dialog dialog = DialogController.Show(ds);
				// The sender and date are read back from the labels, so the sender text already
				// includes the translated "sender: " prefix.
				ct.SetupTextMessage(data, data.title, data.content, senderLabel.text, dateLabel.text, ()=>
				{
					DialogController.Close(dialog);
				});
			}, Translate.T ("keyword.delete"));

			// Assigning the delegate copies the button's handler list as it is now, so later
			// changes to the button's OnTap do not reach the row.
			selfButton.OnTap = deleteButton.button.OnTap;
			receiveButton.gameObject.SetActive(false);
		}
		else
		{
			receiveButton.gameObject.SetActive(true);

			receiveButton.Setup(()=>
			{
				MailContent ct = ZALLALOR_ResourcesController.Create<MailContent>(PrefabID.MailContent);
					
				GameObject placeholder = null;
				NewItemCard nic = ZALLALOR_ResourcesController.Create<NewItemCard>(PrefabID.NewItemCard);
				// The reward card is built from the mail's item type, ID and quantity and handed
				// to MailContent to be reparented into the dialog.
				nic.Setup(Translate.T ("keyword.reward"), new NewItemData(){type = data.rewardItemType, ID = data.rewardItemID, quantity = data.quantity});
				placeholder = nic.gameObject;

				DialogSetting ds = new DialogSetting();
				ds.title = Translate.T ("keyword.receive")+Translate.T ("keyword.reward");
				ds.haveCloseButton = true;
				ds.displayObjList = new List<UIComponent>(){ct};
				ds.width = 760f;
				Dialog dialog = DialogController.Show(ds);
				ct.SetupItemMessage(data, data.title, data.content, placeholder, ()=>
				{
					DialogController.Close(dialog);
				});
			}, Translate.T ("keyword.receive"));

			selfButton.OnTap = receiveButton.button.OnTap;

			deleteButton.gameObject.SetActive(false);
		}
    }
}
