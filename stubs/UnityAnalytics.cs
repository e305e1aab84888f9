// Stand-in for the Unity Analytics plug-in (UnityEngine.Cloud.Analytics): a plain stand-in written
// for this project from the game's callers, not the vendor's code. Nothing is sent; each event is
// printed with its data.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void StartSDK(string projectId)
		{
			Debug.Log("Analytics: started for project " + projectId);
		}

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			StringBuilder text = new StringBuilder("Analytics: event " + customEventName + " {");
			if (eventData != null) {
				bool first = true;
				foreach (KeyValuePair<string, object> pair in eventData) {
					text.Append(first ? " " : ", ").Append(pair.Key).Append('=').Append(pair.Value);
					first = false;
				}
			}
			Debug.Log(text.Append(" }").ToString());
		}

		public static void Transaction(string productId, decimal amount, string currency, string receipt, string signature)
		{
			Debug.Log("Analytics: transaction " + productId + " for " + amount.ToString(CultureInfo.InvariantCulture) + " " + currency
				+ ", receipt " + (receipt ?? "(none)") + ", signature " + (signature ?? "(none)"));
		}
	}
}
