// Stand-in for the Chartboost ad service: caching an interstitial makes one ready, showing it uses it
// up; each prints a line. A test can set `interstitialCached`.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation GameLoopEnd = new CBLocation();
	}

	public static class Chartboost
	{
		public static bool interstitialCached;

		public static bool hasInterstitial(CBLocation location) { return interstitialCached; }

		public static void cacheInterstitial(CBLocation location)
		{
			Console.WriteLine("ad: Chartboost interstitial cached");
			interstitialCached = true;
		}

		public static void showInterstitial(CBLocation location)
		{
			Console.WriteLine("ad: Chartboost interstitial shown");
			interstitialCached = false;
		}
	}
}
