using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;
using System.IO;
using ChartboostSDK;
using Prime31;
using SimpleJSON;

/// <summary>
/// One script serves every menu button. The function flags choose its role, and in Start and
/// CheckTouch only the first true flag in each else-if chain takes effect.
/// </summary>
public class MenuGameButtonScript : MonoBehaviour
{
	//Script References
	public GameScript gameScript;
	public MenuPauseScript menuPauseScript;
	public MenuContinueScript menuContinueScript;
	public MenuGameOverScript menuGameOverScript;
	public SoundScript soundScript;
	
	//Function Triggers
	public bool functionPauseGame;
	public bool functionReplayGame;
	public bool functionExitGame;
	public bool functionResetGame;
	public bool functionLeaderboard;
	public bool functionAchievements;
	public bool functionLogIn;
	public bool functionFacebook;
	public bool functionTwitter;
	public bool functionMoreGames;
	public bool functionStoreNoAds;
	public bool functionSoundToggle;
	public bool functionMusicToggle;
	public bool functionContinueYes;
	public bool functionContinueNo;
	public bool isGameOver;
	
	//Text Mesh References
	public TextMesh textMesh;
	public TextMesh textMeshDropshadow;
	
	//Sprite Changes
	public Sprite altSprite;
	public Sprite altSprite2;
	
	//Other Stuff
	private bool canClick;
	private bool hasPosted;
	/// <summary>
	/// Starting value: the first tap is allowed 0.5 s after Start. After each tap, clickTimerMax
	/// sets the wait.
	/// </summary>
	private float clickTimer = 0.5f;
	private float clickTimerMax = 0.25f;
	private float scaleUp = 1.25f;
	private float scaleDown = 1.0f;
	private string screenshotFilename = "bungleScreenshot.png";
		
	//Initialization
	void Start ()
	{
		//Scale (only for iOS iPads)
		if (gameObject.transform.localScale.x > 0.0f)
		{
			// The authored scale is read before Start may set it to zero on the game over screen.
			// This keeps the bounce returning to the real size. For example, an authored 0.8 gives
			// scaleUp 1.0. With a zero or negative x scale, the defaults 1.0 and 1.25 remain.
			scaleDown = gameObject.transform.localScale.x;
			scaleUp = scaleDown * 1.25f;
		}
		
		//Set up the specific platform stuff
		if (functionFacebook)
		{
			FB.Init(FacebookSetInit, FacebookOnHideUnity);
		}
		else if (functionTwitter)
		{
			TwitterManager.loginSucceededEvent += TwitterLoginSucceeded;
			TwitterCombo.init("TWITTER_CONSUMER_KEY", "TWITTER_CONSUMER_SECRET");
		}
		else if (functionSoundToggle)
		{
			SetSoundButton();
		}
		else if (functionMusicToggle)
		{
			SetMusicButton();
		}
		
		//Start up the ads, etc., but don't muck with stuff when we're at the game over screen
		if (functionExitGame && !isGameOver)
		{
			//Setting up doExit so we can exit the game after getting screenshot
			PlayerPrefs.SetInt("doExit", 0);
		}
		
		if (functionExitGame || functionMoreGames)
		{
			// Chartboost serves both the exit interstitial and the more games view, each wired in
			// EnableChartboost by role.
			EnableChartboost();
			
			if (functionExitGame)
			{
				EnableLeadbolt();
			}
		}
		
		if (functionExitGame)
		{			
			EnableAmazonAds();
			EnableAdMob();
		}
		
		//Check for Google Play Services purchase of add removal
		if (functionStoreNoAds)
		{
			Unibiller.onBillerReady += onBillerReady;
			Unibiller.onTransactionsRestored += onTransactionsRestored;
			Unibiller.onPurchaseCancelled += onCancelled;
			Unibiller.onPurchaseFailed += onFailed;
			Unibiller.onPurchaseCompleteEvent += onPurchased;
	
			CheckStoreHide();	
		}
		
		//Prevent you from tapping the replay button before entering, since it is present on the GameOver screen but hidden
		if (isGameOver)
		{
			// This must stay after the scale read above, or scaleDown would become 0 and the
			// button would shrink away after each tap.
			transform.localScale = new Vector3(0.0f,0.0f,0.0f);
		}
		
		//Use alternate sprite if using Amazon
		if (PlayerPrefs.GetInt("amazon") == 1)
		{
			// With Amazon, leaderboard, achievements and login buttons use the alternate sprite.
			if (functionLeaderboard || functionAchievements || functionLogIn)
			{
				gameObject.GetComponent<SpriteRenderer>().sprite = altSprite;
			}
		}
	}
	
	//Callback for facebook authentication
	void FacebookAuthCallback(FBResult result)
	{
		if (FB.IsLoggedIn)
	    {
	    	Debug.Log("FACEBOOK LOGGED IN AS: " + FB.UserId);
	        FacebookPostImage();
	    }
	    else
	    {
	    	Debug.Log("FACEBOOK: User cancelled login");
	    }
	}
	
