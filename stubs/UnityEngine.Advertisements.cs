// Stand-in for the Unity Ads service: no ad is fetched; a shown ad prints a line and, when rewarded,
// reports itself watched to the end. A test can set `ready`.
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
		public static bool ready = true;

		public static bool IsReady(string placementId = null) { return ready; }

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			Console.WriteLine("ad: Unity Ads " + (placementId ?? "interstitial") + " shown");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
