// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): a plain stand-in written for this
// project from the game's callers, not the vendor's code. No ad is fetched; a shown ad is printed
// and, on the next frame, reported as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool initialised;

		public static bool isSupported { get { return true; } }

		public static bool allowPrecache { get; set; }

		public static void Initialize(string appId, bool testMode)
		{
			initialised = true;
			Debug.Log("Unity Ads: initialised for game " + appId + (testMode ? " (test mode)" : "") + (allowPrecache ? ", precaching" : ""));
		}

		public static bool isReady()
		{
			return initialised;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			string zone = string.IsNullOrEmpty(zoneId) ? "the default zone" : "zone " + zoneId;
			ShowResult result = initialised ? ShowResult.Finished : ShowResult.Failed;
			if (initialised) {
				Debug.Log("Unity Ads: shows an ad in " + zone + (options != null && options.pause ? ", game paused" : ""));
			} else {
				Debug.Log("Unity Ads: cannot show an ad in " + zone + ", not initialised");
			}
			Action<ShowResult> callback = options == null ? null : options.resultCallback;
			Engine.NextFrame(() => {
				Debug.Log("Unity Ads: ad in " + zone + " " + result);
				if (callback != null) callback(result);
			});
		}
	}
}
