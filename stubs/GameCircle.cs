// Stand-in for the Amazon GameCircle plug-in (GameCircleSocial, AGSClient): a plain stand-in written
// for this project from the game's callers, not the vendor's code. It exists only so the game's
// Amazon branch builds; nothing here turns that branch on. The service is never ready: sign-in and
// reports answer false.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>GameCircle's platform: no service here, so it is the plain platform with none behind it.</summary>
public class GameCircleSocial : NoSocialPlatform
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
