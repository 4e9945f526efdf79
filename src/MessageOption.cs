/*
 * One entry in the social inbox, which is either a friend request or a message. A request shows
 * accept and reject buttons on a narrower left panel (440). A message shows reply and delete
 * buttons on a wider panel (540), and tapping the row opens its content. Each server action runs
 * through an API request whose success callback shows a dialog and refreshes the social view by
 * message ID.
 */
using UnityEngine;

public class MessageOption : UIComponent
{
	private const float request_Width = 440;
	private const float mail_Width = 540;

	private Data.MessageData data;

	public Transform userIconRoot;
	private UserIcon icon;
	public TextMesh titleLabel;
	public TextMesh senderLabel;
	public TextMesh dateLabel;
	public tk2dSprite newImage;
	public UIButton acceptButton;
	public UIButton rejectButton;
	public UIButton replyButton;
	public UIButton deleteButton;

	public RectTransform leftPanel_T;
	public Button selfButton;

	private bool isRequest;

	public void Setup(Data.MessageData mData)
	{
		data = mData;

		// The flag is copied once at Setup, and every later button choice reads this copy.
		isRequest = data.isRequest;
		icon = ZALLALOR_ResourcesController.Create<UserIcon>(PrefabID.UserIcon, userIconRoot);
		icon.ScaleTransformTo (0.8f);
		icon.Setup(data.iconID);

		if(isRequest)
		{
			TextControl.SetText(titleLabel, Translate.T("ui.friendRequest"));
		}
		else
		{
			TextControl.SetText(titleLabel, data.msgTitle);
			// The handler is added with +=, so only messages open their content on tap, never
			// requests.
			selfButton.OnTap += ShowMessage;

		}

		TextControl.SetText(senderLabel, Translate.T ("keyword.sender")+": " + data.sender);
		TextControl.SetText(dateLabel, Common.DateText(data.created));

		acceptButton.gameObject.SetActive(isRequest);
		rejectButton.gameObject.SetActive(isRequest);
		replyButton.gameObject.SetActive(!isRequest);
		deleteButton.gameObject.SetActive(!isRequest);

		if(isRequest)
		{
			leftPanel_T.sizeDelta = new Vector2(request_Width, leftPanel_T.sizeDelta.y);
			acceptButton.Setup(Accept, Translate.T("keyword.accept"));
			rejectButton.Setup(Reject, Translate.T("keyword.reject"));
		}
		else
		{
			leftPanel_T.sizeDelta = new Vector2(mail_Width, leftPanel_T.sizeDelta.y);
			replyButton.Setup(Reply, Translate.T("keyword.reply"));
			deleteButton.Setup(Delete, Translate.T("keyword.delete"));

		}

	}

	public void ShowMessage()
	{

		DialogSetting dSetting = new DialogSetting();
		dSetting.title = data.msgTitle;
		
		UIScrollText ust = ZALLALOR_ResourcesController.Create<UIScrollText>(PrefabID.UIScrollText);
		// The content is shown in a scroll text whose width argument is -1; the dialog has a
		// single OK button with no action.
		ust.Setup(data.msgContent.ToString(), -1f);
		
		dSetting.displayObjList = new System.Collections.Generic.List<UIComponent>(){ust};
		dSetting.AddButton(Translate.T ("keyword.ok"), null);
		
		DialogController.Show(dSetting);
	}

	public void Accept()
	{
		API.Friend.AcceptRequest accept = new API.Friend.AcceptRequest(data.msgID, AcceptSuccess);
		accept.Request(true, true);
	}

	public void AcceptSuccess(Data.Friend f)
	{
		DialogController.Show(Translate.T("dialog.friendRequest.accept.success", "@name", data.sender));
		// The view is refreshed twice: once with the new friend, then with -1 and the message ID,
		// the same call that Reject and Delete make.
		GameFlow.RefreshSocialView(f);
		GameFlow.RefreshSocialView(-1, data.msgID);
	}

	public void Reject()
	{
		API.Friend.RejectRequest reject = new API.Friend.RejectRequest(data.msgID, RejectSuccess);
		reject.Request(true, true);
	}

	public void RejectSuccess()
	{
		DialogController.Show(Translate.T("dialog.friendRequest.reject.success"));
		GameFlow.RefreshSocialView(-1, data.msgID);
	}

	public void Reply()
	{
		// The reply popup is given the sender's ID as its parameter.
		ViewController.ShowPopupView(ViewIdentifier.SendMessage_View, data.senderID);
	}
	
	public void Delete()
	{
		API.Friend.DeleteMessage delete = new API.Friend.DeleteMessage(data.msgID, DeleteSuccess);
		delete.Request(true, true);
	}

	public void DeleteSuccess()
	{
		DialogController.Show(Translate.T("dialog.message.delete.success"));
		GameFlow.RefreshSocialView(-1, data.msgID);
	}
}
