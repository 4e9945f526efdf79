/*
 * Shows a login popup that collects an optional user name, an account name and a password, and
 * hands them to a callback once every length is within the bounds in Game.Config. Setup reads a
 * Parameter, positions the rows depending on whether the user-name row is shown, and wires each
 * row's tap to an InputManager session that writes into that row's TextMesh. _Confirm reads the
 * text back from those labels and checks each length. On success it closes the popup and calls
 * onOK; otherwise it shows a talk dialog for the first field that failed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AccountLogin_View : View {

	public UIComponent root;

  /*--- UI object ---*/
  public Transform userNameRoot;
  public TextMesh userNameLabel;
  public TextMesh userNameInputLabel;
  public TextMesh userNameInstructionLabel;
  public Button userNameInputButton;

  public Transform nameRoot;
  public TextMesh nameLabel;
  public TextMesh nameInputLabel;
  public TextMesh accNameInstructionLabel;
  public Button nameInputButton;

  public Transform pwdRoot;
  public TextMesh pwdLabel;
  public TextMesh pwdInputLabel;
  public TextMesh accPwdInstructionLabel;
  public Button pwdInputButton;

  public UIButton okButton;
  public UIButton backButton;

  /*--- attribute ---*/
  public bool showUserName = false;
  /// <summary>
  /// Receives the user name, account name and password text, in that order; Setup assigns it from
  /// the Parameter.
  /// </summary>
  public Action<string, string, string> onOK;
  public Action onBack;

	public class Parameter {
    public bool showUserName;
    public Action<string, string, string> onOK = null;
	}

	public override void Setup (object obj = null)
	{
    // Setup expects obj to be an AccountLogin_View.Parameter and casts it once for each field it
    // reads.
    showUserName = ((AccountLogin_View.Parameter)obj).showUserName;
    onOK         = ((AccountLogin_View.Parameter)obj).onOK;
    // With the user-name row visible, the name and password rows sit at local Y 15 and -55 below
    // it. Otherwise the user-name row is hidden and the two rows move up to 60 and -40.
    if (showUserName)
    {
      // The label joins two translated keywords with no separator between them.
      TextControl.SetText(userNameLabel, Translate.T ("keyword.owner") + Translate.T ("keyword.name"));
      userNameInputButton.OnTap += () => {
        _TriggerUserNameInput ();
      };
      nameRoot.transform.SetLocalY(15);
      pwdRoot.transform.SetLocalY(-55);
    }
    else
    {
      userNameRoot.gameObject.SetActive (false);
      nameRoot.transform.SetLocalY(60);
      pwdRoot.transform.SetLocalY(-40);
    }
    
    /*--- setup ---*/
    TextControl.SetText (nameLabel, Translate.T ("keyword.accountName"));
    TextControl.SetText (pwdLabel,  Translate.T ("keyword.accountPwd"));
    // The @num1 and @num2 placeholders take the min and max lengths; _Confirm shows the same
    // strings in its error dialogs.
    TextControl.SetText (userNameInstructionLabel, Translate.T ("error.userNameWarning", "@num1", Game.Config.Min_UserName_Length, "@num2", Game.Config.Max_UserName_Length));
    TextControl.SetText (accNameInstructionLabel, Translate.T ("error.userAccNameWarning", "@num1", Game.Config.Min_AccName_Length, "@num2", Game.Config.Max_AccName_Length));
    TextControl.SetText (accPwdInstructionLabel, Translate.T ("error.userAccPwdWarning", "@num1", Game.Config.Min_AccPwd_Length, "@num2", Game.Config.Max_AccPwd_Length));
    nameInputButton.OnTap += () => { _TriggerNameInput(); };
    pwdInputButton.OnTap  += () => { _TriggerPwdInput(); };
    // Only okButton is wired here, and it always routes to _Confirm.
    okButton.Setup (_Confirm, Translate.T ("keyword.ok"));
	}

  /*--- trigger input ---*/
  void _TriggerUserNameInput ()
  {
    // Starts input with an empty string. Both callbacks cut the text to Max_UserName_Length, so
    // with a max of 8, "abcdefghij" becomes "abcdefgh". The instruction label shows only while the
    // text is empty.
    InputManager.Setup (
      string.Empty,
      (string str) => {
        if (str.Length > Game.Config.Max_UserName_Length)
        {
          str = str.Substring(0, Game.Config.Max_UserName_Length);
        }
        TextControl.SetText (userNameInputLabel, str);  
        userNameInstructionLabel.gameObject.SetActive (str.Length <= 0);
      },
      (string str) => {
        if (str.Length > Game.Config.Max_UserName_Length)
        {
          str = str.Substring(0, Game.Config.Max_UserName_Length);
        }
        TextControl.SetText (userNameInputLabel, str);
        userNameInstructionLabel.gameObject.SetActive (str.Length <= 0);
      }
    );
  }

  void _TriggerNameInput ()
  {
    // Same pattern as the user-name input, bounded by Max_AccName_Length, and it toggles the
    // account-name instruction label.
    InputManager.Setup (
      string.Empty,
      (string str) => {
        if (str.Length > Game.Config.Max_AccName_Length)
        {
          str = str.Substring(0, Game.Config.Max_AccName_Length);
        }
        TextControl.SetText (nameInputLabel, str);  
        accNameInstructionLabel.gameObject.SetActive (str.Length <= 0);
      },
      (string str) => {
        if (str.Length > Game.Config.Max_AccName_Length)
        {
          str = str.Substring(0, Game.Config.Max_AccName_Length);
        }
        TextControl.SetText (nameInputLabel, str);
        accNameInstructionLabel.gameObject.SetActive (str.Length <= 0);
      }
    );
  }

  void _TriggerPwdInput ()
  {
    // Same pattern, bounded by Max_AccPwd_Length, and it toggles the password instruction label.
    InputManager.Setup (
      string.Empty,
      (string str) => {
        if (str.Length > Game.Config.Max_AccPwd_Length)
        {
          str = str.Substring(0, Game.Config.Max_AccPwd_Length);
        }
        TextControl.SetText (pwdInputLabel, str);
        accPwdInstructionLabel.gameObject.SetActive (str.Length <= 0);
      },
      (string str) => {
        if (str.Length > Game.Config.Max_AccPwd_Length)
        {
          str = str.Substring(0, Game.Config.Max_AccPwd_Length);
        }
        TextControl.SetText (pwdInputLabel, str);
        accPwdInstructionLabel.gameObject.SetActive (str.Length <= 0);
      }
    );
  }

  /// <summary>
  /// Validation reads the label text rather than any stored value, so whatever the labels show is
  /// what gets checked and passed to onOK.
  /// </summary>
  void _Confirm()
  {
    bool nameOK = false;
    bool accNameOK = false;
    bool accPwdOK = false;

    // When the user-name row is hidden, nameOK is forced true so that field cannot block
    // confirmation.
    if (showUserName)
    {
      if (userNameInputLabel.text.Length >= Game.Config.Min_UserName_Length && userNameInputLabel.text.Length <= Game.Config.Max_UserName_Length)
      {
        nameOK = true;
      }
    }
    else
    {
      nameOK = true;
    }
    // Both bounds are inclusive. With min 4 and max 12, "abc" fails (3 < 4), while "abcd" and a
    // 12-character name pass.
    if (nameInputLabel.text.Length >= Game.Config.Min_AccName_Length && nameInputLabel.text.Length <= Game.Config.Max_AccName_Length)
    {
      accNameOK = true;
    }
    if (pwdInputLabel.text.Length >= Game.Config.Min_AccPwd_Length && pwdInputLabel.text.Length <= Game.Config.Max_AccPwd_Length)
    {
      accPwdOK = true;
    }
    
    if (nameOK && accNameOK && accPwdOK)
    {
      // The popup closes before onOK runs. When the user-name row is hidden, the first argument is
      // whatever userNameInputLabel currently holds.
      ViewController.ClosePopupView ();
      if (onOK != null)
      {
        onOK(userNameInputLabel.text, nameInputLabel.text, pwdInputLabel.text);
      }
    }
    else if (!nameOK)
    {
      DialogController.ShowTalk 
      (
        0, 
        new List<string> () { Translate.T ("error.userNameWarning", "@num1", Game.Config.Min_UserName_Length, "@num2", Game.Config.Max_UserName_Length) }, 
        null
      );
    }
    else if (!accNameOK)
    {
      DialogController.ShowTalk 
      (
        0, 
        new List<string> () { Translate.T ("error.userAccNameWarning", "@num1", Game.Config.Min_AccName_Length, "@num2", Game.Config.Max_AccName_Length) }, 
        null
      );
    }
    else if (!accPwdOK)
    {
      DialogController.ShowTalk 
      (
        0, 
        new List<string> () { Translate.T ("error.userAccPwdWarning", "@num1", Game.Config.Min_AccPwd_Length, "@num2", Game.Config.Max_AccPwd_Length) }, 
        null
      );
    }
  }

  /*--- show/dismiss ---*/
	public override void Show (Action onComplete = null)
	{
		// Both transitions delegate to the root component's scale animation and forward
		// onComplete.
		root.ScaleIn(onComplete);
	}
	
	public override void Dismiss (Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
	{
		root.ScaleOut (onComplete);
	}
}
