// Stand-ins for the analytics, install-tracking and push services (not rebuilt): Unity Analytics,
// Flurry, MAT (MATSDK) and OneSignal. Each logs what it is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Cloud.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized }

	public static class UnityAnalytics
	{
		static bool started;

		public static AnalyticsResult StartSDK(string projectId)
		{
			started = true;
			Debug.Log("[UnityAnalytics] StartSDK " + projectId);
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			if (!started) return AnalyticsResult.NotInitialized;
			Debug.Log("[UnityAnalytics] CustomEvent " + customEventName + Describe(eventData));
			return AnalyticsResult.Ok;
		}

		/// <summary>
		/// Only logged here; the real service records the sale.
		/// </summary>
		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			if (!started) return AnalyticsResult.NotInitialized;
			Debug.Log("[UnityAnalytics] Transaction " + productId + " " + amount + " " + currency);
			return AnalyticsResult.Ok;
		}

		internal static string Describe<T>(IDictionary<string, T> data)
		{
			return data == null ? "" : " {" + string.Join(", ", data.Select(p => p.Key + ": " + p.Value)) + "}";
		}
	}
}

public class FlurryAnalytics
{
	static readonly FlurryAnalytics instance = new FlurryAnalytics();
	public static FlurryAnalytics Instance() { return instance; }

	public void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Debug.Log("[Flurry] LogEvent " + eventName + UnityEngine.Cloud.Analytics.UnityAnalytics.Describe(parameters));
	}
}

namespace MATSDK
{
	public static class MATBinding
	{
		public static void Init(string advertiserId, string conversionKey) { Debug.Log("[MAT] Init " + advertiserId); }
		public static void MeasureSession() { Debug.Log("[MAT] MeasureSession"); }
	}
}

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	/// <summary>
	/// The delegate and project number are ignored, so the handler is never called, unlike
	/// OneSignal, which calls it when a notification arrives.
	/// </summary>
	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate)
	{
		Debug.Log("[OneSignal] Init " + appId);
	}
}
