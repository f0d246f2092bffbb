/// <summary>
/// Rewards shared by every ad network.
/// </summary>
public static class Data {
	/// <summary>
	/// Called once for each fully watched rewarded video.
	/// </summary>
	public static void RewardedAdWatched(){
		ButtonController.UpdateCoins(100);
	}
}
