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

		// Each raise reads the event into a local first, so handlers may unsubscribe while it runs.
		internal static void Cached(bool moreApps, CBLocation location)
		{
			Action<CBLocation> handlers = moreApps ? didCacheMoreApps : didCacheInterstitial;
			if (handlers != null) handlers(location);
		}

		internal static void Displayed(bool moreApps, CBLocation location)
		{
			Action<CBLocation> handlers = moreApps ? didDisplayMoreApps : didDisplayInterstitial;
			if (handlers != null) handlers(location);
		}

		internal static void Dismissed(bool moreApps, CBLocation location)
		{
			Action<CBLocation> handlers = moreApps ? didDismissMoreApps : didDismissInterstitial;
			if (handlers != null) handlers(location);
		}

		internal static void Closed(bool moreApps, CBLocation location)
		{
			Action<CBLocation> handlers = moreApps ? didCloseMoreApps : didCloseInterstitial;
			if (handlers != null) handlers(location);
		}
	}

	public static class CBExternal
	{
		public static void cacheInterstitial(CBLocation location) { Cache(false, location); }
		public static void showInterstitial(CBLocation location) { Show(false, location); }
		public static void cacheMoreApps(CBLocation location) { Cache(true, location); }
		public static void showMoreApps(CBLocation location) { Show(true, location); }

		static string Kind(bool moreApps) { return moreApps ? "more apps" : "interstitial"; }

		static void Cache(bool moreApps, CBLocation location)
		{
			Debug.Log("Chartboost: caches the " + Kind(moreApps) + " at " + location);
			Engine.NextFrame(() => Chartboost.Cached(moreApps, location));
		}

		static void Show(bool moreApps, CBLocation location)
		{
			Debug.Log("Chartboost: shows the " + Kind(moreApps) + " at " + location);
			Engine.NextFrame(() => {
				Chartboost.Displayed(moreApps, location);
				Engine.NextFrame(() => {
					Debug.Log("Chartboost: the " + Kind(moreApps) + " at " + location + " is closed");
					Chartboost.Dismissed(moreApps, location);
					Chartboost.Closed(moreApps, location);
				});
			});
		}
	}
}
