using UnityEngine;

/// <summary>
/// Listens for the end of every Vungle ad: puts the game audio back and pays a watched rewarded ad.
/// </summary>
public class VungleScript : MonoBehaviour {
	public static string vunglePlacementID="YOUR_VUNGLE_PLACEMENT_ID";
	// Set by ButtonController.WatchVideoCoins just after it plays a rewarded Vungle ad.
	public static bool rewardedAd=false;

	void Awake(){
		Vungle.onAdFinishedEvent += AdFinished;
	}

	void AdFinished(string placementID, AdFinishedEventArgs args){
		AudioListener.volume = 1;
		AppController.adShowing = false;
		// Reset first so one ad pays only once.
		if(rewardedAd){
			rewardedAd = false;
			if(args.IsCompletedView){
				Data.RewardedAdWatched();
			}
		}
	}
}
