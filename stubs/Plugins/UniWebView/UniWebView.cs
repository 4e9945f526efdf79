// Stand-in for the UniWebView plug-in (UniWebView): a web view that remembers its url, insets and whether it is shown; it shows its url as a text.
using UnityEngine;

public class UniWebView : MonoBehaviour {

	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public string url;
	public bool toolBarShow;
	public bool autoShowWhenLoadComplete;
	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

	bool showSpinnerWhenLoading;
	bool shown;

	// Whether the page is on screen: after Load() when autoShowWhenLoadComplete is set.
	public bool isShown {
		get { return shown; }
	}

	public void SetShowSpinnerWhenLoading(bool show) {
		showSpinnerWhenLoading = show;
	}

	public void ShowToolBar(bool animate) {
		toolBarShow = true;
	}

	// A shown page is its address, as a text on the screen.
	public void Load() {
		if (autoShowWhenLoadComplete) {
			shown = true;
			gameObject.AddComponent<TextMesh>().text = url;
		}
	}
}
