// Stand-in for UnityEngine (the engine): Input (touches, mouse and keys fed by the host's text touchscreen), Touch, TouchPhase, TouchScreenKeyboard.
using System.Collections.Generic;

namespace UnityEngine {

	public enum TouchPhase {
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch {
		internal Vector2 pos;
		internal TouchPhase ph;

		public Vector2 position { get { return pos; } }

		public TouchPhase phase { get { return ph; } }
	}

	public sealed class Input {
		internal static Touch[] touches = new Touch[0];
		internal static Vector3 mouse;
		internal static bool mouseDown;
		internal static bool mouseHeld;
		internal static bool mouseUp;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		// Follows the first touch, as on a touch device.
		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && mouseDown;
		}

		/// <summary>
		/// Only button 0 can read as pressed in this stub, while Unity also reports buttons 1 and
		/// 2.
		/// </summary>
		public static bool GetMouseButton (int button) {
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonUp (int button) {
			return button == 0 && mouseUp;
		}

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index) {
			return touches[index];
		}

		public static bool GetKeyDown (KeyCode key) {
			return keysDown.Contains(key);
		}

		public static bool GetKeyUp (KeyCode key) {
			return keysUp.Contains(key);
		}

		internal static void Reset () {
			touches = new Touch[0];
			mouse = Vector3.zero;
			mouseDown = false;
			mouseHeld = false;
			mouseUp = false;
			keysDown.Clear();
			keysUp.Clear();
		}
	}

	public enum TouchScreenKeyboardType {
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7,
	}

	// The on-screen keyboard; the host's `type TEXT` command writes its text and closes it as done.
	public class TouchScreenKeyboard {
		internal string textValue;
		internal bool activeValue = true;
		internal bool doneValue;
		internal bool canceledValue;

		public string text { get { return textValue; } }

		public bool active { get { return activeValue; } }

		public bool done { get { return doneValue; } }

		public bool wasCanceled { get { return canceledValue; } }

		/// <summary>
		/// This stub ignores keyboardType, autocorrection and multiline, which in Unity choose the
		/// keyboard's layout and behaviour.
		/// </summary>
		public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) {
			TouchScreenKeyboard k = new TouchScreenKeyboard();
			k.textValue = text ?? "";
			Host.keyboard = k;
			return k;
		}
	}
}
