/*
 * Drives the landing screen, from loading config through to handing off to the main menu. PreSetup
 * plays the theme and loads three config requests one after another. Setup wires the start and
 * login controls and labels them by whether a bound account is saved. Show fades in the logo and
 * then the controls. The start button either logs the saved account in or runs the tutorial and
 * then the register, bind, account-login and session-login calls. Each step is started from the
 * previous step's success callback, and each step saves its results into the shared AccountData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Data;

public class Landing_View : View {

  public tk2dSprite logo;
  public UIButton startButton;
  public tk2dSprite bg;
  public tk2dSprite conpanyInfo;
  public Button wholeScreenButton;

  public UIComponent loginPanel;
  public TextMesh accNameBackgroundLabel;
  public TextMesh accNameLabel;
  public Button accNameInputField;
  public TextMesh accPwdBackgroundLabel;
  public TextMesh accPwdLabel;
  public Button accPwdInputField;

  public UIButton loginBtton;
  public TextMesh versionLabel;

  /// <summary>
  /// Created in Setup and then read and filled by every login and registration callback, which
  /// persist it with SaveToPPs.
  /// </summary>
  private AccountData accountData;
  private bool showStartButton;

  /// <summary>
  /// These fields hold the values last entered in an AccountLogin_View popup, so that later
  /// callbacks such as _OnBindAccSuccess can read them.
  /// </summary>
  private string userName = string.Empty,
                 accName = string.Empty,
                 accPwd = string.Empty;

  /// <summary>
  /// Both Show and Dismiss check this flag before animating the login panel.
  /// </summary>
  private bool showLoginPanel = true;

  public override void PreSetup(System.Action onComplete = null) {
    AudioController.PlayBGM(BGM_ID.BGM_Main_Theme);

    // onComplete is only invoked once the last of the three chained config requests finishes.
    GetConfig(onComplete);
  }


  /// <summary>
  /// setup views: startButton, input fields, loginBtton, versionLabel
  /// </summary>
	public override void Setup(object obj = null) {
    // A fresh AccountData is created on each Setup; the checks below use it to tell whether saved
    // login data exists.
    accountData = new AccountData();

    startButton.Setup(ShowNextView, " ");

    // input field -> register
    accNameInputField.OnTap += () => {
      _TriggerNameInput();
    };
    accPwdInputField.OnTap += () => {
      _TriggerPwdInput();
    };


    // The logo starts fully transparent and the buttons start hidden, so that Show can reveal them
    // with an animation.
    logo.color = new Color(1.0f, 1.0f, 1.0f, 0f);
    startButton.gameObject.SetActive(false);
    loginPanel.gameObject.SetActive(false);

    loginBtton.Setup(_ConfirmLoginAcc, " ");

    versionLabel.SetText("v" + BuildAsset.Load().version);

    // setup buttons' label
    if(!accountData.haveLoginData || !accountData.isAccountBinded) {
      AccountData.ClearData();
      startButton.text.SetText(Translate.T("ui.landing.startNow"));
      loginBtton.text.SetText(Translate.T("keyword.login"));
    } else {
      startButton.text.SetText(Translate.T("ui.landing.start"));
      loginBtton.text.SetText(Translate.T("ui.landing.loginOtherAcc"));
    }

    // google analytics
    Game.GameBase.instance.SetGAScreen(Game.GameBase.GoogleAnalyticsScreen.Landing);
	}


  /// <summary>
  /// Shows the tutorial1.
  /// </summary>
  /// <param name="OnComplete">On complete.</param>
  public void ShowTutorial1(Action OnComplete) {
    DialogController.ShowTalk(SPRITE_ID.Portrail_HH,
                              new List<string>()
                              {
                                Translate.T("secretary.tutorial.001"),
                                Translate.T("secretary.tutorial.002"),
                                Translate.T("secretary.tutorial.003")
                              },
                              OnComplete);
  }


  /// <summary>
  /// Shows the tutorial end.
  /// </summary>
  /// <param name="OnComplete">On complete.</param>
  public void ShowTutorialEnd(System.Action OnComplete) {
    DialogController.ShowTalk(SPRITE_ID.Portrail_HH,
                              new List<string>()
                              {
                                Translate.T("secretary.tutorial.004"),
                                Translate.T("secretary.tutorial.005")
                              },
                              OnComplete);
  }


  #region 動畫


  /* ************************************************************************* */
  /*  動畫 */
  /* ************************************************************************* */
  public void ShowNextView() {
    // The screen changes happen while the screen is black, so the hidden logo, button and company
    // info are never seen disappearing. The background alpha is set to 128 of 255, about half.
    Game.GameBase.FadeInBlackAtPopupLayer(1.0f, () => {
      bg.color = new Color32(255, 255, 255, 128);
      logo.gameObject.SetActive(false);
      startButton.gameObject.SetActive(false);
      conpanyInfo.gameObject.SetActive(false);

      if(showLoginPanel) {
        loginPanel.gameObject.SetActive(false);
      }

      Game.GameBase.FadeOutBlack(() => {
        // login if there is an existing account
        if(accountData.haveLoginData && accountData.isAccountBinded) {
          _Login();
        } else {
          // show tutorial
          ShowTutorial1(() => {
            // google analytics
            Game.GameBase.instance.SetGAEvent(Game.GameBase.GoogleAnalyticsEventCategory.UserAction, "Register");

            // new user
            _ClearAccLoginData();
            _ShowRegisterDialog();
          });
        }
      });
    });
  }
  #endregion


  /* ************************************************************************* */
  /*  處理輸入帳號名稱 */
  /* ************************************************************************* */
  private void _TriggerNameInput() {
    // Both callbacks clip the text to Max_AccName_Length before showing it. For example, with a
    // maximum of 10, a 13-character entry keeps its first 10 characters. The first callback also
    // shows the placeholder label only while the text is empty.
    InputManager.Setup(accName,
    (string str) => {
      accNameBackgroundLabel.gameObject.SetActive(str.Length <= 0);

      // check input length
      if(str.Length > Game.Config.Max_AccName_Length) { str = str.Substring(0, Game.Config.Max_AccName_Length); }

      accNameLabel.SetText(str);
    },
    (string str) => {
      // check input length
      if (str.Length > Game.Config.Max_AccName_Length) { str = str.Substring(0, Game.Config.Max_AccName_Length); }
      accNameLabel.SetText(str);
    },
    null);
  }


  /* ************************************************************************* */
  /*  處理輸入密碼 */
  /* ************************************************************************* */
  private void _TriggerPwdInput() {
    // This mirrors the name input with the password limits. The clipped text on accPwdLabel is
    // what _ConfirmLoginAcc later reads.
    InputManager.Setup(accPwd,
    (string str) => {
      accPwdBackgroundLabel.gameObject.SetActive(str.Length <= 0);

      // check input length
      if(str.Length > Game.Config.Max_AccPwd_Length) { str = str.Substring(0, Game.Config.Max_AccPwd_Length); }

      accPwdLabel.SetText(str);
    },
    (string str) => {
      // check input length
      if (str.Length > Game.Config.Max_AccPwd_Length) { str = str.Substring(0, Game.Config.Max_AccPwd_Length); }
      accPwdLabel.SetText(str);
    },
    null);
  }


  /* ************************************************************************* */
  /*  確認用帳號登入 */
  /* ************************************************************************* */
  private void _ConfirmLoginAcc() {
    // The values are taken from the visible labels, so they are already clipped to the maximum
    // length. Only the minimum check below can fail for a short entry.
    accName = accNameLabel.text;
    accPwd = accPwdLabel.text;

    // check user input account info
    if(accName.Length < Game.Config.Min_AccName_Length || accName.Length > Game.Config.Max_AccName_Length) {
      DialogController.ShowTalk(SPRITE_ID.Portrail_HH,
                                new List<string>() { Translate.T("error.userAccNameWarning", "@num1", Game.Config.Min_AccName_Length, "@num2", Game.Config.Max_AccName_Length) },
                                null);
    } else if(accPwd.Length < Game.Config.Min_AccPwd_Length || accPwd.Length > Game.Config.Max_AccPwd_Length) {
      DialogController.ShowTalk(SPRITE_ID.Portrail_HH,
                                new List<string>() { Translate.T("error.userAccPwdWarning", "@num1", Game.Config.Min_AccPwd_Length, "@num2", Game.Config.Max_AccPwd_Length) },
                                null);
    } else {
      _LoginAcc(accName, accPwd, false);
    }
  }

  /* ************************************************************************* */
  /*  註冊帳號 */
  /* ************************************************************************* */
  private void _CreateAccount(string userName, string accName, string accPwd) {
    // On success the returned uid and secret are saved first, and then binding starts with the
    // name and password from the register popup.
    var api = new API.User.CreateUser(userName, (result) => {
      _OnCreateAccount(result.uid, result.secret);
      _BindAcc(accName, accPwd);
    }, _OnCreateAccountFail);

    api.Request();
  }

  private void _OnCreateAccount(string uid, string secret) {
    accountData.uid = uid;
    accountData.secret = secret;
    accountData.SaveToPPs();
  }

  private void _OnCreateAccountFail(APIError errorCode) {
    var dialogSetting = DialogTemplete.GetAPIExceptionDialogSetting((int)errorCode);
    // The template's buttons are replaced by a single OK, which reopens the register popup so the
    // user can try again.
    dialogSetting.buttons.Clear();
    dialogSetting.AddButton(Translate.T("keyword.ok"), _ShowRegisterDialog);

    DialogController.Show(dialogSetting);
  }


  /* ************************************************************************* */
  /*  身分認證 */
  /* ************************************************************************* */
  private void _Login() {
    // The third callback receives a Result when the account is not yet ready. In that case only
    // the session is kept, and no view change follows.
    var api = new API.User.Login((result) => {
      _OnLoginSuccess(result);
    }, _OnLoginFail,
    (result) => {
      _OnAccountNotReady(result);
    });

    api.Request();
  }

  private void _OnLoginSuccess(API.User.Login.Result result) {
    // The uid and session are saved before the runtime user is set. isNewUser below reads
    // Game.RuntimeData.user, so the assignment has to come first.
    accountData.uid = result.user.uid;
    accountData.session = result.session;
    accountData.SaveToPPs();

    Game.RuntimeData.user = result.user;

    // google analytics
    Game.GameBase.instance.SetGAEvent(Game.GameBase.GoogleAnalyticsEventCategory.UserAction, "Login");


    if(PlayerPrefController.firstInGame ) {
      PlayerPrefController.firstInGame = false;
    }

    if(!isNewUser ) {
      PlayerPrefController.SetOldUser();
    }


    // If the farm tutorial has not yet been marked as started, the closing tutorial talk plays
    // before the view change. Otherwise the view changes at once.
    if(PlayerPrefController.firstInFarm == 0) {
      ShowTutorialEnd(()=>{ ViewController.Show(ViewIdentifier.NONE); });
    } else {
      ViewController.Show(ViewIdentifier.NONE);
    }
  }

  private void _OnLoginFail(API.User.Login.ErrorCode error) {
    // Only these two error codes raise a dialog in this handler. Its action clears the saved login
    // data and restarts the game.
    if(error == API.User.Login.ErrorCode.Account_Not_Exist || error == API.User.Login.ErrorCode.LoginAccount_Not_Exist) {
      DialogController.Show(new DialogSetting(Translate.T("error." + ((int)error)),
        Translate.T("error.login.clearAction.title"),
        ()=>{
          GameFlow.ClearAccLoginData();
          GameFlow.RestartGame();
        }));
    }
  }

  private void _OnAccountNotReady(API.User.Login.Result result) {
    accountData.session = result.session;
    accountData.SaveToPPs();
  }


  /* ************************************************************************* */
  /*  來自首頁的操作 */
  /* ************************************************************************* */
  private void _ShowRegisterDialog() {
    // The fields are cleared before the popup opens, and they are filled only when the user
    // confirms. The register popup is the only one here that asks for a user name.
    userName = string.Empty;
    accName = string.Empty;
    accPwd = string.Empty;

    ViewController.ShowPopupView(ViewIdentifier.AccountLogin_View, new AccountLogin_View.Parameter() {
      showUserName = true,
      onOK = (_userName, _accName, _accPwd) =>
      {
        userName = _userName;
        accName = _accName;
        accPwd = _accPwd;
        _CreateAccount(userName, accName, accPwd);
      }
    });
  }

  /// <summary>
  /// This reopens the popup without the user-name field; confirming retries only the bind, since
  /// the user already exists.
  /// </summary>
  private void _ShowBindAccDialog() {
    accName = string.Empty;
    accPwd = string.Empty;

    ViewController.ShowPopupView(ViewIdentifier.AccountLogin_View, new AccountLogin_View.Parameter() {
      showUserName = false,
      onOK = (_userName, _accName, _accPwd) =>
      {
        accName = _accName;
        accPwd = _accPwd;
        _BindAcc(accName, accPwd);
      }
    });
  }


  #region 帳號管理
  /* ************************************************************************* */
  /*  註冊帳號 */
  /* ************************************************************************* */
  private void _BindAcc(string in_accName, string in_accPwd) {
    var api = new API.User.BindAcc(in_accName, in_accPwd, _OnBindAccSuccess, _OnBindAccError);
    // autoHandleError is false, so a failed bind goes to _OnBindAccError instead of any built-in
    // handling.
    api.Request(haveWaitingDialog: true, autoHandleError: false);
  }

  private void _OnBindAccSuccess() {
    // The name and password come from the fields set by the popup that started the bind, not from
    // the request arguments.
    accountData.accName = accName;
    accountData.accPwd = accPwd;
    accountData.SaveToPPs();

    _LoginAcc(accName, accPwd);
  }

  private void _OnBindAccError(API.User.BindAcc.Error error) {
    // An existing account, or an invalid or wrong entry, each show a titled dialog whose OK
    // reopens the bind popup.
    if (error == API.User.BindAcc.Error.accountExist) {
      var dialogSetting = new DialogSetting();
      dialogSetting.title = Translate.T("ui.register.accExist");
      dialogSetting.buttons = new List<DialogSetting.ButtonSetting>(){
        new DialogSetting.ButtonSetting(Translate.T("keyword.ok"), true, _ShowBindAccDialog)
      };
      DialogController.Show(dialogSetting);

    } else if(error == API.User.BindAcc.Error.invalid || error == API.User.BindAcc.Error.wrong) {
      var dialogSetting = new DialogSetting();
      dialogSetting.title = Translate.T("ui.register.accInvalid");
      dialogSetting.buttons = new List<DialogSetting.ButtonSetting>(){
        new DialogSetting.ButtonSetting(Translate.T("keyword.ok"), true, _ShowBindAccDialog)
      };
      DialogController.Show(dialogSetting);
    }
  }


  /* ************************************************************************* */
  /*  新帳號登入 */
  /* ************************************************************************* */
  private void _ShowLoginAcc() {
    ViewController.ShowPopupView(ViewIdentifier.AccountLogin_View, new AccountLogin_View.Parameter() {
      showUserName = false,
      onOK = (_userName, _accName, _accPwd) => {
        accName = _accName;
        accPwd = _accPwd;
        _LoginAcc(accName, accPwd);
      }
    });
  }


  /* ************************************************************************* */
  /*  帳號登入 */
  /* ************************************************************************* */
  private void _LoginAcc(string accName, string accPwd, bool showRetryPopup = true) {
    // showRetryPopup is captured by the closure, so the failure handler knows whether to offer the
    // login popup again.
    var api = new API.User.LoginAcc(accName, accPwd, _OnLoginAccSuccess, (errorCode) => {
      _OnLoginAccFail(errorCode, showRetryPopup);
    });
    api.Request(haveWaitingDialog: true, autoHandleError: false);
  }

  private void _OnLoginAccSuccess(AccountData accData) {
    accountData.uid = accData.uid;
    accountData.secret = accData.secret;

    accountData.accName = accData.accName;
    accountData.accPwd = accData.accPwd;
    // Once the account credentials are stored, a session login follows in the same way as for a
    // saved account.
    accData.SaveToPPs();

    _Login();
  }

  private void _OnLoginAccFail(int errorCode, bool showRetryPopup) {
    // When a retry is offered, OK opens the account login popup. Otherwise the dialog just closes.
    if(showRetryPopup) {
      DialogController.Show(new DialogSetting(Translate.T("ui.login.accoutNotExist"),
                                              Translate.T("keyword.ok"),
                                              _ShowLoginAcc));
    } else {
      DialogController.Show(new DialogSetting(Translate.T("ui.login.accoutNotExist"),
                                              Translate.T("keyword.ok")));
    }
  }
  #endregion


  /* ************************************************************************* */
  /*  從 API 拿取資料 */
  /* ************************************************************************* */
  public void GetConfig(Action onComplete = null) {
    // The calls nest so that each request starts only after the previous one's callback: basic
    // config (true), then the same API with false, then the horse card config.
    GetBasicConfig(() => {
      GetSecondConfig(() => {
        GetHorseCardConfig(onComplete);
      });
    });
  }


  public void GetHorseCardConfig(Action onComplete = null) {
    var api = new API.Config.GetHorseCard(() => {
      if(onComplete != null) onComplete();
    });

    api.Request();
  }

  public void GetBasicConfig(Action onComplete = null) {
    var api = new API.Config.GetBasicConfig(true, () => {
      if(onComplete != null) onComplete();
    });

    api.Request();
  }

  public void GetSecondConfig(Action onComplete = null) {
    var api = new API.Config.GetBasicConfig(false, () => {
      if(onComplete != null) onComplete();
    });

    api.Request();
  }


  /// <summary>
  /// _ClearAccLoginData
  /// </summary>
  private void _ClearAccLoginData() {
    AccountData.ClearData();
  }


  public override void Show(Action onComplete = null) {
    // The logo alpha goes from 0 to 1 over one second. When that ends, the start button fades in
    // and the caller's onComplete runs after the fade. The login panel slides in at the same time.
    iTween.ValueTo(
      logo.gameObject,
      iTween.Hash(
        "from", 0f,
        "to", 1f,
        "time", 1f,
        "onupdate", (Action<object>)((object newVal) => {
          logo.color = new Color(1.0f, 1.0f, 1.0f, (float)newVal);
        }),
        "oncomplete", (Action<object>)((object newVal) => {
          startButton.gameObject.SetActive(true);
          startButton.FadeIn(() => {
            if(onComplete != null) onComplete();
          });

          if(showLoginPanel) {
            loginPanel.gameObject.SetActive(true);
            loginPanel.WalkInFromBottom_Half();
          }
        })
      )
    );
  }

  public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL) {
    if(showLoginPanel) {
      loginPanel.WalkOut();
    }

    // Everything shown fades from alpha 1 to 0 over one second. Only then does the main menu open
    // and onComplete run.
    BackgroundController.Disable(true);

    iTween.ValueTo(
      gameObject,
      iTween.Hash(
        "from", 1f,
        "to", 0f,
        "time", 1f,
        "onupdate", (Action<object>)((object newVal) => {
          Color tmpColor = new Color(1.0f, 1.0f, 1.0f, (float)newVal);
          logo.color = tmpColor;
          startButton.SetAlpha((float)newVal);
          conpanyInfo.color = tmpColor;
          bg.color = tmpColor;
          versionLabel.color = tmpColor;
        }),
        "oncomplete", (Action<object>)((object newVal) => {
          GameFlow.EnterMainMenu();
          if(onComplete != null) {
            onComplete();
          }
        })
      )
    );
  }

  public override void AfterDismiss() {
    // Returning users clear firstInGame and see either the daily login reward popup or the
    // announcement, and both lead on to ShowEndEvent. For a new user, the first-login handling is
    // only deferred through a runtime flag.
    if(!isNewUser ) {
      PlayerPrefController.firstInGame = false;

      // daily login notification
      if(Game.RuntimeData.firstLogin ) {
        ViewController.ShowPopupView(ViewIdentifier.Daily_View, new Daily_View.Param() {
          newItemData = Game.RuntimeData.dailyLoginItem,
          OnClose = ShowAnnounement
        });
      } else {
        ShowAnnounement();
      }
    } else {
      Game.RuntimeData.isDeferFirstLogin = true;
    }
  }

  /// <summary>
  /// This is true only when all five checks pass: the farm tutorial is not started, no races have
  /// been recorded, there are exactly two child horses, and there are no race or breed horses.
  /// </summary>
  public bool isNewUser {
    get {
      return (
        PlayerPrefController.firstInFarm == 0 &&
        Game.RuntimeData.user.raceRecord.all == 0 &&
        Game.RuntimeData.childHorseDict.Count == 2 &&
        Game.RuntimeData.raceHorseDict.Count == 0 &&
        Game.RuntimeData.breedHorseDict.Count == 0);
    }
  }

  public void ShowAnnounement() {
    ViewController.ShowPopupView(ViewIdentifier.Announcement_View, new Announcement_View.Parameter() {
      onClosed = ShowEndEvent
    });
  }

  public void ShowEndEvent() {
    // The queued end events are shown only when the runtime list is not empty.
    if(Game.RuntimeData.endEventList.Count > 0) {
      EndEventFlowController manager = new EndEventFlowController(Game.RuntimeData.endEventList);
      manager.ShowQueuedEvent();
    }
  }

}
