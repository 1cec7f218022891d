// Stand-in for Unity Analytics (UnityEngine.Analytics): events are printed instead of sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	/// <summary>
	/// Only Ok exists in this stub, so every call reports success; Unity's AnalyticsResult also has
	/// failure values such as NotInitialized.
	/// </summary>
	public enum AnalyticsResult
	{
		Ok
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName)
		{
			Console.WriteLine("Analytics: " + customEventName);
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Console.WriteLine("Analytics: " + customEventName + " {" + string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value)) + "}");
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			Console.WriteLine("Analytics: Transaction {productId=" + productId + ", amount=" + amount + ", currency=" + currency + "}");
			return AnalyticsResult.Ok;
		}
	}
}
