// Stand-in for the Amazon mobile ads plug-in (EasyAmazonAdsManager): a plain stand-in written for
// this project from the game's callers, not the vendor's code. There is no Amazon ad service here:
// Init raises onFailedToInit, and no interstitial ever loads.
using System;
using UnityEngine;

public enum AmazonBannerSize { sizeAuto }

public enum AmazonBannerPlacement { placementTop }

public class AmazonAdProperties
{
	public string adType;
	public bool canExpand;
	public bool canPlayAudio;
	public bool canPlayVideo;
}

public static class EasyAmazonAdsManager
{
	public static event Action<string> onInit;
	public static event Action<string> onFailedToInit;
	public static event Action<AmazonAdProperties> onInterstitialLoaded;
	public static event Action<string> onInterstitialFailedToLoad;
	public static event Action onInterstitialDismissed;

	/// <summary>Kept by the game's handlers.</summary>
	public static bool isInterstitialCached;

	public static void Init(string appKey, AmazonBannerSize size, AmazonBannerPlacement placement, bool testMode, bool logging)
	{
		Debug.Log("Amazon Ads: init with key " + appKey + " (" + size + ", " + placement + ")");
		Action<string> handlers = onFailedToInit;
		if (handlers != null) handlers("no Amazon ad service on this platform");
	}

	public static void CacheInterstitial(bool testMode)
	{
		Action<string> handlers = onInterstitialFailedToLoad;
		if (handlers != null) handlers("no Amazon ad service on this platform");
	}

	public static void ShowInterstitial(bool testMode)
	{
		Debug.Log("Amazon Ads: no interstitial loaded, nothing shown");
		Action<string> handlers = onInterstitialFailedToLoad;
		if (handlers != null) handlers("no interstitial loaded");
	}
}
