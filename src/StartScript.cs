/*
 * Runs the launch scene. It sets the frame rate, landscape-only rotation and a camera size fitted
 * to a 1024x768 layout, starts the ad and purchase libraries, then pops in the logo. When the logo
 * tween ends, a player with a stored play count and no purchases of the ads product has a
 * one-in-four chance of seeing an interstitial; otherwise the game scene loads at once. The ad
 * path subscribes six SDK events. Failure, dismissal, close and click each lead into LoadGame,
 * which removes those subscriptions and loads the Default level.
 */
using UnityEngine;
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine.Advertisements;
using UnityEngine.Cloud.Analytics;

public class StartScript : MonoBehaviour {

	public GameObject logo;

	/// <summary>
	/// Set only on the ad path, so LoadGame knows whether there are event handlers to remove.
	/// </summary>
	private bool showAd = false;

	// Use this for initialization
	void Awake() {
		Application.targetFrameRate = 60;

		PlayerPrefs.SetInt("amazon",0);

		Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;

		// This first size, half the screen height at 100 pixels per unit, is only logged; the
		// fitted size below replaces it.
		Camera.main.orthographicSize = Screen.height/2/100f;
		
		Debug.Log("Camera Size: "+Camera.main.orthographicSize);
		Debug.Log("Screen Size: "+Screen.width+"x"+Screen.height);
		
		float targetWidth = 1024f;
		float targetHeight = 768f;
		
		// This size shows exactly 1024 pixels of width at 100 pixels per unit, which is 10.24
		// world units across. For a 2048x1536 screen it is 1024/2048*768/100 = 3.84.
		float camSize = (targetWidth/Screen.width*(Screen.height/2f)/100f);
		
		float aspect = Screen.width*1f / Screen.height*1f;
		
		// Screens wider than 4:3 would lose height with that size, so it is scaled by aspect/(4/3)
		// to keep 7.68 units of height instead. For 1920x1080 the first value 2.88 becomes
		// 2.88*1.778/1.333 = 3.84.
		if( aspect > targetWidth/targetHeight ) {
			Debug.Log("CHANGE ORTHO");
			camSize = aspect / (targetWidth/targetHeight) * camSize;
		}

		Camera.main.orthographicSize = camSize;
	}

	void Start() {
		if( Advertisement.isSupported ) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}
		else {
			Debug.Log ("Unity Ads - platform not supported");
		}

		// The purchase library is started here, before the logo tween whose callback asks it for a
		// purchase count.
		Unibiller.Initialise(null);

		PlayerPrefs.SetInt("adProvider",0);
		PlayerPrefs.SetInt("adProvider",0);
		
