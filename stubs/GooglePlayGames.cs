// Stand-in for the Google Play Games plug-in (GooglePlayGames.PlayGamesPlatform): a plain stand-in
// written for this project from the game's callers, not the vendor's code. Sign-in succeeds, answering
// on the next frame as the real dialog does. Reported scores and achievement progress are kept in
// memory for the run, and the leaderboard and achievement screens print what was reported.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	/// <summary>
	/// Sign-in never fails and needs no account or network, unlike the real plug-in, whose sign-in
	/// can report false. Calls made while a sign-in is pending join the same list and all get true
	/// on the next frame; a call after that starts a new one-frame sign-in.
	/// </summary>
	public class PlayGamesPlatform : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			internal bool signedIn;
			internal List<Action<bool>> waiting;

			public bool authenticated { get { return signedIn; } }

			public void Authenticate(Action<bool> callback)
			{
				if (waiting == null) {
					waiting = new List<Action<bool>>();
					Log("sign-in dialog shown");
					Engine.NextFrame(() => {
						List<Action<bool>> answer = waiting;
						waiting = null;
						signedIn = true;
						Debug.Log("Google Play Games: signed in");
						foreach (Action<bool> c in answer) c(true);
					});
				}
				if (callback != null) waiting.Add(callback);
			}
		}

		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled { get; set; }

		readonly LocalUser user = new LocalUser();
		readonly SortedDictionary<string, List<long>> scores = new SortedDictionary<string, List<long>>(StringComparer.Ordinal);
		readonly SortedDictionary<string, double> achievements = new SortedDictionary<string, double>(StringComparer.Ordinal);

		PlayGamesPlatform() { }

		/// <summary>Makes the platform (once; later calls reuse it) and sets it as Social.Active.</summary>
		public static PlayGamesPlatform Activate()
		{
			if (instance == null) instance = new PlayGamesPlatform();
			Social.Active = instance;
			Log("activated");
			return instance;
		}

		static void Log(string text)
		{
			if (DebugLogEnabled) Debug.Log("Google Play Games: " + text);
		}

		public ILocalUser localUser { get { return user; } }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.signedIn && !string.IsNullOrEmpty(board);
			if (ok) {
				List<long> list;
				if (!scores.TryGetValue(board, out list)) {
					list = new List<long>();
					scores[board] = list;
				}
				list.Add(score);
			}
			// A true answer only means signed in with a board name given. No service is asked, so
			// nothing here can refuse a score the way a real leaderboard can.
			Debug.Log("Google Play Games: score " + score + " on " + Name(board) + (ok ? " reported" : " not reported (" + (user.signedIn ? "no board" : "not signed in") + ")"));
			if (callback != null) callback(ok);
		}

		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			bool ok = user.signedIn && !string.IsNullOrEmpty(achievementId);
			if (ok) {
				double before;
				achievements.TryGetValue(achievementId, out before);
				achievements[achievementId] = Math.Max(before, progress);
			}
			Debug.Log("Google Play Games: achievement " + Name(achievementId) + " at " + Percent(progress) + (ok ? " reported" : " not reported (" + (user.signedIn ? "no id" : "not signed in") + ")"));
			if (callback != null) callback(ok);
		}

		public void ShowLeaderboardUI()
		{
			if (!SignedInToShow("leaderboards")) return;
			if (scores.Count == 0) Debug.Log("Google Play Games: leaderboards: no scores reported");
			foreach (string board in scores.Keys) PrintBoard(board);
		}

		public void ShowLeaderboardUI(string board)
		{
			if (!SignedInToShow("leaderboard " + Name(board))) return;
			PrintBoard(board);
		}

		public void ShowAchievementsUI()
		{
			if (!SignedInToShow("achievements")) return;
			if (achievements.Count == 0) Debug.Log("Google Play Games: achievements: none reported");
			foreach (KeyValuePair<string, double> a in achievements) {
				Debug.Log("Google Play Games: achievement " + a.Key + " " + Percent(a.Value) + (a.Value >= 100.0 ? " (unlocked)" : ""));
			}
		}

		bool SignedInToShow(string what)
		{
			if (user.signedIn) return true;
			Debug.Log("Google Play Games: cannot show " + what + ", not signed in");
			return false;
		}

		void PrintBoard(string board)
		{
			List<long> list;
			if (board == null || !scores.TryGetValue(board, out list)) {
				Debug.Log("Google Play Games: leaderboard " + Name(board) + ": no scores reported");
				return;
			}
			long best = long.MinValue;
			foreach (long s in list) best = Math.Max(best, s);
			Debug.Log("Google Play Games: leaderboard " + board + ": best " + best + " (reported: " + string.Join(", ", list) + ")");
		}

		static string Name(string id) { return string.IsNullOrEmpty(id) ? "(none)" : id; }

		static string Percent(double progress) { return progress.ToString("0.##", CultureInfo.InvariantCulture) + "%"; }
	}
}
