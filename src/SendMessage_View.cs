/*
 * Popup for composing a message to one target id. Setup takes the id and wires the close button,
 * the two input buttons and the send button. Tapping an input button opens InputManager with the
 * current text. Each of its two callbacks clips the text to the configured limit, stores it in
 * in_title or in_content and shows it in the label. The send button checks both strings, sends
 * API.Friend.SendMessage only if they pass, and the success callback reports and closes the popup.
 */
using System;
using UnityEngine;
using Data;

public class SendMessage_View : View
{
	public int targetID;
	public UIComponent root;
	public UIButton closeButton;
	public TextMesh titleInputLabel;
	public Button titleInputButton;
	public TextMesh contentInputLabel;
	public Button contentInputButton;
	public UIButton okButton;

	/// <summary>
	/// Holds the text entered so far. It starts empty, so the send check rejects a form that was
	/// never touched and the input opens blank.
	/// </summary>
	string in_title = string.Empty;
	string in_content = string.Empty;

	public SendMessage_View()
	{
	}

	public override void Setup(object obj = null)
	{
		// Unboxes the caller's argument, so obj must be a boxed int; null or any other type throws
		// here.
		targetID = (int)obj;

		closeButton.Setup(() => ViewController.ClosePopupView(viewIdentifier));

		titleInputButton.OnTap += () => _TriggerTitleInput();
		contentInputButton.OnTap += () => _TriggerContentInput();

		okButton.Setup(_Confirm, Translate.T("ui.sendMessage.send"));
	}

	void _TriggerTitleInput()
	{
		InputManager.Setup(in_title, (string str) => 
		{
			// Clips to the configured maximum: with a limit of 20, a 25-character entry keeps its
			// first 20 characters.
			if(str.Length > Game.Config.Max_MessageTitle_Length)
				str = str.Substring(0, Game.Config.Max_MessageTitle_Length);

			in_title = str;
			TextControl.SetText(titleInputLabel, str);
		},
		(string str) =>
		{
			if(str.Length > Game.Config.Max_MessageTitle_Length)
				str = str.Substring(0, Game.Config.Max_MessageTitle_Length);

			in_title = str;
			TextControl.SetText(titleInputLabel, str);
		});
	}

	void _TriggerContentInput()
	{
		InputManager.Setup(in_content, (string str) => 
		{
			if(str.Length > Game.Config.Max_MessageContent_Length)
				str = str.Substring(0, Game.Config.Max_MessageContent_Length);
			
			in_content = str;
			// The label gets a copy wrapped at width 480, while in_content keeps the unwrapped
			// text that is sent.
			TextControl.SetText(contentInputLabel, TextControl.WrapText(contentInputLabel, str, 480));
		},
		(string str) =>
		{
			if(str.Length > Game.Config.Max_MessageContent_Length)
				str = str.Substring(0, Game.Config.Max_MessageContent_Length);
			
			in_content = str;
			TextControl.SetText(contentInputLabel, TextControl.WrapText(contentInputLabel, str, 480));
		});
	}

	void _Confirm()
	{
		// Checks run in this order, and the first one that fails shows its dialog and stops, so an
		// empty title is reported before an empty content.
		if(in_title.Length == 0)
		{
			DialogController.Show(Translate.T("dialog.sendMessage.titleZero"));
		}
		else if(in_content.Length == 0)
		{
			DialogController.Show(Translate.T("dialog.sendMessage.contentZero"));
		}
		else if(in_title.Length > Game.Config.Max_MessageTitle_Length)
		{
			DialogController.Show(Translate.T("dialog.sendMessage.titleTooLong", "@num", Game.Config.Max_MessageTitle_Length));
		}
		else if(in_content.Length > Game.Config.Max_MessageContent_Length)
		{
			DialogController.Show(Translate.T("dialog.sendMessage.contentTooLong", "@num", Game.Config.Max_MessageContent_Length));
		}
		else
		{
			// Only reached when both strings are non-empty and within their limits; SendSuccess
			// runs when the request succeeds.
			API.Friend.SendMessage req = new API.Friend.SendMessage(targetID, in_title, in_content, SendSuccess);
			req.Request();
		}
	}

	public void SendSuccess()
	{
		// Shows the confirmation first, then closes this popup.
		DialogController.Show(Translate.T("dialog.sendMessage.success"));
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
