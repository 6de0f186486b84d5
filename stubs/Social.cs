// Stand-in for the engine's sign-in and leaderboard service (UnityEngine.Social): not rebuilt.
// The local player signs in at once; what a player would see is printed and no score is kept.
using System;

namespace UnityEngine {
	public static class Social {
		public static readonly LocalUser localUser = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Console.WriteLine("leaderboard " + board + ": score " + score + " reported");
			callback(true);
		}

		public static void ShowLeaderboardUI() { Console.WriteLine("leaderboard shown"); }
	}

	public class LocalUser {
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			Console.WriteLine("signed in");
			callback(true);
		}
	}
}
