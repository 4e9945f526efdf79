/*
 * Holds the data that describes one dialog: title, content, scroll text, size and width,
 * background flags, extra display objects and a list of buttons. The constructors fill in the
 * title, an optional content string and one or two buttons, and every button they add closes the
 * dialog when pressed. AddButton appends further buttons with the same auto-close behaviour.
 * DialogController hands a setting to Dialog.Setup and keeps the most recently closed one.
 */
using Data;
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogSetting
{
	/// <summary>
	/// Describes one button: its label, whether pressing it closes the dialog, and an optional
	/// action.
	/// </summary>
	public class ButtonSetting
	{
		public string title;
		/// <summary>
		/// The initializer default of true is always overwritten, because the only constructor
		/// assigns the autoClose argument.
		/// </summary>
		public bool buttonAutoClose = true;
		public Action action;

		public ButtonSetting(string in_title, bool autoClose, Action in_action = null)
		{
			this.title = in_title;
			this.buttonAutoClose = autoClose;
			this.action = in_action;
		}
	}

	public string title;
	public string content;

	/// <summary>
	/// Zero is the default for every constructor.
	/// </summary>
	public float textSize = 0;
	public string scrollText;

	public float width = 600;
	/// <summary>
	/// The field initializers create the lists before any constructor body runs. That is why the
	/// parameterized constructors can call buttons.Add without assigning buttons first.
	/// </summary>
	public List<ButtonSetting> buttons = new List<ButtonSetting>();
	public List<UIComponent> displayObjList = new List<UIComponent>();

	public bool haveCloseButton = false;
	public bool enableBG = true;
	public bool enableInnerBG = false;

	/// <summary>
	/// Sets the same defaults as the initializers, leaving no buttons and no display objects.
	/// </summary>
	public DialogSetting()
	{
		this.title = string.Empty;
		this.content = string.Empty;
		this.scrollText = string.Empty;
		this.haveCloseButton = false;
		this.textSize = 0;
		this.width = 600;
		this.buttons = new List<ButtonSetting>();
		this.displayObjList = new List<UIComponent>();
		this.enableBG = true;
		this.enableInnerBG = false;
	}

	/// <summary>
	/// The parameterized constructors don't assign enableBG or enableInnerBG, so those keep their
	/// initializer values, true and false.
	/// </summary>
	public DialogSetting(string in_title, string buttonTitle)
	{
		this.title = in_title;
		this.content = string.Empty;
		this.scrollText = string.Empty;
		this.haveCloseButton = false;
		this.textSize = 0;
		this.width = 600;
		this.buttons.Add(new ButtonSetting(buttonTitle, true));
		this.displayObjList = new List<UIComponent>();
	}

	public DialogSetting(string in_title, string buttonTitle, Action button_Action)
	{
		this.title = in_title;
		this.content = string.Empty;
		this.scrollText = string.Empty;
		this.haveCloseButton = false;
		this.textSize = 0;
		this.width = 600;
		this.buttons.Add(new ButtonSetting(buttonTitle, true, button_Action));
		this.displayObjList = new List<UIComponent>();
	}

	public DialogSetting(string in_title, string in_content, string buttonTitle)
	{
		this.title = in_title;
		this.content = in_content;
		this.scrollText = string.Empty;
		this.haveCloseButton = false;
		this.textSize = 0;
		this.width = 600;
		this.buttons.Add(new ButtonSetting(buttonTitle, true));
		this.displayObjList = new List<UIComponent>();
	}

	/// <summary>
	/// Unlike the two-button overload below it, this one takes a content string, and its second
	/// action has no default.
	/// </summary>
	public DialogSetting(string in_title, string in_content, string button1_Title, Action button1_Action, string button2_Title, Action button2_Action)
	{
		this.title = in_title;
		this.content = in_content;
		this.scrollText = string.Empty;
		this.haveCloseButton = false;
		this.textSize = 0;
		this.width = 600;
		this.buttons.Add(new ButtonSetting(button1_Title, true, button1_Action));
		this.buttons.Add(new ButtonSetting(button2_Title, true, button2_Action));
		this.displayObjList = new List<UIComponent>();
	}

	/// <summary>
	/// With no content string, the arguments are told apart from the overload above by type order;
	/// for example (title, "OK", quitAction, "Back", null) chooses this constructor. Its second
	/// action defaults to null.
	/// </summary>
	public DialogSetting(string in_title, string button1_Title, Action button1_Action, string button2_Title, Action button2_Action = null)
	{
		this.title = in_title;
		this.content = string.Empty;
		this.scrollText = string.Empty;
		this.haveCloseButton = false;
		this.textSize = 0;
		this.width = 600;
		this.buttons.Add(new ButtonSetting(button1_Title, true, button1_Action));
		this.buttons.Add(new ButtonSetting(button2_Title, true, button2_Action));
		this.displayObjList = new List<UIComponent>();
	}

	/// <summary>
	/// Buttons added here always close the dialog; a button that should stay open has to be added
	/// to buttons directly with autoClose false.
	/// </summary>
	public void AddButton(string str, Action onClick = null)
	{
		this.buttons.Add(new ButtonSetting(str, true, onClick));
	}
}
