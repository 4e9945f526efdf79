/*
 * Settings popup. Setup wires the close button, two ON/OFF tab panels for music and sound effects,
 * a credits button, and two buttons that open the configured terms and privacy URLs. Each panel
 * starts on the index that matches the stored mute flag. Its switch handler writes both the stored
 * flag and the live AudioController mute. Show and Dismiss pair a black fade behind the popup with
 * the scale animation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class Setting_View : View
{
	public UIComponent root;

	public UIButton closeButton;
	public UITabPanel bgmPanel;
	public UITabPanel sfxPanel;
	public UIButton developerButton;
	public UIButton agreementButton;
	public UIButton privacyButton;

	public Setting_View()
	{
	}

	public override void Setup(object obj = null)
	{
		closeButton.Setup(() => ViewController.ClosePopupView(viewIdentifier));
		bgmPanel.Setup(OnSwitchBGM, new string[] { "ON", "OFF" });
		sfxPanel.Setup(OnSwitchSFX, new string[] { "ON", "OFF" });
		// Index 0 is the ON label and 1 is OFF, so a muted channel starts on index 1.
		bgmPanel.OnSwitch(PlayerPrefController.muteBGM ? 1 : 0, false);
		sfxPanel.OnSwitch(PlayerPrefController.muteSFX ? 1 : 0, false);
		developerButton.Setup(ShowDeveloperDialog, Translate.T("keyword.developers"));
		agreementButton.Setup(() => Game.GameBase.OpenURL(Game.Config.termOfServiceUrl), Translate.T("keyword.termOfService"));
		privacyButton.Setup(() => Game.GameBase.OpenURL(Game.Config.privacyPolicyUrl), Translate.T("keyword.privacyPolicy"));
	}

	void ShowDeveloperDialog()
	{
		// Builds the credits as a scroll text with each role name coloured grey by rich-text color
		// tags, then shows it in a dialog that has one OK button.
		UIScrollText text = ZALLALOR_ResourcesController.Create<UIScrollText>(PrefabID.UIScrollText);
		text.Setup("<color=#AAAAAA>Art Director</color>     Alex Rivera\r\n" +
			"<color=#AAAAAA>Client Programmer</color>     Jordan Blake\r\n" + 
			"<color=#AAAAAA>Server Programmer</color>     Morgan Hale\r\n" + 
			"<color=#AAAAAA>Game Designer</color>     Casey Dunn\r\n" + 
			"<color=#AAAAAA>3D Artist</color>     Robin Ford\r\n" + 
			"<color=#AAAAAA>Backend Support</color>    Taylor Quinn\r\n" +
			"<color=#AAAAAA>Sound Artist</color>     Jamie North", -1);

		DialogSetting dialog = new DialogSetting();
		dialog.title = Translate.T("keyword.developers");
		dialog.displayObjList = new List<UIComponent> { text };
		dialog.AddButton(Translate.T("keyword.ok"));

		DialogController.Show(dialog);
	}

	public void OnSwitchBGM(int id)
	{
		// Any index other than 0 means OFF. The stored preference and the live audio mute are set
		// together so they stay in step.
		if(id == 0)
		{
			PlayerPrefController.muteBGM = false;
			AudioController.BGMMute = false;
		}
		else
		{
			PlayerPrefController.muteBGM = true;
			AudioController.BGMMute = true;
		}
	}

	public void OnSwitchSFX(int id)
	{
		// Same mapping as OnSwitchBGM, applied to sound effects.
		if(id == 0)
		{
			PlayerPrefController.muteSFX = false;
			AudioController.SFXMute = false;
		}
		else
		{
			PlayerPrefController.muteSFX = true;
			AudioController.SFXMute = true;
		}
	}

	public override void Show(Action onComplete = null)
	{
		// Fades in black behind the popup layer, passing 0.5, before scaling the panel in; Dismiss
		// fades it out again.
		Game.GameBase.FadeInBlackAtPopupLayer(0.5f);
		root.ScaleIn(onComplete);
	}

	public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
	{
		Game.GameBase.FadeOutBlack();
		root.ScaleOut(onComplete);
	}
}
