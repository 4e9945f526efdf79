/*
 * Wraps the on-screen keyboard in a temporary object made from a prefab when it is first needed.
 * Setup turns on the touch block, stores the callbacks and opens the keyboard. Update polls the
 * keyboard each frame, reports text changes through onUpdate, and ends the session through
 * _Confirm or _Cancel, which both destroy the object. OnDestroy then turns the touch block off
 * again. isEnabled reports whether an instance currently exists.
 */
using System;
using UnityEngine;
using Game;

public class InputManager : MonoBehaviour
{
	private static InputManager __instance;
	private static InputManager _instance
	{
		get
		{
			// Unity's == null is also true for a destroyed object, so the next access after a
			// session ends creates a fresh instance.
			if(__instance == null)
			{
				__instance = ResourcesController.Create<InputManager>("Prefabs/InputManager_Prefab");
			}
			return __instance;
		}
	}
	
	public float ScreenWidth
	{
		get{ return Camera.main.pixelWidth; }
	}
	public float ScreenHeight
	{
		get{ return Camera.main.pixelHeight; }
	}

	private System.Action<string> onUpdate;
	private System.Action<string> onConfirm;
	private System.Action onCancel;

	private TouchScreenKeyboard touchScreenKeyboard;

	/// <summary>
	/// lastInputText is the text last reported; inputText is the text last read from the keyboard.
	/// </summary>
	private string lastInputText = string.Empty;
	private string inputText = string.Empty;

	public static void Setup(string defaultText, System.Action<string> onChange, System.Action<string> onConfirm, System.Action onCancel = null)
	{
		GameBase.EnableTouchBlock();
		_instance._Setup(defaultText, onChange, onConfirm, onCancel);
	}
	
	public static void Cancel()
	{
		if (__instance != null)
		{
			__instance.onCancel.Invoke();
		}
		
	}
	
	public static bool isEnabled
	{
		get
		{
			return __instance != null;
		}
	}
	
	private void _Cancel()
	{
		if (onCancel != null)
		{
			onCancel();
		}
		DestroyObject(this.gameObject);
	}
	private void _Confirm(string text)
	{
		if (onConfirm != null)
		{
			onConfirm(text);
		}
		DestroyObject(this.gameObject);
	}
	
	private void _Setup(string defaultText, System.Action<string> onUpdate, System.Action<string> onConfirm, System.Action onCancel)
	{
		this.onUpdate = onUpdate;
		this.onConfirm = onConfirm;
		this.onCancel = onCancel;
		
		lastInputText = defaultText;
		inputText = defaultText;
		
		touchScreenKeyboard = TouchScreenKeyboard.Open(defaultText, TouchScreenKeyboardType.Default, false, false);
	}
	
	private void Update()
	{
		if (touchScreenKeyboard != null)
		{
			if(touchScreenKeyboard.active)
			{
				if (touchScreenKeyboard.text != inputText)
				{
					inputText = touchScreenKeyboard.text;
				}
				
				// onUpdate fires only when the text has changed since the last report, not on
				// every frame.
				if (lastInputText != inputText)
				{
					if (onUpdate != null)
					{
						onUpdate(inputText);
					}
					lastInputText = inputText;
				}
				
			}
			// 엔터키 → 확인
			if (touchScreenKeyboard.done)
			{
				// done is checked before wasCanceled and the inactive case, so pressing enter
				// always confirms.
				_Confirm(touchScreenKeyboard.text);
			}
			// 취소 → 취소
			else if(touchScreenKeyboard.wasCanceled)
			{
				_Cancel();
			}
			// 글자를 다 입력하고 아무데나 터치 → 입력된 글자 확정 및 키보드 종료
			else if(touchScreenKeyboard.active == false)
			{
				_Confirm(touchScreenKeyboard.text);
				// Clearing the reference stops Update from handling this keyboard again on the
				// frames before the deferred destroy takes effect.
				touchScreenKeyboard = null;
			}
		}
	}
	
	public void OnDestroy()
	{
		// Pairs with the EnableTouchBlock call in Setup, whichever way the session ended.
		GameBase.DisableTouchBlock();
	}
}
