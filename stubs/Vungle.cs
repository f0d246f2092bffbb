// Stand-in for the Vungle ad service: a played ad prints a line and ends at the next frame, watched to
// the end, through onAdFinishedEvent. A test can set `advertAvailable`.
using System;
using UnityEngine;

public class AdFinishedEventArgs
{
	public bool IsCompletedView;
}

public static class Vungle
{
	public static bool advertAvailable = true;
	public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

	public static bool isAdvertAvailable(string placementID) { return advertAvailable; }

	public static void playAd(string placementID)
	{
		Console.WriteLine("ad: Vungle " + placementID + " shown");
		PlayerLoop.nextFrame.Add(() => onAdFinishedEvent?.Invoke(placementID, new AdFinishedEventArgs { IsCompletedView = true }));
	}
}
