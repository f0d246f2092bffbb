// Sign-in stand-in for Google Play Games behind Unity's Social API: sign-in always fails, the
// leaderboard and reported scores print a line.
using System;

namespace GooglePlayGames { }

namespace UnityEngine
{
	public class LocalUser
	{
		public bool authenticated;

		public void Authenticate(Action<bool> callback)
		{
			Console.WriteLine("sign-in: failed");
			callback(false);
		}
	}

	public static class Social
	{
		public static LocalUser localUser = new LocalUser();

		public static void ShowLeaderboardUI() { Console.WriteLine("leaderboard shown"); }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("score " + score + " reported to " + board);
			callback(true);
		}
	}
}
