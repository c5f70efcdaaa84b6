// Stand-in for the Google Analytics V3 Unity plug-in (GoogleAnalyticsV3 component): the tracker
// settings that src/GoogleAnalyticsHelper.cs fills in, and session, screen and event hits, which
// are logged with Debug.Log instead of being sent.

using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public string androidTrackingCode;
	public string IOSTrackingCode;
	public string otherTrackingCode;
	public string productName;
	public string bundleIdentifier;
	public string bundleVersion;

	public void StartSession()
	{
		Log("session start");
	}

	public void StopSession()
	{
		Log("session stop");
	}

	public void LogScreen(string title)
	{
		Log("screen " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Log("event " + eventCategory + "/" + eventAction + "/" + eventLabel + " = " + value);
	}

	private void Log(string hit)
	{
		Debug.Log("[Google Analytics stand-in] " + androidTrackingCode + " " + productName + " " + bundleVersion + ": " + hit);
	}
}
