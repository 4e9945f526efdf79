/*
 * Opens and closes the game's dialogs through static wrappers around one scene instance, which
 * Awake registers. Plain, talk and event dialogs each have their own list, which works as a stack:
 * closing without an argument removes the newest entry. Every new dialog is stretched over the
 * dialog layer. Its depth comes from totalDialogCount read before the dialog is added, so later
 * dialogs sit at more negative z. A loading dialog and an exit dialog are each created once and
 * then reused. The extra dialog shown beside a talk dialog lives only as long as that talk dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Data;

public class DialogController : MonoBehaviour
{
	public GameObject dialogBase_Prefab;
	public GameObject talkDialogBase_Prefab;
	public GameObject eventDialogBase_Prefab;
	public GameObject coopEventDialogBase_Prefab;
	public GameObject teamEventDialogBase_Prefab;
	public GameObject teamEventDialogBase_Get_Prefab;

	/// <summary>
	/// When Close, CloseTalk or CloseEvent is called with no argument, it removes the last entry of
	/// its list.
	/// </summary>
	public List<Dialog> dialogList = new List<Dialog>();
	public List<TalkDialog> talkDialogList = new List<TalkDialog>();
	public List<EventDialogBase> eventDialogList = new List<EventDialogBase>();

	/// <summary>
	/// Set only by _Close, to the setting of the plain dialog it just closed.
	/// </summary>
	public DialogSetting lastDialogSetting;
	public Dialog talkExtraDialog;
	public Dialog loadingDialog;
	public Dialog exitGameDialog;

	/// <summary>
	/// Read before a new dialog is added. With two dialogs open, the next one gets z = 2 * -100 =
	/// -200. The first dialog of all gets -1 instead of 0.
	/// </summary>
	public int totalDialogCount
	{
		get
		{
			return dialogList.Count + talkDialogList.Count + eventDialogList.Count;
		}
	}


	// Singleton.
	private static DialogController _instance;
	/// <summary>
	/// Null until Awake runs, so every static Show or Close call needs an awakened controller in
	/// the scene.
	/// </summary>
	public static DialogController instance
	{
		get { return _instance; }
	}

	public void Awake()
	{
		// A later Awake replaces the earlier instance.
		_instance = this;
	}

	// ------------------------------------------------------------------
	// @ Dialog
	public static Dialog ShowAlignTop(DialogSetting setting)
	{
		return instance._Show(setting, true);
	}

	public static Dialog Show(DialogSetting setting)
	{
		return instance._Show(setting);
	}

	public static Dialog Show(string title, string content, string buttonName)
	{
		return instance._Show(new DialogSetting(title, content, buttonName));
	}

	public static Dialog Show(string title)
	{
		// Gives a dialog with a title, empty content and one translated OK button that closes it.
		return instance._Show(new DialogSetting(title, Translate.T("keyword.ok")));
	}

	private Dialog _Show(DialogSetting setting, bool isAlignTop = false)
	{
		// A null setting only logs a message; no dialog is created and callers get null.
		if (setting == null)
		{
			Debugger.Log("[Dialog] Setting Not Found");
			return null;
		}

		Dialog dialog = ResourcesController.Create<Dialog>(dialogBase_Prefab);
		dialog.Setup(setting);
		dialog.base_Rect_T.SetParent(Game.GameBase.instance.dialogLayer_T);
		// Zero offsets stretch the dialog's rect to fill its new parent.
		dialog.base_Rect_T.offsetMin = new Vector2(0.0f, 0.0f);
		dialog.base_Rect_T.offsetMax = new Vector2(0.0f, 0.0f);
		dialog.base_Rect_T.localPosition = new Vector3(0.0f, 0.0f, (totalDialogCount == 0) ? -1 : (totalDialogCount * -100));

		// The dialog is added after its z has been computed, so it does not count toward its own
		// depth.
		dialogList.Add(dialog);
		if (isAlignTop)
			dialog.ShowAlignTop();
		else
			dialog.Show();

		return dialog;
	}

	public static void Close(Dialog dialog = null)
	{
		instance._Close(dialog);
	}

	private void _Close(Dialog dialog = null)
	{
		if (dialog == null)
		{
			// Without an argument the newest dialog is closed. This needs dialogList to be
			// non-empty, since the index would otherwise be -1.
			lastDialogSetting = dialogList[dialogList.Count - 1].setting;
			dialogList[dialogList.Count - 1].Close();
			dialogList.RemoveAt(dialogList.Count - 1);
		}
		else
		{
			// A dialog not found in the list is neither closed nor recorded in lastDialogSetting.
			var i = dialogList.IndexOf(dialog);
			if(i >= 0)
			{
				lastDialogSetting = dialogList[i].setting;
				dialogList[i].Close();
				dialogList.RemoveAt(i);
			}
		}
		
	}

	// --------------------------------------------------------------------------------------
	// @ Talk

	public static TalkDialog ShowTalk_WithExtraDialog(List<string> in_contentList, DialogSetting extraDialog, Action OnComplete = null)
	{
		// A previous extra dialog is destroyed at once, without its Close step, and is taken out
		// of dialogList so it no longer counts toward the depth.
		if (instance.talkExtraDialog != null)
		{
			instance.dialogList.Remove(instance.talkExtraDialog);
			Destroy(instance.talkExtraDialog.gameObject);
			instance.talkExtraDialog = null;
		}

		AudioController.PlaySFX(SFX_ID.UI_ItemGet);
		// Show places the extra dialog in dialogList first. The talk dialog created afterwards
		// therefore sits deeper; with nothing open, the extra dialog gets z -1 and the talk dialog
		// z -100.
		instance.talkExtraDialog = Show(extraDialog);
		// Moves the extra dialog up by 90 so it sits apart from the talk dialog.
		instance.talkExtraDialog.root.transform.SetLocalY(90.0f);

		// The talk dialog opened here always uses talker ID 0.
		return instance._ShowTalk(0, in_contentList, OnComplete);
	}

	public static TalkDialog ShowTalk(int talkerID, string content, Action OnComplete = null)
	{
		return _instance._ShowTalk(talkerID, new List<string> { content } , OnComplete);
	}

	public static TalkDialog ShowTalk(int talkerID, List<string> in_contentList, Action OnComplete = null)
	{
		return _instance._ShowTalk(talkerID, in_contentList, OnComplete);
	}

	public TalkDialog _ShowTalk(int talkerID, List<string> in_contentList, Action OnComplete = null)
	{
		AudioController.PlaySFX(SFX_ID.Sec_Notice);
		TalkDialog dialog = ResourcesController.Create<TalkDialog>(talkDialogBase_Prefab);
		dialog.Setup(talkerID, in_contentList, OnComplete);
		dialog.base_Rect_T.SetParent(Game.GameBase.instance.dialogLayer_T);
		dialog.base_Rect_T.offsetMin = new Vector2(0.0f, 0.0f);
		dialog.base_Rect_T.offsetMax = new Vector2(0.0f, 0.0f);
		dialog.base_Rect_T.localPosition = new Vector3(0.0f, 0.0f, (totalDialogCount == 0) ? -1 : (totalDialogCount * -100));

		talkDialogList.Add(dialog);
		dialog.Show();

		return dialog;
	}

	public static void CloseTalk(TalkDialog dialog = null)
	{
		instance._CloseTalk(dialog);
	}

	public void _CloseTalk(TalkDialog dialog = null)
	{
		if (dialog == null)
		{
			// Without an argument the newest talk dialog is closed, which needs talkDialogList to
			// be non-empty.
			talkDialogList[talkDialogList.Count - 1].Close();
			talkDialogList.RemoveAt(talkDialogList.Count - 1);
		}
		else
		{
			// A dialog that isn't in the list is still closed here, even though Remove finds
			// nothing.
			talkDialogList.Remove(dialog);
			dialog.Close();
		}

		// Closing any talk dialog also closes the extra dialog, removes it from dialogList and
		// clears this field.
		if (talkExtraDialog != null)
		{
			dialogList.Remove(talkExtraDialog);
			talkExtraDialog.Close();
			talkExtraDialog = null;
		}
	}

	// -----------------------------------------------------------------------------
	// @ Event

	public static EventDialogBase ShowEvent(object obj, EventDialogType eventType, Action OnComplete = null)
	{
		return _instance._ShowEvent(obj, eventType, OnComplete);
	}


	public EventDialogBase _ShowEvent(object obj, EventDialogType eventType, Action OnComplete = null)
	{
		AudioController.PlaySFX(SFX_ID.UI_ItemGet);

		EventDialogBase dialog = null;
		// Each event type maps to its own prefab and dialog class.
		switch(eventType)
		{
		case EventDialogType.EP:
			dialog = ResourcesController.Create<EventDialog>(eventDialogBase_Prefab);
			break;

		case EventDialogType.Coop:
			dialog = ResourcesController.Create<CoopEventDialog>(coopEventDialogBase_Prefab);
			break;
		
		case EventDialogType.Team:
			dialog = ResourcesController.Create<TeamEventDialog>(teamEventDialogBase_Prefab);
			break;

		case EventDialogType.Team_Get:
			dialog = ResourcesController.Create<TeamEventDialog_Get>(teamEventDialogBase_Get_Prefab);
			break;
		}
			
		// Setup runs before parenting and positioning. For a co-op dialog, Setup is where the
		// digit slots are built and where obj must be a CoopEventDialog.Parameter.
		dialog.Setup(obj, OnComplete);
		dialog.base_Rect_T.SetParent(Game.GameBase.instance.dialogLayer_T);
		dialog.base_Rect_T.offsetMin = new Vector2(0.0f, 0.0f);
		dialog.base_Rect_T.offsetMax = new Vector2(0.0f, 0.0f);
		dialog.base_Rect_T.localPosition = new Vector3(0.0f, 0.0f, (totalDialogCount == 0) ? -1 : (totalDialogCount * -100));

		eventDialogList.Add(dialog);
		dialog.Show();

		return dialog;
	}

	public static void CloseEvent(EventDialogBase dialog = null)
	{
		instance._CloseEvent(dialog);
	}

	public void _CloseEvent(EventDialogBase dialog = null)
	{
		if (dialog == null)
		{
			// Without an argument the newest event dialog is closed, which needs eventDialogList
			// to be non-empty.
			eventDialogList[eventDialogList.Count - 1].Close();
			eventDialogList.RemoveAt(eventDialogList.Count - 1);
		}
		else
		{
			eventDialogList.Remove(dialog);
			dialog.Close();
		}
	}

	// -----------------------------------------------------------------------------
	// @ LoadingDialog
	public static Dialog ShowLoading()
	{
		return instance._ShowLoading();
	}

	private Dialog _ShowLoading()
	{
		// The loading dialog is built only once and kept in this field. It is not added to any
		// list, so it never counts toward totalDialogCount, and its z is fixed when it is created.
		if (loadingDialog == null)
		{
			Dialog dialog = ResourcesController.Create<Dialog>(dialogBase_Prefab);
			DialogSetting setting = new DialogSetting();
			setting.displayObjList = new List<UIComponent> { ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.LoadingImage) };
			// The loading dialog shows only the loading image, with its background turned off.
			setting.enableBG = false;
			dialog.Setup(setting);
			dialog.base_Rect_T.SetParent(Game.GameBase.instance.dialogLayer_T);
			dialog.base_Rect_T.offsetMin = new Vector2(0.0f, 0.0f);
			dialog.base_Rect_T.offsetMax = new Vector2(0.0f, 0.0f);
			dialog.base_Rect_T.localPosition = new Vector3(0.0f, 0.0f, (totalDialogCount == 0) ? -1 : (totalDialogCount * -100));

			loadingDialog = dialog;
		}

		// The object is reactivated here because closing it only deactivates it.
		loadingDialog.gameObject.SetActive(true);
		loadingDialog.Show();

		return loadingDialog;
	}

	public static void CloseLoadingDialog()
	{
		instance._CloseLoadingDialog();
	}

	private void _CloseLoadingDialog()
	{
		if (loadingDialog != null)
		{
			// Close_KeepAlive keeps the object, and the callback deactivates it so the next
			// ShowLoading can reuse it.
			loadingDialog.Close_KeepAlive(() =>
			{
				loadingDialog.gameObject.SetActive(false);
			});
		}
	}

	// ------------------------------------------------------------------------------
	// @ ExitGameDIalog
	public static void ShowExitGameDialog()
	{
		instance._ShowExitGameDialog();
	}

	private void _ShowExitGameDialog()
	{
		if (exitGameDialog == null)
		{
			// The field stays set after the first call, so later calls while it is non-null open
			// nothing new. The OK button quits the application, and the back button has no action
			// beyond auto-closing.
			exitGameDialog = Show(new DialogSetting(Translate.T("dialog.exitGame"),Translate.T("keyword.ok"), () => { Application.Quit(); }, Translate.T("keyword.back"), null));
		}
	}

	public static void CloseExitGameDialog()
	{
		instance._CloseExitGameDialog();
	}

	private void _CloseExitGameDialog()
	{
		if (exitGameDialog != null)
			exitGameDialog.Close();
	}


	public void Update()
	{
		// Releasing Q opens a test talk dialog whose extra dialog holds a scroll text and one
		// auto-closing OK button.
		if(Input.GetKeyUp(KeyCode.Q))
		{
			DialogSetting setting = new DialogSetting();
			setting.title = "Debug!";

			var scrollText = ZALLALOR_ResourcesController.Create<UIScrollText>(PrefabID.UIScrollText);
			scrollText.Setup("aoshfrlashdlf\njhkasjhd\nohawukehflas\nahsfrhaksf\nX", -1, false);

			setting.displayObjList = new List<UIComponent> {scrollText };
			setting.buttons = new List<DialogSetting.ButtonSetting> { new DialogSetting.ButtonSetting("OK", true, null) };
			ShowTalk_WithExtraDialog(new List<string> { "GG#1" }, setting);
		} 
	}
}
