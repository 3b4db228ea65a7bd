// Stand-in for the GoogleAnalytics plug-in: no analytics service is reached from here, so each screen
// and event becomes one log line, and nothing is sent anywhere.
using UnityEngine;

public static class GoogleAnalytics {

	public static void LogScreen(string title){
		Debug.Log("Analytics screen: " + title);
	}

	public static void LogEvent(string label, string action, string value = ""){
		Debug.Log("Analytics event: " + action + " " + label + (value.Length > 0 ? " " + value : string.Empty));
	}

	public static void EndSession(){
		Debug.Log("Analytics session ended");
	}
}
