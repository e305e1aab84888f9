// Stand-in for the Chartboost ad plug-in (ChartboostSDK): a plain stand-in written for this project
// from the game's callers, not the vendor's code. No ad is fetched. A cache raises the cached event
// on the next frame; a show raises display on the next frame, then dismiss and close on the one after,
// as a player closing the ad at once.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		readonly string locationName;

		CBLocation(string name) { locationName = name; }

		public override string ToString() { return locationName; }
	}

	public enum CBImpressionError { NoAdFound }

	public static class Chartboost
	{
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;

		public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
		public static event Action<CBLocation> didDismissMoreApps;
		public static event Action<CBLocation> didCloseMoreApps;
		public static event Action<CBLocation> didClickMoreApps;
		public static event Action<CBLocation> didCacheMoreApps;
		public static event Action<CBLocation> didDisplayMoreApps;

		static string Kind(bool moreApps) { return moreApps ? "more apps" : "interstitial"; }

		internal static void Cache(bool moreApps, CBLocation location)
		{
			Debug.Log("Chartboost: caches the " + Kind(moreApps) + " at " + location);
			Engine.NextFrame(() => Raise(moreApps ? didCacheMoreApps : didCacheInterstitial, location));
		}

		internal static void Show(bool moreApps, CBLocation location)
		{
			Debug.Log("Chartboost: shows the " + Kind(moreApps) + " at " + location);
			Engine.NextFrame(() => {
				Raise(moreApps ? didDisplayMoreApps : didDisplayInterstitial, location);
				Engine.NextFrame(() => {
					Debug.Log("Chartboost: the " + Kind(moreApps) + " at " + location + " is closed");
					Raise(moreApps ? didDismissMoreApps : didDismissInterstitial, location);
					Raise(moreApps ? didCloseMoreApps : didCloseInterstitial, location);
				});
			});
		}

		// The event is read when it is raised, and handed in as a copy, so handlers may unsubscribe
		// while it runs.
		static void Raise(Action<CBLocation> handlers, CBLocation location)
		{
			if (handlers != null) handlers(location);
		}
	}

	public static class CBExternal
	{
		public static void cacheInterstitial(CBLocation location) { Chartboost.Cache(false, location); }
		public static void showInterstitial(CBLocation location) { Chartboost.Show(false, location); }
		public static void cacheMoreApps(CBLocation location) { Chartboost.Cache(true, location); }
		public static void showMoreApps(CBLocation location) { Chartboost.Show(true, location); }
	}
}