	void FacebookImageCallback(FBResult result)
	{
		Debug.Log("FACEBOOK IMAGE CALLBACK: " + result.Text);
		
		JSONNode idStuff = JSON.Parse(result.Text);
		string imageLink = "https://www.facebook.com/photo.php?fbid=" + (string)idStuff["id"];
		
		Facebook.FacebookDelegate callback = FacebookFeedCallback;
		
		FB.Feed("", imageLink, "Bungle!", "I just scored " + gameScript.ScoreGet() + " in Bungle!", "", "", "", "Download Bungle now for free!", "http://www.game-site.example/", "", null, callback);
	}
	
	void FacebookFeedCallback(FBResult result)
	{
		Debug.Log("FACEBOOK FEED CALLBACK: " + result.Text);
		
		FacebookComplete();
	}
	
	void FacebookComplete()
	{
		// Facebook and Twitter sharing both increment goal 7, so either share counts toward the
		// same unlock. The popup uses the same index.
		gameScript.goalManagerScript.ExtraGoalIncrement(7,0,1);
		
		if (gameScript.goalManagerScript.ExtraJobCheckUnlock(7))
		{
			//Analytics - RabbitJob
			string myEventName = "unlockJob";
			
			Dictionary<string, object> eventData = new Dictionary<string, object>();
			eventData.Add("playNum", PlayerPrefs.GetInt("plays"));
			eventData.Add("extraUnlock", 7);
			
			UnityAnalytics.CustomEvent(myEventName, eventData);
			
			menuGameOverScript.ShowUnlockPopup(0.0f, menuGameOverScript.gameScript.goalManagerScript.goalExtraName[7], menuGameOverScript.gameScript.playerScript.bodiesExtra[7]);
		}
		
		//Analytics
		string myEventName2 = "facebookShare";
		
		Dictionary<string, object> eventData2 = new Dictionary<string, object>();
		eventData2.Add("playNum", PlayerPrefs.GetInt("plays"));
		
		//Post the event to the cloud
		UnityAnalytics.CustomEvent(myEventName2, eventData2);
		
		//Cool little shutdown animation and enable the Facebook thank you message
		Go.to(gameObject.transform, 0.35f, new GoTweenConfig()
			.scale(0.0f)
			.setEaseType(GoEaseType.BackIn)
			.onComplete(c => {
								// The button is deactivated only after it has shrunk. The thanks
								// message starts at zero scale and grows to 0.05.
								gameObject.SetActive(false);
			
								menuGameOverScript.facebookThanks.gameObject.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
								menuGameOverScript.facebookThanks.gameObject.SetActive(true);
			
								Go.to(menuGameOverScript.facebookThanks.gameObject.transform, 0.35f, new GoTweenConfig()
									.scale(0.05f)
									.setEaseType(GoEaseType.BackOut));
							}));
	}
	
	void FacebookSetInit()
	{
		Debug.Log("FACEBOOK INIT");
    }
	
