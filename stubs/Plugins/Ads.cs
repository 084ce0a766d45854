// Stand-in for the Unity Ads and Heyzap plug-ins: an ad "shows" at once and reports Advertisement.nextResult.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// The result every ad reports; tests set it to reach the skipped and failed branches.
		public static ShowResult nextResult = ShowResult.Finished;

		public static bool IsReady(string zoneId)
		{
			return true;
		}

		public static void Show(string zoneId, ShowOptions options = null)
		{
			Debug.Log("Ads: Unity Ads shows " + zoneId);
			options?.resultCallback?.Invoke(nextResult);
		}
	}
}

namespace Heyzap
{
	using UnityEngine;
	using UnityEngine.Advertisements;

	public static class HeyzapAds
	{
		internal static bool started;

		public static void Start(string publisherId, int flags)
		{
			started = true;
		}
	}

	public static class HZIncentivizedAd
	{
		static Action<string, string> listener;

		public static void Fetch()
		{
		}

		public static void SetDisplayListener(Action<string, string> displayListener)
		{
			listener = displayListener;
		}

		public static bool IsAvailable()
		{
			return HeyzapAds.started;
		}

		public static void Show()
		{
			Debug.Log("Ads: Heyzap shows an incentivized ad");
			listener?.Invoke(Advertisement.nextResult == ShowResult.Finished ? "incentivized_result_complete" : "incentivized_result_incomplete", "default");
		}
	}

	public static class HZVideoAd
	{
		public static bool IsAvailable()
		{
			return HeyzapAds.started;
		}

		public static void Show()
		{
			Debug.Log("Ads: Heyzap shows a video ad");
		}
	}
}
