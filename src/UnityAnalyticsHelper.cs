using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Thin wrapper over Unity Analytics; every send returns AnalyticsDisabled while the initialize
/// flag is false.
/// </summary>
public class UnityAnalyticsHelper : MonoBehaviour {

	private bool m_isInitialize = false;

	[SerializeField]
	private string m_ProjectID = string.Empty;

	private System.DateTime m_StartSessionTime;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}

	public string ProjectID { get { return m_ProjectID; } set { m_ProjectID = value; } }

	/// <summary>
	/// Returns the initialization result.
	/// </summary>
	public AnalyticsResult Init () {

		m_isInitialize = true;
		return UnityEngine.Analytics.AnalyticsResult.Ok;
	}
		
	/// <summary>
	/// Records the session start time.
	/// </summary>
	public void StartSession () {

		if (true == m_isInitialize) {
			m_StartSessionTime = System.DateTime.Now;
		}
	}

	/// <summary>
	/// Sends the play time of the session.
	/// </summary>
	public void StopSession () {

		if (true == m_isInitialize) {
			string result = string.Empty;

			// The total session length is counted in whole minutes.
			var subDate = System.DateTime.Now - m_StartSessionTime;
			int minutes = (int)subDate.TotalMinutes;

			// Buckets are upper bounds: 6 to 10 minutes reports the 10-minute label.
			if (minutes < 1) {
				result = "1分未満";
			} else if (minutes <= 1) {
				result = "1分";
			} else if (minutes <= 2) {
				result = "2分";
			} else if (minutes <= 3) {
				result = "3分";
			} else if (minutes <= 4) {
				result = "4分";
			} else if (minutes <= 5) {
				result = "5分";
			} else if (minutes <= 10) {
				result = "10分";
			} else if (minutes <= 15) {
				result = "15分";
			} else if (minutes <= 20) {
				result = "20分";
			} else if (minutes <= 25) {
				result = "25分";
			} else if (minutes <= 30) {
				result = "30分";
			} else if (minutes <= 40) {
				result = "40分";
			} else if (minutes <= 50) {
				result = "50分";
			} else if (minutes <= 60) {
				result = "1時間";
			} else {
				result = "1時間以上";
			}

			SendCustomEventWithString ("PlayTime", "time", result);
		}
	}

	/// <summary>
	/// Sends the custom event with int.
	/// </summary>
	/// <returns>The custom event with int.</returns>
	/// <param name="eventName">Event name.</param>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public AnalyticsResult SendCustomEventWithInt (string eventName, string key, int value) {
	

		if (false == m_isInitialize) {
			return AnalyticsResult.AnalyticsDisabled;
		}

		return UnityEngine.Analytics.Analytics.CustomEvent (eventName, new Dictionary<string, object> {
			{
				key,
				value
			}
		});
	}

	/// <summary>
	/// Sends the custom event with string.
	/// </summary>
	/// <returns>The custom event with string.</returns>
	/// <param name="eventName">Event name.</param>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public AnalyticsResult SendCustomEventWithString (string eventName, string key, string value) {

		if (false == m_isInitialize) {
			return AnalyticsResult.AnalyticsDisabled;
		}

		return UnityEngine.Analytics.Analytics.CustomEvent (eventName, new Dictionary<string, object> {
			{
				key,
				value
			}
		});
	}

	/// <summary>
	/// Sends the custom event with Bool.
	/// </summary>
	/// <returns>The custom event with Bool.</returns>
	/// <param name="eventName">Event name.</param>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public AnalyticsResult SendCustomEventWithBool (string eventName, string key, bool value) {
		

		if (false == m_isInitialize) {
			return AnalyticsResult.AnalyticsDisabled;
		}

		return UnityEngine.Analytics.Analytics.CustomEvent (eventName, new Dictionary<string, object> {
			{
				key,
				value
			}
		});
	}

	/// <summary>
	/// The caller's dictionary goes to Unity unchanged, so it must fit Unity's custom event
	/// parameter limits.
	/// </summary>
	public AnalyticsResult SendCustomEvent (string eventName, Dictionary<string, object> param) {
		if (false == m_isInitialize) {
			return AnalyticsResult.AnalyticsDisabled;
		}

		return UnityEngine.Analytics.Analytics.CustomEvent (eventName, param);
	}

	/// <summary>
	/// Sends the purchase event.
	/// </summary>
	/// <returns>The purchase event.</returns>
	/// <param name="itemName">Item name.</param>
	/// <param name="price">Item price.</param>
	/// <param name="contry">Currency code.</param>
	public AnalyticsResult SendPurchaseEvent (string itemName, decimal price, string contry) {

		if (false == m_isInitialize) {
			return AnalyticsResult.AnalyticsDisabled;
		}

		// The third argument is the currency code; receipt and signature are left null.
		return UnityEngine.Analytics.Analytics.Transaction (itemName, price, contry, null, null);
	}

}