	void FacebookOnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			Debug.Log("FACEBOOK PAUSE");
			// The game is frozen while the Facebook dialog covers it. Returning always sets scale
			// 1.0, whatever it was before.
			Time.timeScale = 0.0f;
		}
		else
		{
			Debug.Log("FACEBOOK UNPAUSE");
			Time.timeScale = 1.0f;
		}
	}
	
	void FacebookPostImage()
	{
		if (hasPosted == false)
		{
			// The flag is set before the file check, so one attempt is allowed per button
			// instance, even when the screenshot is missing.
			hasPosted = true;
			
			string screenshotFilePath = Application.persistentDataPath + "/" + screenshotFilename;
			
			if (File.Exists(screenshotFilePath) == false)
			{
				Debug.LogError("there is no screenshot avaialable at path: " + screenshotFilePath);
				return;
			}

			byte[] imageContents = File.ReadAllBytes(screenshotFilePath);

			WWWForm wwwForm = new WWWForm();
			wwwForm.AddField("link", "http://www.game-site.example");
			wwwForm.AddBinaryData("image", imageContents);
			
			//Prevent clicks while trying to post image
			clickTimer = 5.0f;
				
	
			//Post the image
			FB.API("me/photos", Facebook.HttpMethod.POST, FacebookImageCallback, wwwForm);
		}
	}
	
	// The Twitter and Amazon ad events are static: a button of an earlier scene would otherwise
	// still take them.
	void OnDestroy()
	{
		TwitterManager.loginSucceededEvent -= TwitterLoginSucceeded;
		EasyAmazonAdsManager.onInit -= OnInit;
		EasyAmazonAdsManager.onFailedToInit -= OnFailedToInit;
		EasyAmazonAdsManager.onInterstitialLoaded -= OnInterstitialLoaded;
		EasyAmazonAdsManager.onInterstitialFailedToLoad -= OnInterstitialFailedToLoad;
		EasyAmazonAdsManager.onInterstitialDismissed -= OnInterstitialDismissed;
	}
	
	void TwitterLoginSucceeded(string username)
	{		
		// Marks a completed login, so later taps post directly instead of showing the dialog.
		PlayerPrefs.SetInt("twitterLogIn", 1);
		
		TwitterPostImage();
	}
	
	void TwitterPostImage()
	{		
		if (hasPosted == false)
		{
			hasPosted = true;
			
			string screenshotFilePath = Application.persistentDataPath + "/" + screenshotFilename;
			
			bool done = false;
			
			if (!done)
			{
				TwitterCombo.postStatusUpdate("I just scored " + gameScript.ScoreGet() + " in Bungle! Check it out! @GameAccount http://www.game-site.example/", screenshotFilePath);
			}
			
			// TwitterThanks runs directly after the post call is made, with no callback on the
			// result.
			TwitterThanks();
		}
	}
	
	//Update
	void Update ()
	{
		//Disallow clicks unless no ad is present
		if ((!isGameOver) || (isGameOver && !menuGameOverScript.adActive))
		{
			//Countdown for repeat clicking (bugged on some devices if we didn't do this)
			if (canClick == false)
			{
				// The countdown only runs while canClick is false. The first tap is allowed 0.5 s
				// after Start, and later taps 0.25 s after the previous one. A larger value set
				// elsewhere, such as 5.0 after sharing, only lengthens the wait when clicks are
				// currently blocked.
				clickTimer -= Time.deltaTime;
			
				if (clickTimer <= 0.0f)
				{
					canClick = true;
					clickTimer = clickTimerMax;
				}
			}
			
			// Only an exact single touch counts. Two or more fingers do nothing.
			if (Input.touchCount == 1) // user is touching the screen with a single touch
			{
				Vector3 wp = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				CheckTouch(wp);
			}
		}
	}
	
	//ENABLE CHARTBOOST - Sets up interstitial ads
	void EnableChartboost()
	{
		
		//Enable Chartboost event receiving
		bool haveKeys = true;
		
		//Hardcoded based on how I made the game executable, iOS is fine as is, varies for Android depending on platform
		if (haveKeys)
		{
			if (functionExitGame)
			{
				//We are the exit game button, so just enable interstitials
				if (PlayerPrefs.GetInt("adProvider") == 0)
				{
					Chartboost.didFailToLoadInterstitial += chartboostDidFailToLoadInterstitialEvent;
					Chartboost.didDismissInterstitial += chartboostDidDismissInterstitialEvent;
					Chartboost.didCloseInterstitial += chartboostDidCloseInterstitialEvent;
					Chartboost.didClickInterstitial += chartboostDidClickInterstitialEvent;
					Chartboost.didCacheInterstitial += chartboostDidCacheInterstitialEvent;
					Chartboost.didDisplayInterstitial += chartboostDidShowInterstitialEvent;
					
					//Pre-cache it
					CBExternal.cacheInterstitial(CBLocation.Default);	
				}
			
			}
			else if (functionMoreGames)
			{
				//We are the more games button, so just enable store
				Chartboost.didFailToLoadMoreApps += didFailToLoadMoreAppsEvent;
				Chartboost.didDismissMoreApps += didDismissMoreAppsEvent;
				Chartboost.didCloseMoreApps += didCloseMoreAppsEvent;
				Chartboost.didClickMoreApps += didClickMoreAppsEvent;
				Chartboost.didCacheMoreApps += didCacheMoreAppsEvent;
				Chartboost.didDisplayMoreApps += didShowMoreAppsEvent;
			}
		}
	}
	
	//ENABLE LEADBOLT - Sets up interstitial ads
	void EnableLeadbolt()
	{
		if (PlayerPrefs.GetInt("adProvider") == 1)
		{
		}
	}
	
	void EnableAmazonAds()
	{
		EasyAmazonAdsManager.onInit += OnInit;
		EasyAmazonAdsManager.onFailedToInit += OnFailedToInit;
		EasyAmazonAdsManager.onInterstitialLoaded += OnInterstitialLoaded;
		EasyAmazonAdsManager.onInterstitialFailedToLoad += OnInterstitialFailedToLoad;
		EasyAmazonAdsManager.onInterstitialDismissed += OnInterstitialDismissed;
		
		bool useTest = false;
		bool useTestTwo = false;
		
		EasyAmazonAdsManager.Init("AMAZON_APP_KEY", AmazonBannerSize.sizeAuto, AmazonBannerPlacement.placementTop, useTest, useTestTwo);
	}
	
	public void EnableAdMob()
	{	
	}
	
	private void completionHandler(string error, object result)
	{
		Debug.Log("PRIME31 LOG -  Error: " + error + " - Result: " + result);
	
		if (error != null)
		{
			Debug.LogError(error);
		}
		else
		{
			Utils.logObject(result);
		}
	}
	
	//Checks which menu was touched
	void CheckTouch(Vector3 wp)
	{
		if (canClick)
		{
			Vector2 touchPos = new Vector2(wp.x, wp.y);
			
			// The action fires only when this button's collider is the one OverlapPoint returns at
			// the touch point. The z value of the world point is dropped.
			if (collider2D == Physics2D.OverlapPoint(touchPos))
			{
				//We no longer click multiple times because of the tap delay
				canClick = false;
				
				//Bounce up and down
				GoTween touchUp = new GoTween(gameObject.transform, 0.05f, new GoTweenConfig().scale(scaleUp));
				GoTween touchDown = new GoTween(gameObject.transform, 0.05f, new GoTweenConfig().scale(scaleDown));
				
				GoTweenChain tweenChain = new GoTweenChain();
				
				tweenChain.append(touchUp).append(touchDown).setOnCompleteHandler(c => {
					
				//Do whatever we need to do	
				if (functionPauseGame)
				{
					//Pause the game
					PauseGame();
				}
				else if (functionExitGame)
				{
					//Exit the game and the app
					if (isGameOver || Unibiller.GetPurchaseCount("com.zenronia.bungle.ads") > 0)
					{
						ExitGame();
					}
					else
					{
						//Increment our add counter to allow "no ad" for some time period
						PlayerPrefs.SetInt("doExit", 1);
						PlayerPrefs.SetInt("adnum", PlayerPrefs.GetInt("adnum") + 1);
						
						// The exit counter spreads exit taps between the two networks. With adnum
						// 1 and 2 the Amazon interstitial shows, with 3 Chartboost, with 4 and 5
						// Amazon, with 6 Chartboost, and so on. Chartboost also shows whenever the
						// Amazon flag is off or no Amazon interstitial is cached.
						if ((PlayerPrefs.GetInt("adnum") % 3 != 0) && PlayerPrefs.GetInt("amazon") == 1 && EasyAmazonAdsManager.isInterstitialCached)	
						{
							EasyAmazonAdsManager.ShowInterstitial(false);
						}
						else
						{
							//Default chartboost interstitial until we don't display it anymore
							CBExternal.showInterstitial(CBLocation.Default);
						}
					}
				}
				else if (functionReplayGame)
				{
					//Destroy all out tweens (sigh, no leaks)
					DestroyTweens();
					
					//Bungle
					PlayerPrefs.SetInt("menu", 1);
					PlayerPrefs.SetInt("game", 1);
					// Time.timeScale is global and survives LoadLevel. It is reset here because a
					// pause or the Facebook dialog may have left it at 0.
					Time.timeScale = 1.0f;
					
					//Start game
					Application.LoadLevel("Default");
				}
				else if (functionResetGame)
				{
					DestroyTweens();
					
					//Destroy all data
					PlayerPrefs.DeleteAll();
					Time.timeScale = 1.0f;
					
					Application.LoadLevel("Default");
				}
				else if (functionLeaderboard)
				{
					if (Social.Active.localUser.authenticated)
					{	
						// playmode 0, 1 and 2 select the classic, pro and six sigma boards. With
						// Amazon, or any other playmode value, the general leaderboard UI is shown
						// instead.
						switch (PlayerPrefs.GetInt("playmode"))
						{
							
							case 0:
									if (PlayerPrefs.GetInt("amazon") == 1)
									{
										Social.Active.ShowLeaderboardUI();
									}
									else
									{
										((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI("CgkI1fTrrf0bEAIQAA");
									}
									break;
							case 1:
									if (PlayerPrefs.GetInt("amazon") == 1)
									{
										Social.Active.ShowLeaderboardUI();
									}
									else
									{
										((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI("CgkI1fTrrf0bEAIQEA");
									}
									break;
							case 2:
									if (PlayerPrefs.GetInt("amazon") == 1)
									{
										Social.Active.ShowLeaderboardUI();
									}
									else
									{
										((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI("CgkI1fTrrf0bEAIQEQ");
									}
									break;
							default:
								Social.Active.ShowLeaderboardUI();
								break;
						};
					}
					else
					{
						SocialLogin();
					}
				}
				else if (functionAchievements)
				{
					if (Social.Active.localUser.authenticated)
					{
						Social.Active.ShowAchievementsUI();
					}
					else
					{
						SocialLogin();	
					}
				}
				else if (functionLogIn)
				{
					SocialLogin();
				}
				else if (functionFacebook)
				{
					if (FB.IsInitialized)
					{
						if (!FB.IsLoggedIn)
				        {
				            FB.Login("email,publish_actions", FacebookAuthCallback);
				        }
				        else
				        {
				        	//Post the image
				        	FacebookPostImage();
				        }
			        }
				}
				else if (functionTwitter)
				{
					TwitterCombo.showLoginDialog();
					
					// Posting needs both a live session and the stored login flag.
					if (TwitterCombo.isLoggedIn() && (PlayerPrefs.GetInt("twitterLogIn") == 1))
					{
						TwitterPostImage();
					}
					else
					{
						TwitterCombo.showLoginDialog();
					}
				}
				else if (functionMoreGames)
				{
					//We want to see our other apps
					
					//Analytics - Click to see more games
					string myEventName = "moreGamesClick";
			
					Dictionary<string, object> eventData = new Dictionary<string, object>();
					eventData.Add("playNum", PlayerPrefs.GetInt("plays"));
			
					//Post the event to the cloud
					UnityAnalytics.CustomEvent(myEventName, eventData);
					
					//Chartboost more apps
					CBExternal.showMoreApps(CBLocation.Default);
				}
				else if (functionStoreNoAds)
				{
					// A purchase is only started while ad removal is not owned, so once it is
					// bought the button does nothing.
					if (Unibiller.GetPurchaseCount("com.zenronia.bungle.ads") == 0)
					{				
				    	Unibiller.initiatePurchase("com.zenronia.bungle.ads", "");
				    }
				}
				else if (functionSoundToggle)
				{
					//Toggle sound and then change the look of the toggle button
					soundScript.ToggleMuteSound();
					// Toggling first means the sprite shows the new mute state.
					SetSoundButton();
				}
				else if (functionMusicToggle)
				{
					//Toggle music and then change the look of the toggle button
					soundScript.ToggleMuteMusic();
					SetMusicButton();
				}
				else if (functionContinueYes)
				{
					//Check for the incentivized ad for Unity
					if (Advertisement.isReady())
					{
						var options = new ShowOptions();
						// Pauses the game while the rewarded ad plays.
						options.pause = true;
						options.resultCallback = result => {
															
															Debug.Log(result.ToString());
															
															// Only a "Finished" result continues the game.
															// Skipped or failed results go to the end screen.
															if (result.ToString() == "Finished")
															{
																Debug.Log("PLAYGAME");
																
																//Starts the game again and resets for as many balls as possible
																gameScript.ContinueGameStart();
																
															}
															else
															{
																//Ad wasn't finished, so continue to game over screen
																gameScript.menuContinueScript.gameObject.SetActive(false);
																gameScript.ShowEndScreen();	
															}
															
														  };
						
						Advertisement.Show(null, options);
					}
				}
				else if (functionContinueNo)
				{
					//User doesn't want an ad, so continue to game over screen
					gameScript.menuContinueScript.gameObject.SetActive(false);
					gameScript.ShowEndScreen();
				}

				//Kill fake tween that Go doesn't clean up for us (each button could get pressed multiple times, Go doesn't clean up, so we purge the memory wasting objects)
				tweenChain.destroy();
				});
				
				 tweenChain.play();
			}
		}
	}
	
	void SetSoundButton()
	{
		Sprite tempSprite = gameObject.GetComponent<SpriteRenderer>().sprite;
		
		//Sound enabled, so disable
		if (soundScript.GetMuteSound())
		{
			// altSprite2 stands for muted, altSprite for unmuted. The same pairing is used for
			// music.
			gameObject.GetComponent<SpriteRenderer>().sprite = altSprite2;
		}
		else
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = altSprite;
		}
	}
	
	void SetMusicButton()
	{
		Sprite tempSprite = gameObject.GetComponent<SpriteRenderer>().sprite;
		
		//Music enabled, so disable
		if (soundScript.GetMuteMusic())
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = altSprite2;
		}
		else
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = altSprite;
		}
	}
	
	void TwitterThanks()
	{
		gameScript.goalManagerScript.ExtraGoalIncrement(7,0,1);
		
		if (gameScript.goalManagerScript.ExtraJobCheckUnlock(7))
		{
			//Analytics - RabbitJob
			string myEventName = "unlockJob";
			
			Dictionary<string, object> eventData = new Dictionary<string, object>();
			eventData.Add("playNum", PlayerPrefs.GetInt("plays"));
			eventData.Add("extraUnlock", 7);
			
			UnityAnalytics.CustomEvent(myEventName, eventData);
			
			menuGameOverScript.ShowUnlockPopup(0.0f, menuGameOverScript.gameScript.goalManagerScript.goalExtraName[7], menuGameOverScript.gameScript.playerScript.bodiesExtra[7]);
		}
		
		//Make them wait for a bit (takes a while to tweet)
		clickTimer = 5.0f;
		
		//Analytics - Twitter
		string myEventName2 = "twitterShare";
		
		Dictionary<string, object> eventData2 = new Dictionary<string, object>();
		eventData2.Add("playNum", PlayerPrefs.GetInt("plays"));
		
		//Post the event to the cloud
		UnityAnalytics.CustomEvent(myEventName2, eventData2);
		
		//Cool little shutdown animation and enable the Twitter thank you message
		Go.to(gameObject.transform, 0.35f, new GoTweenConfig()
			.scale(0.0f)
			.setEaseType(GoEaseType.BackIn)
			.onComplete(c => {
								gameObject.SetActive(false);
			
								menuGameOverScript.twitterThanks.gameObject.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
								menuGameOverScript.twitterThanks.gameObject.SetActive(true);
			
								Go.to(menuGameOverScript.twitterThanks.gameObject.transform, 0.35f, new GoTweenConfig()
									.scale(0.05f)
									.setEaseType(GoEaseType.BackOut));
							}));
	}
	
	void SocialLogin()
	{
        Social.localUser.Authenticate(SocialAuthentication);
	}
	
	//AND THEN authenticate Google Play, check to see if we have scores that can be submit for later, and we don't have Google Login button any more
	void SocialAuthentication(bool authenticated)
	{
		if (authenticated)
		{
            Debug.Log("Authenticated, checking leaderboards");
            
            //No need to check the Google Play Login button any more, since we start trying to log in at startup
            PlayerPrefs.SetInt("googleplaylogins",-1);
            
            // The game over menu takes priority. The pause menu is updated otherwise, and each
            // only if assigned.
            if (isGameOver && (menuGameOverScript != null))
            {
            	menuGameOverScript.loginGooglePlay.SetActive(false);
            	menuGameOverScript.leaderboardGooglePlay.SetActive(true);
            	menuGameOverScript.achievementsGooglePlay.SetActive(true);
            }
            else if (menuPauseScript != null)
            {
            	menuPauseScript.loginGooglePlay.SetActive(false);
            	menuPauseScript.leaderboardGooglePlay.SetActive(true);
            	menuPauseScript.achievementsGooglePlay.SetActive(true);
            }
            
	    		//We have a high score, so post it to the leaderboard
	    		if (PlayerPrefs.GetInt("highscore") > 0)
	    		{
	    			string leaderboardName = string.Empty;
	    		
					if (PlayerPrefs.GetInt("amazon") == 1)
					{
						//Bungle in Amazon Game Circle
						leaderboardName = "bungle_leaderboard";
					}
					else
					{
						leaderboardName = "CgkI1fTrrf0bEAIQAA";
					}
					
					Social.Active.ReportScore(PlayerPrefs.GetInt("highscore"), leaderboardName , success => {
						Debug.Log(success ? "Reported classic score successfully" : "Failed to report score");
					});
					
				}
				if (PlayerPrefs.GetInt("highscorepro") > 0)
				{
					string leaderboardName = string.Empty;
			
					if (PlayerPrefs.GetInt("amazon") == 1)
					{
						//Bungle in Amazon Game Circle
						leaderboardName = "bungle_leaderboardpro";
					}
					else
					{
						leaderboardName = "CgkI1fTrrf0bEAIQEA";
					}
					
					Social.Active.ReportScore(PlayerPrefs.GetInt("highscorepro"), leaderboardName, success => {
						Debug.Log(success ? "Reported pro score successfully" : "Failed to report score");
					});
				}
				if (PlayerPrefs.GetInt("highscoresixsigma") > 0)
				{
					string leaderboardName = string.Empty;
					
					if (PlayerPrefs.GetInt("amazon") == 1)
					{
						//Bungle in Amazon Game Circle
						leaderboardName = "bungle_leaderboardsixsigma";
					}
					else
					{
						leaderboardName = "CgkI1fTrrf0bEAIQEQ";
					}
					
					Social.Active.ReportScore(PlayerPrefs.GetInt("highscoresixsigma"), leaderboardName, success => {
						Debug.Log(success ? "Reported six sigma score successfully" : "Failed to report score");
					});
				}
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }
	
	//Destroy all out tweens (sigh, no leaks)
	void DestroyTweens()
	{
		// Each chain is paused before it is destroyed, so none keeps running into the next scene.
		foreach (GoTweenChain destroyTween in gameScript.tweenChains)
		{
			destroyTween.pause();
			destroyTween.destroy();
		}
	}
	
	public void ExitGame()
	{	
		//Disable ad event listeners
		if (PlayerPrefs.GetInt("adProvider") == 0)
		{
			//Cleanup chartboost
			Chartboost.didFailToLoadInterstitial -= chartboostDidFailToLoadInterstitialEvent;
			Chartboost.didDismissInterstitial -= chartboostDidDismissInterstitialEvent;
			Chartboost.didCloseInterstitial -= chartboostDidCloseInterstitialEvent;
			Chartboost.didClickInterstitial -= chartboostDidClickInterstitialEvent;
			Chartboost.didCacheInterstitial -= chartboostDidCacheInterstitialEvent;
			Chartboost.didDisplayInterstitial -= chartboostDidShowInterstitialEvent;
		}
		else if (PlayerPrefs.GetInt("adProvider") == 1)
		{
		}
		
		// Clears the exit request so interstitial events that arrive later do not start a second
		// exit.
		PlayerPrefs.SetInt("doExit",0);
		DestroyTweens();
		
		//Bungle
		PlayerPrefs.SetInt("menu", 1);
		// menu 1 with game 0 returns to the menu. Replay uses game 1 to start play directly.
		PlayerPrefs.SetInt("game", 0);
		Time.timeScale = 1.0f;
		
		//Back to the menu
		Application.LoadLevel("Default");
	}
	
	//Pause the game
	public void PauseGame()
	{
		// gamePlay toggles pausing. The pause menu is activated before Pause is called, and
		// UnPause is called before the menu is deactivated.
		if (gameScript.gamePlay)
		{
			//Pause game
			gameScript.gamePlay = false;
			
			menuPauseScript.gameObject.SetActive(true);
			menuPauseScript.Pause();
		}
		else
		{
			//Unpause game
			gameScript.gamePlay = true;
			
			menuPauseScript.UnPause();
			menuPauseScript.gameObject.SetActive(false);
		}
	}
	
	//Called when an interstitial has failed to come back from the server
	void chartboostDidFailToLoadInterstitialEvent(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("didFailToLoadInterstitialEvent: {0} at location {1}", error, location));
		didFailToLoadInterstitialEvent();
	}

	// Called after an interstitial has been dismissed
	void chartboostDidDismissInterstitialEvent(CBLocation location)
	{
		Debug.Log("didDismissInterstitialEvent: " + location);
		didDismissInterstitialEvent();
	}

	// Called after an interstitial has been closed and after didDismissInterstitial has been called.
	// This is ALWAYS called before didDisplayInterstitial is called again so it's a safe place to cache the next interstitial.
	void chartboostDidCloseInterstitialEvent(CBLocation location)
	{
		Debug.Log("didCloseInterstitialEvent: " + location);
		didCloseInterstitialEvent();
	}

	// Called after a user has clicked an interstitial
	void chartboostDidClickInterstitialEvent(CBLocation location)
	{
		Debug.Log("didClickInterstitialEvent: " + location);
		didClickInterstitialEvent();
	}

	// Called after an interstitial has been either finished loading cached or has loaded from the server.
	void chartboostDidCacheInterstitialEvent(CBLocation location)
	{
		Debug.Log("didCacheInterstitialEvent: " + location);
		didCacheInterstitialEvent();
	}

	// Called after an interstitial has attempted to display
	void chartboostDidShowInterstitialEvent(CBLocation location)
	{
		Debug.Log("didShowInterstitialEvent: " + location);
		didShowInterstitialEvent();
	}
	
	// Called after an CBMoreApps website load call has failed to load.
	void didFailToLoadMoreAppsEvent(CBLocation location, CBImpressionError error)
	{
		Debug.Log(string.Format("didFailToLoadMoreAppsEvent: {0}", error));
	}

	// Called after a CBMoreApps has been dismissed.
	void didDismissMoreAppsEvent(CBLocation location)
	{
		Debug.Log("didDismissMoreAppsEvent");
	}

	// Called after a CBMoreApps has been closed and after didDismissMoreApps has been called.
	// This is ALWAYS called before didDisplayMoreApps is called again so it's a safe place to cache the next MoreApps webview.
	// If you are calling Chartboost.CBMoreApps to cache more than one CBMoreApps, then you should preferrably use
	// the location because didCloseMoreApps is called for all the locations you have cached.
	void didCloseMoreAppsEvent(CBLocation location)
	{
		Debug.Log("didCloseMoreAppsEvent");
	}

	// Called after the user has clicked on a MoreApps's web view.
	void didClickMoreAppsEvent(CBLocation location)
	{
		Debug.Log("didClickMoreAppsEvent");
	}

	// Called after an CBMoreApps has been either finished loading cached or has loaded from the server.
	void didCacheMoreAppsEvent(CBLocation location)
	{
		Debug.Log("didCacheMoreAppsEvent");
	}

	// Called after an CBMoreApps has attempted to display.
	void didShowMoreAppsEvent(CBLocation location)
	{
		Debug.Log("didShowMoreAppsEvent");
	}
	
	//Leadbolt Event Handling
	void AppTrackerFailed()
	{
		
	}
	
	void leadboltDidFailToLoadInterstitialEvent()
	{
		didFailToLoadInterstitialEvent();
	}

	// Called after an interstitial is dismissed
	void leadboltDidDismissInterstitialEvent()
	{
		didDismissInterstitialEvent();
	}

	// Called after an interstitial is closed
	void leadboltDidCloseInterstitialEvent()
	{
		didCloseInterstitialEvent();
	}

	// Called after a user has clicked on an interstitial
	void leadboltDidClickInterstitialEvent()
	{
		didClickInterstitialEvent();
	}

	// Called after an interstitial is cached
	void leadboltDidCacheInterstitialEvent()
	{
		didCacheInterstitialEvent();
	}

	// Called after an interstitial has been shown
	void leadboltDidShowInterstitialEvent()
	{
		didShowInterstitialEvent();
	}
	
	//Shared interstitial handling
	void didFailToLoadInterstitialEvent()
	{
		//Finally got interstitial, so exit
		if (functionExitGame && (PlayerPrefs.GetInt("doExit") == 1))
		{
			ExitGame();
		}
	}
	
	void didDismissInterstitialEvent()
	{
		//Finally got interstitial, so exit
		if (functionExitGame && (PlayerPrefs.GetInt("doExit") == 1))
		{
			ExitGame();
		}
	}
	
	/// <summary>
	/// Chartboost raises dismiss and then close for one interstitial. ExitGame sets doExit back to
	/// 0, so only the first of these events exits.
	/// </summary>
	void didCloseInterstitialEvent()
	{
		//Finally got interstitial, so exit
		if (functionExitGame && (PlayerPrefs.GetInt("doExit") == 1))
		{
			ExitGame();
		}
	}
	
	void didClickInterstitialEvent()
	{
		//Analytics - Ad clicked on
		string myEventName = "adClick";
			
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("playNum", PlayerPrefs.GetInt("plays"));
			
		//Post the event to the cloud
		UnityAnalytics.CustomEvent(myEventName, eventData);
		
		//Finally got interstitial, so exit
		if (functionExitGame && (PlayerPrefs.GetInt("doExit") == 1))
		{
			ExitGame();
		}
	}
	
	void didCacheInterstitialEvent()
	{
		
	}
	
	void didShowInterstitialEvent()
	{
		
	}
	
	//Amazon Ad Integration
	void OnInit(string version)
	{
		Debug.Log("Amazon Ads API ready: " + version);
        
        // Caches the first interstitial only if one is not already cached.
        if (!EasyAmazonAdsManager.isInterstitialCached)
        {
            EasyAmazonAdsManager.CacheInterstitial(false);
        }
    }

    void OnFailedToInit(string error)
	{
		Debug.Log("Amazon Ads API failed to initialise: " + error);
    }

    void OnInterstitialFailedToLoad(string error)
	{
		// This flag, kept up to date here, decides whether the exit button may show the Amazon
		// interstitial.
		EasyAmazonAdsManager.isInterstitialCached = false;
		Debug.Log("Interstitial failed to load: " + error);
    }

    void OnInterstitialLoaded(AmazonAdProperties props)
	{
		EasyAmazonAdsManager.isInterstitialCached = true;
		Debug.Log(new System.Text.StringBuilder().Append("Interstitial successfully loaded\n")
            .Append("  adType: " + props.adType.ToString() + "\n")
            .Append("  canExpand: " + props.canExpand.ToString() + "\n")
            .Append("  canPlayAudio: " + props.canPlayAudio.ToString() + "\n")
            .Append("  canPlayVideo: " + props.canPlayVideo.ToString() + "\n")
            .ToString());
    }

    void OnInterstitialDismissed()
	{
		Debug.Log("Interstitial dismissed");
		
		//Finally got interstitial, so exit
		if (functionExitGame && (PlayerPrefs.GetInt("doExit") == 1))
		{
			ExitGame();
		}
	}
	
	//UNIBILLER
	void CheckStoreHide()
	{		
		// Once ad removal is owned, the label becomes a thank you. The drop shadow copies the text
		// so both stay the same.
		if (Unibiller.GetPurchaseCount("com.zenronia.bungle.ads") > 0)
    	{				
    	 	textMesh.text = "THANK YOU\nFOR YOUR\nSUPPORT!";
    	 	textMeshDropshadow.text = textMesh.text;
    	}	
	}
	
	void onBillerReady (UnibillState state)
	{
		Debug.Log ("onBillerReady:" + state);
	}
	
	void onTransactionsRestored (bool success) {
		Debug.Log("Transactions restored.");
		//Check if we have purchased ad removal
		CheckStoreHide();
	}

	void onPurchased (PurchaseEvent e)
	{
		Debug.Log ("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log ("Receipt: " + e.Receipt);
		Debug.Log (string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
		
		//Submit to analytics
		UnityAnalytics.Transaction(e.PurchasedItem.Id, e.PurchasedItem.priceInLocalCurrency, e.PurchasedItem.isoCurrencySymbol, e.Receipt, null);
		
		CheckStoreHide();
	}
	
	void onCancelled (PurchasableItem item)
	{
		Debug.Log ("Purchase cancelled: " + item.Id);
	}
	
	void onFailed (PurchasableItem item)
	{
		Debug.Log ("Purchase failed: " + item.Id);
	}
}
