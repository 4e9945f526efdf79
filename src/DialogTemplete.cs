/*
 * Builds DialogSetting objects for the common dialogs: asking to spend a currency, asking to spend
 * gold, API errors, the daily update and a received gift. Each method fills the title, content,
 * buttons or display objects from translated strings and the user's runtime balances, then returns
 * the setting without showing it. Button actions are passed in as callbacks, or are null for
 * buttons that only close the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public static class DialogTemplete {

	/// <summary>
	/// The switch reads the balance and display name for the chosen currency. A currency with no
	/// case keeps a balance of 0 and an empty name, so any positive cost falls into the
	/// insufficient branch.
	/// </summary>
	public static DialogSetting GetAskSpendDialogSetting(CurrencyType curType, string title, int cost, System.Action onConfirm) {
		var havingCount = 0;
		var curName = string.Empty;
		switch (curType) {
		case CurrencyType.gold:
			havingCount = Game.RuntimeData.user.gold;
			curName = Translate.T("keyword.gold");
			break;
		case CurrencyType.cash:
			havingCount = Game.RuntimeData.user.cash;
			curName = Translate.T("keyword.cash");
			break;
		case CurrencyType.token:
			havingCount = Game.RuntimeData.user.token;
			curName = Translate.T("keyword.token");
			break;
		case CurrencyType.ticket_black:
			havingCount = Game.RuntimeData.user.blackTicket;
			curName = Translate.T("keyword.blackTicket");
			break;
		case CurrencyType.ticket_red:
			havingCount = Game.RuntimeData.user.redTicket;
			curName = Translate.T("keyword.redTicket");
			break;
		case CurrencyType.ticket_blue:
			havingCount = Game.RuntimeData.user.blueTicket;
			curName = Translate.T("keyword.blueTicket");
			break;
		case CurrencyType.ticket_yellow:
			havingCount = Game.RuntimeData.user.yellowTicket;
			curName = Translate.T("keyword.yellowTicket");
			break;
		case CurrencyType.ticket_green:
			havingCount = Game.RuntimeData.user.greenTicket;
			curName = Translate.T("keyword.greenTicket");
			break;
		case CurrencyType.ticket_gold:
			havingCount = Game.RuntimeData.user.goldTicket;
			curName = Translate.T("keyword.goldTicket");
			break;
		case CurrencyType.ticket_silver:
			havingCount = Game.RuntimeData.user.silverTicket;
			curName = Translate.T("keyword.silverTicket");
			break;
		}

		var setting = new DialogSetting();

		// A cost equal to the balance counts as affordable, because 0 >= 0.
		if (havingCount - cost >= 0) {
			setting.title = title;
			var costTxt = cost + Translate.T("keyword.tenthousand");
			if (curType == CurrencyType.cash) {
				// Cash amounts get the translated "keyword.tenthousand" suffix on all three
				// numbers. Other currencies show the plain numbers; for example, gold 500 with
				// cost 200 fills @num1 200, @num2 500 and @num3 300.
				setting.content = Translate.T("dialog.SpendRemind", "@num1", cost + Translate.T("keyword.tenthousand"), "@num2", havingCount + Translate.T("keyword.tenthousand"), "@num3", (havingCount - cost) + Translate.T("keyword.tenthousand"), "@name", curName);
			}
			else {
				setting.content = Translate.T("dialog.SpendRemind", "@num1", cost, "@num2", havingCount, "@num3", havingCount - cost, "@name", curName);
			}
			// Only the OK button runs onConfirm. The back button gets a null action.
			setting.AddButton(Translate.T("keyword.ok"), onConfirm);
			setting.AddButton(Translate.T("keyword.back"), null);
		}
		else {
			// When the balance is too low, the dialog has only a title naming the currency and the
			// cost, plus one OK button with no action.
			if (curType == CurrencyType.cash) {
				setting.title = Translate.T("dialog.insufficient", "@name", curName, "@num", (cost + Translate.T("keyword.tenthousand")));
			}
			else {
				setting.title = Translate.T("dialog.insufficient", "@name", curName, "@num", cost);
			}
			setting.AddButton(Translate.T("keyword.ok"), null);
		}

		return setting;
	}

	public static DialogSetting GetAskGoldDialogSetting(string title, int cost, System.Action onConfirm) {
		var setting = new DialogSetting();
		setting.title = title;
		setting.content = Translate.T("dialog.goldRemind", "@num1", cost, "@num2", Game.RuntimeData.user.gold, "@num3", Game.RuntimeData.user.gold - cost);
		setting.AddButton(Translate.T("keyword.ok"), onConfirm);
		setting.AddButton(Translate.T("keyword.back"), null);
		return setting;
	}

	public static DialogSetting GetAskGoldDialogSetting(string title, string content, int cost, System.Action onConfirm) {
		var setting = new DialogSetting();
		setting.title = title;
		// The caller's text comes first, then a blank line, then the same gold reminder as the
		// other overload.
		setting.content = content + "\n\n" + Translate.T("dialog.goldRemind", "@num1", cost, "@num2", Game.RuntimeData.user.gold, "@num3", Game.RuntimeData.user.gold - cost);
		setting.AddButton(Translate.T("keyword.ok"), onConfirm);
		setting.AddButton(Translate.T("keyword.back"), null);
		return setting;
	}

	/// <summary>
	/// The title uses the translation of "error.&lt;code&gt;" when that key exists. Otherwise it is
	/// built from the message and the code; for example, "Server busy" with code 12 gives "Server
	/// busy#12". Some codes then replace the default OK button.
	/// </summary>
	public static DialogSetting GetAPIExceptionDialogSetting(int errorCode, string errorMessage = "") {
		var setting = new DialogSetting();

		var key = "error." + errorCode;
		var title = string.Empty;
		if (Game.RuntimeData.translationDict.ContainsKey(key)) {
			title = Translate.T(key);
		}
		else {
			title = errorMessage + "#" + errorCode;
		}

		setting.title = title;
		setting.AddButton(Translate.T("keyword.ok"), null);

		// For codes 1 and 57, errorMessage is treated as a URL that the only button opens.
		if (errorCode == 1) {
			setting.buttons.Clear();
			setting.buttons = new List<DialogSetting.ButtonSetting> {
				new DialogSetting.ButtonSetting(Translate.T("keyword.detail"), false, ()=>{
					Application.OpenURL(errorMessage);
				}),
			};
		}
		// Code 2 expects errorMessage to be JSON with a "days" field. It leaves the dialog with no
		// buttons and shows the number of ban days as the content.
		if (errorCode == 2) {
			setting.buttons.Clear();
			var frag = JSON.Parse(errorMessage);
			var bannedStartTime = frag["bannedStartTime"].AsInt;
			var days = frag["days"].AsInt;
			setting.content = Translate.T("error.accBanRemain", "@num", days);
		}
		if (errorCode == 3) {
			setting.buttons.Clear();
			setting.buttons = new List<DialogSetting.ButtonSetting> {
				new DialogSetting.ButtonSetting(Translate.T("keyword.restart"), true, ()=>{
					GameFlow.RestartGame();
				}),
			};
		}

		if (errorCode == 57) {//Need to update the app
			setting.buttons.Clear();
			setting.buttons = new List<DialogSetting.ButtonSetting> {
				new DialogSetting.ButtonSetting(Translate.T("ui.appVersionUpgrade"), false, ()=>{
					Application.OpenURL(errorMessage);
				}),
			};
		}

		return setting;
	}

	public static DialogSetting GetDailyUpdateDialogSetting() {
		var setting = new DialogSetting();
		setting.title = Translate.T("dialog.dailyUpdate");
		setting.AddButton(Translate.T("keyword.restart"), GameFlow.RestartGame);
		return setting;
	}

	/// <summary>
	/// Only giftList[0] is displayed, so an empty list makes the indexer throw. The card sits on a
	/// 320 by 200 black background, and the dialog is 340 wide, 20 more than the background.
	/// </summary>
	public static DialogSetting GetGiftDialogSetting(List<NewItemData> giftList) {
		var setting = new DialogSetting();
		setting.title = Translate.T("dialog.getItem");

		var displayList = new List <UIComponent>();

		var newItemCard = ZALLALOR_ResourcesController.Create<NewItemCard>(PrefabID.NewItemCard);
		newItemCard.Setup(string.Empty, giftList[0]);

		var bg = ZALLALOR_ResourcesController.Create<BlackBackground>(PrefabID.BlackBackground);
		bg.Setup(new Vector2(320f, 200f), newItemCard);
		setting.width = 340f;
		setting.displayObjList.Add(bg);
		
		return setting;
	}

}
