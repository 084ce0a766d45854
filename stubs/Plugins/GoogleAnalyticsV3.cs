// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3): prints the session start and each event.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession()
	{
		Debug.Log("GoogleAnalytics: session started");
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("GoogleAnalytics: event " + category + "/" + action + "/" + label + "/" + value);
	}
}
