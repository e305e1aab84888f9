// Stand-in for the Amazon GameCircle plug-in (GameCircleSocial, AGSClient): a plain stand-in written
// for this project from the game's callers, not the vendor's code. It exists only so the game's
// Amazon branch builds; nothing here turns that branch on. The service is never ready: sign-in and
// reports answer false.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCircleSocial : ISocialPlatform, ILocalUser
{
	static GameCircleSocial instance;

	public static GameCircleSocial Instance
	{
		get
		{
			if (instance == null) instance = new GameCircleSocial();
			return instance;
		}
	}

	public ILocalUser localUser { get { return this; } }
	public bool authenticated { get { return false; } }

	public void Authenticate(Action<bool> callback)
	{
		Debug.Log("GameCircle: service not ready, sign-in fails");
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

	public void ShowLeaderboardUI() { Debug.Log("GameCircle: service not ready, no leaderboards"); }
	public void ShowAchievementsUI() { Debug.Log("GameCircle: service not ready, no achievements"); }
}

public static class AGSClient
{
	public static event Action ServiceReadyEvent;
	public static event Action<string> ServiceNotReadyEvent;

	public static bool IsServiceReady() { return false; }

	public static void Init(bool playServicesIsAvailable, bool logInWithPlayServices, bool forceSignIn)
	{
		Action<string> handlers = ServiceNotReadyEvent;
		if (handlers != null) handlers("GameCircle is not available here");
	}
}
