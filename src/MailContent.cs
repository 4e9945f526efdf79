/*
 * The body of a mail dialog, in one of two modes chosen by which Setup method is called. Text mode
 * shows scrolling content with a delete button; item mode shows the content next to a reward
 * object and a claim button. Each mode stores the mail data and a close callback, which Claim,
 * Delete and their success handlers depend on, so one Setup must run first.
 */
using UnityEngine;
using System;

public class MailContent : UIComponent
{
	public Data.MailData data;

	public GameObject textMsgRoot;
	public GameObject itemMsgRoot;

	public TextMesh titleLabel;

	public UIScrollText textMsg_ContentLabel;
	public TextMesh textMsg_InfoLabel;
	public UIButton textMsg_Button;
	
	public UIScrollText itemMsg_ContentLabel;
	public Transform itemMsg_ObjectRoot;
	private GameObject itemMsg_Object;
	public UIButton itemMsg_Button;

	private Action closeAction;

	public void SetupTextMessage(Data.MailData mData, string title, string content, string sender, string date, Action onClick)
	{
		data = mData;

		closeAction = onClick;
		textMsgRoot.gameObject.SetActive(true);
		itemMsgRoot.gameObject.SetActive(false);

		TextControl.SetText(titleLabel, title);

		// Text mail scrolls within a width of 680; item mail uses 420 to leave room for the reward
		// object.
		textMsg_ContentLabel.Setup(content, 680f);
		TextControl.SetText(textMsg_InfoLabel, sender+" "+date);
		textMsg_Button.Setup(Delete, Translate.T("keyword.delete"));
	}

	public void SetupItemMessage(Data.MailData mData, string title, string content, GameObject item, Action onClick)
	{
		data = mData;

		closeAction = onClick;
		itemMsgRoot.gameObject.SetActive(true);
		textMsgRoot.gameObject.SetActive(false);

		TextControl.SetText(titleLabel, title);

		itemMsg_ContentLabel.Setup(content, 420);

		itemMsg_Object = item;
		// The reward object is reparented and reset to zero local position and unit scale so it
		// sits exactly at the root.
		itemMsg_Object.transform.parent = itemMsg_ObjectRoot;
		itemMsg_Object.transform.localPosition = Vector3.zero;
		itemMsg_Object.transform.localScale = Vector3.one;

		itemMsg_Button.Setup(Claim, Translate.T("keyword.receive"));
	}

	public void Claim()
	{
		API.Mail.Claim claim = new API.Mail.Claim(data.ID, data.special, ClaimSuccess);
		claim.Request(true, true);

		// The dialog closes as soon as the request is sent, without waiting for the server's
		// reply.
		closeAction();
	}

	public void ClaimSuccess()
	{
		DialogController.Show(Translate.T("dialog.rewarded"));
		GameFlow.RefreshMailBox();
	}

	public void Delete()
	{
		API.Mail.Delete delete = new API.Mail.Delete(data.ID, DeleteSuccess);
		delete.Request(true, true);
	}

	public void DeleteSuccess()
	{
		// Unlike Claim, deleting closes the dialog only after the server confirms.
		closeAction();
		GameFlow.RefreshMailBox();
	}
}
