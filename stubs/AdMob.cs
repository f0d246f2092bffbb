// Stand-in for the AdMob ad service: nothing loads an interstitial, so one is ready only when a test
// sets `interstitialReady`; showing it prints a line and uses it up.
using System;

public static class AdMob
{
	public static bool interstitialReady;

	public static bool IsInterstitialReady() { return interstitialReady; }

	public static void ShowInterstitial()
	{
		Console.WriteLine("ad: AdMob interstitial shown");
		interstitialReady = false;
	}
}
