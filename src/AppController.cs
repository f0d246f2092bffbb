/// <summary>
/// App-wide state shared between scenes.
/// </summary>
public static class AppController {
	// Set while a Vungle rewarded ad plays; VungleScript clears it when the ad ends.
	public static bool adShowing=false;
}
