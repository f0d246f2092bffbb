public static class GPGSIds {
	// This file was generated automatically by the Google Play Games plugin
	// DO NOT EDIT OR SUBMIT TO SOURCE CONTROL!

	public const string leaderboard_destroyed = "YOUR_DESTROYED_LEADERBOARD_ID"; // <~> Destroyed
	public const string leaderboard_level = "YOUR_LEVEL_LEADERBOARD_ID"; // <~> Level
}
