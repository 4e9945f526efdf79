// Stand-in for the Google Analytics V4 plug-in (GoogleAnalyticsV4): remembers the last screen and event logged; sends nothing.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {

	public string lastScreen;
	public EventHitBuilder lastEvent;

	public void LogScreen(string title) {
		lastScreen = title;
	}

	public void LogEvent(EventHitBuilder builder) {
		lastEvent = builder;
	}
}
