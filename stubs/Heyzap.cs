// Stand-in for the Heyzap ads SDK (an ad service, not rebuilt): Fetch makes a rewarded video ready;
// Show of a ready video reports the states of one watched to the end; an interstitial reports show
// and hide.
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		public static void Start(string publisherId, int options) { Debug.Log("[Heyzap] Start " + publisherId); }
		public static void ShowMediationTestSuite() { Debug.Log("[Heyzap] mediation test suite shown"); }
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static AdDisplayListener listener;

		public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

		public static void Show()
		{
			Debug.Log("[Heyzap] interstitial shown");
			Report(listener, "show", "hide");
		}

		internal static void Report(AdDisplayListener to, params string[] states)
		{
			foreach (string state in states) if (to != null) to(state, "default");
		}
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static AdDisplayListener listener;
		static bool ready;

		public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

		public static void Fetch()
		{
			ready = true;
			if (listener != null) listener("available", "default");
		}

		public static void Show()
		{
			if (!ready)
			{
				if (listener != null) listener("failed", "default");
				return;
			}
			ready = false;
			Debug.Log("[Heyzap] rewarded video watched to the end");
			foreach (string state in new[] { "show", "audio_starting", "audio_finished", "incentivized_result_complete", "hide" })
				if (listener != null) listener(state, "default");
		}
	}
}
