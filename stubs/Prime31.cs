// Stand-in for Prime31's Twitter plug-in (TwitterCombo, TwitterManager) and its Utils.logObject: a
// plain stand-in written for this project from the game's callers, not the vendor's code. Nothing
// reaches Twitter: the login dialog signs in on the next frame and raises loginSucceededEvent; a
// status update is printed with whether its image file exists.
using System;
using System.IO;
using UnityEngine;

namespace Prime31
{
	public static class TwitterManager
	{
		public static event Action<string> loginSucceededEvent;

		internal static void LoginSucceeded(string username)
		{
			Action<string> handlers = loginSucceededEvent;
			if (handlers != null) handlers(username);
		}
	}

	public static class TwitterCombo
	{
		static bool dialogShown;
		static string username;

		public static void init(string consumerKey, string consumerSecret)
		{
			Debug.Log("Twitter: initialised with consumer key " + consumerKey);
		}

		public static void showLoginDialog()
		{
			if (dialogShown) return;
			dialogShown = true;
			Debug.Log("Twitter: login dialog shown");
			Engine.NextFrame(() => {
				dialogShown = false;
				username = "player";
				Debug.Log("Twitter: logged in as " + username);
				TwitterManager.LoginSucceeded(username);
			});
		}

		public static bool isLoggedIn()
		{
			return username != null;
		}

		public static void postStatusUpdate(string status, string pathToImage)
		{
			if (username == null) {
				Debug.Log("Twitter: status not posted, not logged in: " + status);
				return;
			}
			bool hasImage = !string.IsNullOrEmpty(pathToImage) && File.Exists(pathToImage);
			Debug.Log("Twitter: @" + username + " posts \"" + status + "\" "
				+ (hasImage ? "with image " + pathToImage : "without image (no file at " + pathToImage + ")"));
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(obj);
		}
	}
}
