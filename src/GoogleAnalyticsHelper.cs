/*
 * Wraps a GoogleAnalyticsV3 component. Init copies the serialized tracking codes and app details
 * onto it, and the other methods forward sessions, screens and events to it. Every method does
 * nothing when the component is unassigned.
 */
using System;
using UnityEngine;

public class GoogleAnalyticsHelper : MonoBehaviour {

	[SerializeField]
	private GoogleAnalyticsV3 m_GoogleAnalytics = null;

	[SerializeField]
	private string m_AndroidID;

	[SerializeField]
	private string m_iOSID;

	[SerializeField]
	private string m_OtherID;

	[SerializeField]
	private string m_ProjectName;

	[SerializeField]
	private string m_BundleIdentifier;

	[SerializeField]
	private string m_BundleIdentifierAndroid;

	[SerializeField]
	private string m_BundleVersion;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Init () {

		if (null != m_GoogleAnalytics) {
			m_GoogleAnalytics.androidTrackingCode = m_AndroidID;
			m_GoogleAnalytics.IOSTrackingCode = m_iOSID;

			// An empty m_OtherID falls back to the Android tracking code.
			if (false == String.IsNullOrEmpty (m_OtherID)) {
				m_GoogleAnalytics.otherTrackingCode = m_OtherID;
			} else {
				m_GoogleAnalytics.otherTrackingCode = m_AndroidID;
			}
			m_GoogleAnalytics.productName = m_ProjectName;
			m_GoogleAnalytics.bundleIdentifier = m_BundleIdentifierAndroid;
			m_GoogleAnalytics.bundleVersion = m_BundleVersion;
			// The component's GameObject is activated last, after all of its fields are set.
			if (false == m_GoogleAnalytics.gameObject.activeSelf) {
				m_GoogleAnalytics.gameObject.SetActive (true);
			}
		}
	}

	public void StartSession () {
		if (null != m_GoogleAnalytics) {
			m_GoogleAnalytics.StartSession ();
		}
	}

	public void StopSession () {
		if (null != m_GoogleAnalytics) {
			m_GoogleAnalytics.StopSession ();
		}
	}

	public void SendScreen (string name) {
		if (null != m_GoogleAnalytics) {
			m_GoogleAnalytics.LogScreen (name);
		}
	}

	/// <summary>
	/// title, action, label and value go to LogEvent's arguments in that order.
	/// </summary>
	public void SendEventWithInt (string title, string action, string label, int value) {
		if (null != m_GoogleAnalytics) {
			m_GoogleAnalytics.LogEvent (title, action, label, value);
		}
	}

}
