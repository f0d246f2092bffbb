/// <summary>
/// Store links; replace the placeholders with the game's own before release.
/// </summary>
public static class AdsIds {
	public const string reviewUrl = "market://details?id=YOUR_PACKAGE_NAME";
	public const string moreGames = "market://search?q=pub:YOUR_PUBLISHER_NAME";
}
