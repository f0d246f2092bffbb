// Stand-in for the AppLovin ad service: preloading an interstitial makes one ready, showing it uses it
// up; each prints a line. A test can set `interstitialPreloaded` and `incentReady`.
using System;

public static class AppLovin
{
	public static bool interstitialPreloaded, incentReady;

	public static bool HasPreloadedInterstitial() { return interstitialPreloaded; }
	public static bool IsIncentInterstitialReady() { return incentReady; }

	public static void PreloadInterstitial()
	{
		Console.WriteLine("ad: AppLovin interstitial preloaded");
		interstitialPreloaded = true;
	}

	public static void ShowInterstitial()
	{
		Console.WriteLine("ad: AppLovin interstitial shown");
		interstitialPreloaded = false;
	}

	public static void ShowRewardedInterstitial()
	{
		Console.WriteLine("ad: AppLovin rewarded interstitial shown");
		incentReady = false;
	}
}
