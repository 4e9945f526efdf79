// Stand-in for the UniWebView plug-in (UniWebViewHelper): the screen height in the web view's units (the engine's Screen.height here).
using UnityEngine;

public class UniWebViewHelper {
	public static int screenHeight {
		get { return Screen.height; }
	}
}
