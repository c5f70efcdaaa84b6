/*
 * Turns game events into analytics calls on an AnalyticsManager, giving each event a category, an
 * action name taken from a private enum, a label and a value. Awake hands the configured backend
 * type to that manager before any Send method runs. Most methods go through the manager's generic
 * SendEvent helpers. Character use and purchases instead branch on the backend type and call the
 * Google or Unity helper directly, with different payload shapes. The static Instance points at
 * the most recently constructed component.
 */
using UnityEngine;

public class BpAnalyticsManager : MonoBehaviour {
	//Singleton
	static BpAnalyticsManager s_BpAnalyticsManager = null;

	[SerializeField]
	private AnalyticsManager m_AnalyticsManager = null;

	[SerializeField]
	private AnalyticsManager.AnalyticsType m_Type;
	private enum EventName{
		AdsenceOpen = 0,
		Continue,
		Insentive,
		Gacha_Gold,
		Gacha_Silver,
		Gacha_Bronze,
		UseCharacter,
		Score,
		PlayTime,
	}

	public BpAnalyticsManager () {
		s_BpAnalyticsManager = this;	
	}

	public static BpAnalyticsManager Instance { get { return s_BpAnalyticsManager; } }

	private void Awake () {

		// Turns off the manager's own singleton behaviour and copies m_Type into it; the Send
		// methods depend on this choice of backend.
		if (null != m_AnalyticsManager) {
			m_AnalyticsManager.CanSingleTon = false;
			//Initialize
			m_AnalyticsManager.Type = m_Type;
		}
	}

	public void SendScene (GameManager.GameStatus status) {
		m_AnalyticsManager.SendScreen (GameManager.GetGameStatusToString (status));
	}

	public void SendAdsceneOpen () {
		m_AnalyticsManager.SendEvent ("Insentive", GetEventNameToString (BpAnalyticsManager.EventName.AdsenceOpen), "open", 1);
	}

	public void SendContinue (bool gamecontinue) {
		m_AnalyticsManager.SendEventWithBool ("Insentive", GetEventNameToString (BpAnalyticsManager.EventName.Continue), "click", gamecontinue);
	}

	public void SendInsentiveClick (bool click) {
		m_AnalyticsManager.SendEventWithBool ("Insentive", GetEventNameToString (BpAnalyticsManager.EventName.Insentive), "click", click);
	}

	/// <summary>
	/// Only Bronze, Silver and Gold send an event; any other coin type sends nothing.
	/// </summary>
	public void SendGachaClickEvent (Coin.Type type) {
		if (type == Coin.Type.Bronze) {
			m_AnalyticsManager.SendEvent ("Game", GetEventNameToString (BpAnalyticsManager.EventName.Gacha_Bronze), "play", 1);
		} else if (type == Coin.Type.Silver) {
			m_AnalyticsManager.SendEvent ("Game", GetEventNameToString (BpAnalyticsManager.EventName.Gacha_Silver), "play", 1);
		} else if (type == Coin.Type.Gold) {
			m_AnalyticsManager.SendEvent ("Game", GetEventNameToString (BpAnalyticsManager.EventName.Gacha_Gold), "play", 1);
		}
	}

	/// <summary>
	/// A null param sends nothing, and so does a backend type other than Google or Unity. Google
	/// receives the character name as the label with value 1, while Unity receives it under the key
	/// select.
	/// </summary>
	public void SendUseCharacter (PlayerParam param) {
		if (null != param) {
			if (m_Type == AnalyticsManager.AnalyticsType.Google) {
				var googleAnalytics = m_AnalyticsManager.GoogleAnalytics;
				googleAnalytics.SendEventWithInt ("Character", GetEventNameToString (BpAnalyticsManager.EventName.UseCharacter), param.Name, 1);

			} else if (m_Type == AnalyticsManager.AnalyticsType.Unity) {
				var unityAnalytics = m_AnalyticsManager.UnityAnalytics;
				unityAnalytics.SendCustomEventWithString (
					GetEventNameToString (BpAnalyticsManager.EventName.UseCharacter), "select", param.Name);
			}
		}
	}

	public void SendScore (int score) {
		m_AnalyticsManager.SendEvent ("Game", GetEventNameToString (BpAnalyticsManager.EventName.Score), "value", score);
	}

	/// <summary>
	/// Maps each enum member to a string identical to its name, so Gacha_Gold yields "Gacha_Gold";
	/// a value outside the enum falls through to an empty string.
	/// </summary>
	private string GetEventNameToString (BpAnalyticsManager.EventName eventName) {

		if (eventName == EventName.AdsenceOpen) {
			return "AdsenceOpen";
		} else if (eventName == EventName.Continue) { 
			return "Continue";
		} else if (eventName == EventName.Insentive) { 
			return "Insentive";
		} else if (eventName == EventName.Gacha_Bronze) { 
			return "Gacha_Bronze";
		} else if (eventName == EventName.Gacha_Gold) { 
			return "Gacha_Gold";
		} else if (eventName == EventName.Gacha_Silver) { 
			return "Gacha_Silver";
		} else if (eventName == EventName.UseCharacter) { 
			return "UseCharacter";
		} else if (eventName == EventName.Score) { 
			return "Score";
		} else if (eventName == EventName.PlayTime) { 
			return "PlayTime";
		}

		return string.Empty;
	}

	/// <summary>
	/// Google gets only the character name with a count of 1 under the Purchase action. Unity
	/// records a transaction with the price converted to decimal and countory passed as the third
	/// argument.
	/// </summary>
	public void SendPurchase (PlayerParam param, string countory) {
		if (null != param) {
			if (m_Type == AnalyticsManager.AnalyticsType.Google) {
				var googleAnalytics = m_AnalyticsManager.GoogleAnalytics;
				googleAnalytics.SendEventWithInt ("Character", "Purchase", param.Name, 1);

			} else if (m_Type == AnalyticsManager.AnalyticsType.Unity) {
				var unityAnalytics = m_AnalyticsManager.UnityAnalytics;
				unityAnalytics.SendPurchaseEvent (
					param.Name, (decimal)param.Price, countory);
			}
		}
	}

}
