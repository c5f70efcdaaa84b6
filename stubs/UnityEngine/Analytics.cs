// Stand-in for Unity Analytics (namespace UnityEngine.Analytics): custom events and transactions
// are logged with Debug.Log and accepted (AnalyticsResult.Ok), as the real service answers when it
// accepts an event.

using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok = 0,
		AnalyticsDisabled = 2,
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			StringBuilder text = new StringBuilder("[Unity Analytics stand-in] event " + customEventName);
			if (eventData != null) {
				foreach (KeyValuePair<string, object> pair in eventData) {
					text.Append(" " + pair.Key + "=" + pair.Value);
				}
			}
			Debug.Log(text.ToString());
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			Debug.Log("[Unity Analytics stand-in] transaction " + productId + " " + amount + " " + currency);
			return AnalyticsResult.Ok;
		}
	}
}