		logo.transform.localScale = new Vector3(0,0,1);
		// After a quarter-second delay the logo grows from zero to full size over half a second.
		// The choice between ad and game waits for this tween to finish.
		Go.to(logo.transform, .5f, new GoTweenConfig().setDelay(0.25f).scale(1).setEaseType(GoEaseType.BackOut).onComplete(delegate(AbstractGoTween c) {
			// A player with no stored plays never reaches the ad branch.
			if( PlayerPrefs.GetInt("plays") > 0 && Random.value <= 0.25f && Unibiller.GetPurchaseCount("com.zenronia.bungle.ads") == 0 ) {
				showAd = true;
				if( PlayerPrefs.GetInt("adProvider") == 0 ) {
					// These events are static on the SDK class, so the handlers would stay
					// attached after this scene's object is gone unless LoadGame removes them.
					Chartboost.didFailToLoadInterstitial += chartboostDidFailToLoadInterstitialEvent;
					Chartboost.didDismissInterstitial += chartboostDidDismissInterstitialEvent;
					Chartboost.didCloseInterstitial += chartboostDidCloseInterstitialEvent;
					Chartboost.didClickInterstitial += chartboostDidClickInterstitialEvent;
					Chartboost.didCacheInterstitial += chartboostDidCacheInterstitialEvent;
					Chartboost.didDisplayInterstitial += chartboostDidShowInterstitialEvent;
				
					CBExternal.showInterstitial(CBLocation.Default);
				}
				else if( PlayerPrefs.GetInt("adProvider") == 1 ) {
				}
			}
			else {
				LoadGame();
			}
		}));
	}
	
	// Update is called once per frame
	void Update() {
	
	}

	/// <summary>
	/// Every path out of the launch scene ends here. Removing the handlers before the level load
	/// keeps the SDK from calling into this script after its scene is gone.
	/// </summary>
	private void LoadGame() {
		if( showAd ) {
			if( PlayerPrefs.GetInt("adProvider") == 0 ) {
				Chartboost.didFailToLoadInterstitial -= chartboostDidFailToLoadInterstitialEvent;
				Chartboost.didDismissInterstitial -= chartboostDidDismissInterstitialEvent;
				Chartboost.didCloseInterstitial -= chartboostDidCloseInterstitialEvent;
				Chartboost.didClickInterstitial -= chartboostDidClickInterstitialEvent;
				Chartboost.didCacheInterstitial -= chartboostDidCacheInterstitialEvent;
				Chartboost.didDisplayInterstitial -= chartboostDidShowInterstitialEvent;
			}
			else if( PlayerPrefs.GetInt("adProvider") == 1 ) {
			}
		}

		Application.LoadLevel("Default");
	}

	private void chartboostDidFailToLoadInterstitialEvent(CBLocation location, CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadInterstitialEvent: {0} at location {1}", error, location));
		didFailToLoadInterstitialEvent();
	}
	private void chartboostDidDismissInterstitialEvent(CBLocation location) {
		Debug.Log("didDismissInterstitialEvent: " + location);
		didDismissInterstitialEvent();
	}
	private void chartboostDidCloseInterstitialEvent(CBLocation location) {
		Debug.Log("didCloseInterstitialEvent: " + location);
		didCloseInterstitialEvent();
	}
	private void chartboostDidClickInterstitialEvent(CBLocation location) {
		Debug.Log("didClickInterstitialEvent: " + location);
		didClickInterstitialEvent();
	}
	private void chartboostDidCacheInterstitialEvent(CBLocation location) {
		Debug.Log("didCacheInterstitialEvent: " + location);
		didCacheInterstitialEvent();
	}
	private void chartboostDidShowInterstitialEvent(CBLocation location) {
		Debug.Log("didShowInterstitialEvent: " + location);
		didShowInterstitialEvent();
	}

	private void AppTrackerFailed() {

	}

	private void leadboltDidFailToLoadInterstitialEvent() {
		didFailToLoadInterstitialEvent();
	}
	private void leadboltDidDismissInterstitialEvent() {
		didDismissInterstitialEvent();
	}
	private void leadboltDidCloseInterstitialEvent() {
		didCloseInterstitialEvent();
	}
	private void leadboltDidClickInterstitialEvent() {
		didClickInterstitialEvent();
	}
	private void leadboltDidCacheInterstitialEvent() {
		didCacheInterstitialEvent();
	}
	private void leadboltDidShowInterstitialEvent() {
		didShowInterstitialEvent();
	}
	
	/// <summary>
	/// Failure, dismissal, close and click each end the wait for the ad by loading the game; cache
	/// and show only log.
	/// </summary>
	private void didFailToLoadInterstitialEvent() {
		Debug.Log("INTERSTITIAL FAILED TO LOAD");
		LoadGame();
	}
	private void didDismissInterstitialEvent() {
		Debug.Log("INTERSTITIAL DISMISSED");
		LoadGame();
	}
	private void didCloseInterstitialEvent() {
		Debug.Log("INTERSTITIAL CLOSED");
		LoadGame();
	}
	private void didClickInterstitialEvent() {
		Debug.Log("INTERSTITIAL CLICKED");
		string event_name = "adClick";
		Dictionary<string,object> eventData = new Dictionary<string, object>();
		// The analytics event records the stored play count at the moment of the click.
		eventData.Add("playNum",PlayerPrefs.GetInt("plays"));
		UnityAnalytics.CustomEvent(event_name,eventData);
		
		LoadGame();
	}
	private void didCacheInterstitialEvent() {
		Debug.Log("INTERSTITIAL CACHED");
	}
	private void didShowInterstitialEvent() {
		Debug.Log("INTERSTITIAL LOADED");
	}
}
