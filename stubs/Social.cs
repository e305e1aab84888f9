// Stand-in for Unity's social API (UnityEngine.Social and the UnityEngine.SocialPlatforms
// interfaces that a platform such as Google Play Games fills): a plain stand-in written for this
// project from the game's callers, not the vendor's code. Until a platform is set, Social.Active is
// a plain platform with no service behind it: never signed in, every report and sign-in answers false.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementId, double progress, Action<bool> callback);
		void ShowLeaderboardUI();
		void ShowAchievementsUI();
	}

	/// <summary>The platform Social.Active holds before any is set: no service, never signed in.</summary>
	public class NoSocialPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return false; } }

		public void Authenticate(Action<bool> callback)
		{
			Debug.Log("Social: no social platform, sign-in fails");
			if (callback != null) Engine.NextFrame(() => callback(false));
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public void ReportProgress(string achievementId, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public void ShowLeaderboardUI() { Debug.Log("Social: no social platform, no leaderboards"); }
		public void ShowAchievementsUI() { Debug.Log("Social: no social platform, no achievements"); }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static ISocialPlatform active = new NoSocialPlatform();

		public static ISocialPlatform Active
		{
			get { return active; }
			set { active = value ?? new NoSocialPlatform(); }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }
	}
}
