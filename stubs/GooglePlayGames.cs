// Stand-in for the Google Play Games plug-in: no sign-in service. Authenticating signs the local user in,
// and the best score reported to each leaderboard is kept for this run of the program.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();
		bool authenticated;
		Dictionary<string, long> best = new Dictionary<string, long>();

		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}
		public ILocalUser localUser => this;
		public void Authenticate(Action<bool> callback) {
			authenticated = true;
			Console.WriteLine("signed in");
			callback(true);
		}
		public bool IsAuthenticated() {
			return authenticated;
		}
		public void ReportScore(long score, string board, Action<bool> callback) {
			if (authenticated) {
				best[board] = Math.Max(score, best.GetValueOrDefault(board));
			}
			callback(authenticated);
		}
		public void ShowLeaderboardUI(string board) {
			Console.WriteLine("leaderboard " + board + ": best " + best.GetValueOrDefault(board));
		}
	}
}
