/*
 * Runs the end-of-run screen. GameOverUnlock checks the standard goal and every extra job against
 * this run's counters, queues an unlock popup for each one, and then starts the GameOver coroutine
 * after all the popup delays. GameOver saves the high score for the play mode and reports
 * achievements and the leaderboard score. It also fills the texts, slides the panel and its
 * buttons in with tweens, and decides whether an interstitial is due. Start lays the UI out
 * against the orthographic camera and hooks the ad-provider events, which EndAd and OnDestroy
 * unhook. State shared with the rest of the game goes through PlayerPrefs keys such as "state",
 * "playmode", "unlock", "adcount" and "adnum".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Its own transform is the panel that Start parks one screen height below the view and GameOver
/// slides up to y 0.
/// </summary>
public class MenuGameOverScript : MonoBehaviour
{
	public GameScript gameScript;
	public PlayerScript playerScript;
	/// <summary>
	/// Instantiated once per unlock popup by ShowUnlockPopup; the instance must carry a
	/// MenuUnlockScript.
	/// </summary>
	public GameObject menuUnlockPrefeb;

	/// <summary>
	/// Each text has a drop-shadow twin, and whenever the code sets a main text it copies the same
	/// string into the twin.
	/// </summary>
	public TextMesh gameOverScore;
	public TextMesh gameOverScoreDropshadow;

	public TextMesh gameOverHighScore;
	public TextMesh gameOverHighScoreDropshadow;

	public TextMesh gameOverGoal;
	public TextMesh gameOverGoalDropshadow;

	public GameObject buttonExit;
	public GameObject buttonReplay;
	public GameObject buttonMoreGames;

	public GameObject olly;
	public GameObject background;
	public GameObject unlock;

	public TextMesh unlockName;

	public GameObject bottom;

	public GameObject social;
	public GameObject disableAds;

	public GameObject facebookThanks;
	public GameObject twitterThanks;

	public GameObject leaderboardGameCenter;
	public GameObject leaderboardGooglePlay;
	public GameObject achievementsGooglePlay;
	public GameObject loginGooglePlay;

	/// <summary>
	/// GameOver grows each of these to scale 1 after its delay, and the first one to finish
	/// triggers the screenshot.
	/// </summary>
	public List<GameObject> buttons;

	public TextMesh gameMode;
	public TextMesh gameModeDropshadow;

	/// <summary>
	/// Kept in a field so the completion handler built in GameOver can reverse and replay the same
	/// chain.
	/// </summary>
	GoTweenChain tweenBackgroundColorChain;

	/// <summary>
	/// Half extents of the orthographic view in world units, filled in Start and used to pin UI to
	/// the screen edges.
	/// </summary>
	float screenHalfWidth;
	float screenHalfHeight;

	/// <summary>
	/// ShowAd and didShowInterstitialEvent set it true; EndAd, OnInterstitialDismissed and GameOver
	/// (when no ad is due) set it false.
	/// </summary>
	public bool adActive = true;

	/// <summary>
	/// Passed to Application.CaptureScreenshot once per game over.
	/// </summary>
	string screenshotFilename = "bungleScreenshot.png";

	// Use this for initialization
	void Start()
	{
		// orthographicSize is half the view height, and the half-width follows from the aspect: a
		// size of 5 at 16:9 gives a half-width of about 8.89.
		screenHalfHeight = Camera.main.orthographicSize;
		screenHalfWidth = screenHalfHeight * Camera.main.aspect;

		// Fixed offsets from the top-left and top-right edges keep these buttons in the corners at
		// any aspect ratio.
		buttonExit.transform.position = new Vector3 (-screenHalfWidth + 0.78f, screenHalfHeight - 0.75f, buttonExit.transform.position.z);
		buttonMoreGames.gameObject.transform.position = new Vector3 (screenHalfWidth - 0.7f, screenHalfHeight - 0.65f, buttonMoreGames.transform.position.z);

		leaderboardGameCenter.transform.position = new Vector3 (screenHalfWidth - 1.55f, screenHalfHeight - 0.65f, leaderboardGameCenter.transform.position.z);
		leaderboardGooglePlay.transform.position = new Vector3 (screenHalfWidth - 1.75f, screenHalfHeight - 0.55f, leaderboardGooglePlay.transform.position.z);
		achievementsGooglePlay.transform.position = new Vector3 (screenHalfWidth - 2.85f, screenHalfHeight - 0.55f, achievementsGooglePlay.transform.position.z);
		// Login shares the Google Play leaderboard's spot because SetSocialButtons shows only one
		// of the two.
		loginGooglePlay.transform.position = new Vector3 (screenHalfWidth - 1.75f, screenHalfHeight - 0.55f, loginGooglePlay.transform.position.z);

		facebookThanks.SetActive (false);
		twitterThanks.SetActive (false);

		// Hidden and scaled to zero so that the tween in GameOver can grow it from nothing.
		gameOverHighScore.gameObject.SetActive (false);
		gameOverHighScore.gameObject.transform.localScale = new Vector3 (0, 0, 0);

		// The unlock panel also starts at zero scale, and GameOver's slide-in callback tweens it
		// to 1 when a job was unlocked.
		unlock.SetActive (false);
		unlock.transform.localScale = new Vector3 (0, 0, 0);

		// Olly starts a full screen height below and is tweened up to local y 0.3 when the panel
		// arrives.
		olly.transform.localPosition = new Vector3 (screenHalfWidth - 1.25f, -(screenHalfHeight * 2), olly.transform.localPosition.z);

		// This reads olly's world x after the line above moved it, so the replay button lines up
		// under the new spot.
		buttonReplay.transform.position = new Vector3 (olly.transform.position.x - 0.05f, buttonReplay.transform.position.y, buttonReplay.transform.position.z);

		// The whole panel starts one screen height below the view, and GameOver tweens its y to 0.
		transform.position = new Vector3 (transform.position.x, -(screenHalfHeight * 2), transform.position.z);

		// Keeps the bottom strip 3.2 units above the bottom edge whatever the screen height.
		bottom.transform.localPosition = new Vector3 (bottom.transform.localPosition.x, -screenHalfHeight + 3.2f, bottom.transform.localPosition.z);

		//move background to top
		float backgroundSizeY = background.renderer.bounds.size.y;
		// The centre sits half the rendered height below screenHalfHeight in local space; for
		// example, half-height 5 and a background height of 4 give local y 3.
		background.transform.localPosition = new Vector3 (background.transform.localPosition.x, screenHalfHeight - (backgroundSizeY/2), background.transform.localPosition.z);

		//create event handlers for ads
		EnableChartboost();
		// Chartboost events are hooked only when adProvider is 0, while the Amazon callbacks are
		// hooked unconditionally.
		EnableLeadbolt();
		EnableAmazonAds();
		EnableAdMob ();
	}

	// Update is called once per frame
	void Update()
	{
		// The Android back key arrives as KeyCode.Escape.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Exit works only once GameOver has written "gameover" to state, so a press during the
			// popup delay does nothing.
			if (PlayerPrefs.GetString("state") == "gameover")
			{
				buttonExit.GetComponent<MenuGameButtonScript>().ExitGame();
			}
		}
	}

	/// <summary>
	/// Binds each Chartboost interstitial event to a handler that logs it and forwards it to the
	/// shared did* handlers below.
	/// </summary>
	void EnableChartboost()
	{
		bool chartboostEvents = true;

		if (chartboostEvents && PlayerPrefs.GetInt ("adProvider") == 0)
		{
			// EndAd removes these same handlers when adProvider is 0, so subscribe and unsubscribe
			// must stay in step.
			ChartboostSDK.Chartboost.didFailToLoadInterstitial += chartboostDidFailToLoadInterstitialEvent;
			ChartboostSDK.Chartboost.didDismissInterstitial += chartboostDidDismissInterstitialEvent;
			ChartboostSDK.Chartboost.didCloseInterstitial += chartboostDidCloseInterstitialEvent;
			ChartboostSDK.Chartboost.didClickInterstitial += chartboostDidClickInterstitialEvent;
			ChartboostSDK.Chartboost.didCacheInterstitial += chartboostDidCacheInterstitialEvent;
			ChartboostSDK.Chartboost.didDisplayInterstitial += chartboostDidShowInterstitialEvent;
		}
	}

	void EnableLeadbolt()
	{
		if (PlayerPrefs.GetInt ("adProvider") == 1)
		{
		}
	}

	/// <summary>
	/// The handlers are attached before Init so that OnInit, which caches the first interstitial,
	/// receives the init result.
	/// </summary>
	public void EnableAmazonAds()
	{
		// Setting up the callbacks
		EasyAmazonAdsManager.onInit += OnInit;
		EasyAmazonAdsManager.onFailedToInit += OnFailedToInit;
		EasyAmazonAdsManager.onInterstitialLoaded += OnInterstitialLoaded;
		EasyAmazonAdsManager.onInterstitialFailedToLoad += OnInterstitialFailedToLoad;
		EasyAmazonAdsManager.onInterstitialDismissed += OnInterstitialDismissed;

		// Initialising Amazon Ads
		EasyAmazonAdsManager.Init("YOUR_AMAZON_APP_KEY", default(AmazonBannerSize), default(AmazonBannerPlacement), false, false);
	}
	
	public void EnableAdMob()
	{

	}

	/// <summary>
	/// Entry point at the end of a run. Unlock popups are staggered by 4.5 seconds each, and
	/// GameOver starts after the total delay. For example, a goal unlock plus one extra job put the
	/// popups at 0 and 4.5 seconds and GameOver at 9.
	/// </summary>
	public void GameOverUnlock(int scoreCount, int scorePowerupCount, int scoreBonkCount, int scoreZoneCount, int scoreZoneHitCount, int scoreMegaZoneCount)
	{
		float delay = 0;
		int len;
		int i;
		int j;

		//unlock events
		bool newGoalUnlock = false;
		// Index of the last extra job that unlocked, or -1 for none; if several unlock in one run,
		// only the last index reaches GameOver.
		int newExtraJob = -1;

		//post to unity analytics
		Dictionary<string, object> dictAnalytics = new Dictionary<string, object> ();
		dictAnalytics.Add ("playNum", PlayerPrefs.GetInt ("plays"));
		dictAnalytics.Add ("powerupCount", scorePowerupCount);
		dictAnalytics.Add ("bonkCount", scoreBonkCount);
		dictAnalytics.Add ("zoneCount", scoreZoneCount);
		dictAnalytics.Add ("zoneHitCount", scoreZoneHitCount);
		dictAnalytics.Add ("megaZoneCount", scoreMegaZoneCount);

		// Play mode 1 files the score as pro, 2 as six sigma, and any other value as classic;
		// GameOver uses the same mapping.
		switch (PlayerPrefs.GetInt ("playmode"))
		{
		case 1:
			dictAnalytics.Add ("scorePro", scoreCount);
			break;
		case 2:
			dictAnalytics.Add ("scoreSixSigma", scoreCount);
			break;
		default:
			dictAnalytics.Add ("scoreClassic", scoreCount);
			break;
		}

		//check goal unlock for current playmode
		switch (PlayerPrefs.GetInt("unlock"))
		{
		case 3:
			if (scoreCount >= 10)
			{
				newGoalUnlock = true;
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_job3");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQAQ");
				}
			}
			break;
		case 4:
			if (scorePowerupCount >= 2)
			{
				newGoalUnlock = true;
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_job4");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQAg");
				}
			}
			break;
		case 5:
			if (scoreCount >= 20)
			{
				newGoalUnlock = true;
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_job5");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQAw");
				}
			}
			break;
		case 6:
			if (scoreMegaZoneCount >= 1)
			{
				newGoalUnlock = true;
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_job6");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQBA");
				}
			}
			break;
		case 7:
			if (scoreCount >= 40)
			{
				newGoalUnlock = true;
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_job7");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQBQ");
				}
			}
			break;
		case 8:
			if (scoreCount >= 60)
			{
				newGoalUnlock = true;
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_job8");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQBg");
				}
			}
			break;
		case 9:
			if (scorePowerupCount >= 5)
			{
				newGoalUnlock = true;
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_job9");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQBw");
				}
			}
			break;
		case 10:
			if (scoreBonkCount >= 2)
			{
				newGoalUnlock = true;
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_job10");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQCA");
				}
			}
			break;
		case 11:
			if (scoreCount >= 80)
			{
				newGoalUnlock = true;
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_job11");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQCQ");
				}
			}
			break;
		case 12:
			if (scoreZoneHitCount >= 20)
			{
				newGoalUnlock = true;
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_job12");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQCg");
				}
			}
			break;
		case 13:
			if (scoreCount >= 100)
			{
				newGoalUnlock = true;
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_job13");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQCw");
				}
			}
			break;
		}

		//unlock the job if completed
		if (newGoalUnlock && PlayerPrefs.GetInt("unlock") < playerScript.bodies.Count)
		{
			string eventKey = "unlockJob";
			Dictionary<string, object> dictUnlock = new Dictionary<string, object> ();
			dictUnlock.Add ("playNum", PlayerPrefs.GetInt ("plays"));
			dictUnlock.Add ("standardUnlock", PlayerPrefs.GetInt ("unlock"));
			UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent(eventKey, dictUnlock);

			ShowUnlockPopup (delay, gameScript.goalManagerScript.NextJobName(false), playerScript.bodies[PlayerPrefs.GetInt("unlock")]);
			// Each popup pushes the next popup, and GameOver, 4.5 seconds further back.
			delay += 4.5f;
		}

		//check extra jobs
		newExtraJob = -1;
		// Each extra job's goals get this run's goalExtraCount values added before its unlock
		// check; GameOver clears those counts with ExtraGoalReset at its end.
		len = gameScript.goalManagerScript.goalExtraText.Count;
		for (i = 0; i < len; i ++)
		{
			for (j = 0; j < gameScript.goalManagerScript.goalExtraText[i].Count; j ++)
			{
				gameScript.goalManagerScript.ExtraGoalIncrement(i, j, gameScript.goalManagerScript.goalExtraCount[i][j]);
			}

			if (gameScript.goalManagerScript.ExtraJobCheckUnlock(i))
			{
				string eventKey = "unlockJob";
				Dictionary<string, object> dictUnlock = new Dictionary<string, object> ();
				dictUnlock.Add ("playNum", PlayerPrefs.GetInt ("plays"));
				dictUnlock.Add ("extraUnlock", i);
				UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent(eventKey, dictUnlock);

				ShowUnlockPopup (delay, gameScript.goalManagerScript.goalExtraName[i], playerScript.bodiesExtra[i]);
				newExtraJob = i;
				delay += 4.5f;
			}
		}

		// The analytics dictionary is handed on so that GameOver can add the high-score key before
		// sending it.
		StartCoroutine(GameOver(dictAnalytics, newGoalUnlock, newExtraJob, delay, scoreCount, scorePowerupCount, scoreBonkCount, scoreZoneCount, scoreZoneHitCount, scoreMegaZoneCount));
	}

	/// <summary>
	/// Builds one popup: a copy of the job body with body2 hidden and every Animator removed, given
	/// to MenuUnlockScript, whose Init receives the delay.
	/// </summary>
	public void ShowUnlockPopup(float delay, string jobName, GameObject jobBody)
	{
		GameObject UnlockObj = (GameObject)Instantiate(menuUnlockPrefeb);
		MenuUnlockScript unlockScript = UnlockObj.GetComponent<MenuUnlockScript>();

		//name tag
		unlockScript.SetText(jobName);

		//player body
		GameObject playerObject = (GameObject)Instantiate(jobBody);
		playerObject.GetComponent<PlayerBodyScript>().body2.SetActive(false);
		// Passing true includes inactive children, so animators on hidden parts are destroyed as
		// well.
		foreach (Animator animator in playerObject.GetComponentsInChildren<Animator>(true))
		{
			Destroy(animator);
		}
		unlockScript.SetPlayer(playerObject);

		unlockScript.Init (delay);
	}

	/// <summary>
	/// Runs after the popups. It writes state "gameover", which enables the Escape exit in Update,
	/// and then performs the screen's bookkeeping and animation in order.
	/// </summary>
	public IEnumerator GameOver(Dictionary<string, object> dictAnalytics, bool newGoalUnlock, int newExtraJob, float coroutineDelay, int scoreCount, int scorePowerupCount, int scoreBonkCount, int scoreZoneCount, int scoreZoneHitCount, int scoreMegaZoneCount)
	{
		yield return new WaitForSeconds (coroutineDelay);

		PlayerPrefs.SetString ("state", "gameover");

		SetSocialButtons ();

		bool showAd = false;
		float delay = 3f;
		bool newHighScore = false;

		// Computed before any GoalComplete call and recomputed after one, so the text names the
		// goal that is current once unlocks are applied.
		string nextGoalText = gameScript.goalManagerScript.NextGoalText(true, true);

		//check for new high score
		switch (PlayerPrefs.GetInt ("playmode"))
		{
		case 1:
			gameMode.text = "PRO MODE";
			dictAnalytics.Add ("highscorePro", scoreCount);
			// The comparison is strict, so tying the stored best does not count as a new high
			// score.
			if (scoreCount > PlayerPrefs.GetInt ("highscorepro"))
			{
				PlayerPrefs.SetInt ("highscorepro", scoreCount);
				newHighScore = true;
			}
			break;
		case 2:
			gameMode.text = "SIX SIGMA MODE";
			dictAnalytics.Add ("highscoreSixSigma", scoreCount);
			if (scoreCount > PlayerPrefs.GetInt ("highscoresixsigma"))
			{
				PlayerPrefs.SetInt ("highscoresixsigma", scoreCount);
				newHighScore = true;
			}
			break;
		default:
			gameMode.text = "CLASSIC MODE";
			dictAnalytics.Add ("highscoreClassic", scoreCount);
			if (scoreCount > PlayerPrefs.GetInt ("highscore"))
			{
				PlayerPrefs.SetInt ("highscore", scoreCount);
				newHighScore = true;
			}
			break;
		}

		gameModeDropshadow.text = gameMode.text;

		//report achievement
		if (scoreCount >= 110)
		{
			if (PlayerPrefs.GetInt ("amazon") == 1)
			{
				ReportAchievement ("bungle_swag1");
			}
			else
			{
				ReportAchievement ("CgkI1fTrrf0bEAIQDA");
			}
		}
		if (scoreCount >= 130)
		{
			if (PlayerPrefs.GetInt ("amazon") == 1)
			{
				ReportAchievement ("bungle_swag2");
			}
			else
			{
				ReportAchievement ("CgkI1fTrrf0bEAIQDQ");
			}
		}
		if (scoreCount >= 150)
		{
			if (PlayerPrefs.GetInt ("amazon") == 1)
			{
				ReportAchievement ("bungle_swag3");
			}
			else
			{
				ReportAchievement ("CgkI1fTrrf0bEAIQDg");
			}
		}

		// Mode-specific achievements are added on top of the general ones, and the classic mode
		// has none.
		if (PlayerPrefs.GetInt ("playmode") == 1)
		{
			if (scoreCount >= 75)
			{
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_pro1");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQEw");
				}
			}
			if (scoreCount >= 100)
			{
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_pro2");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQFA");
				}
			}
		}
		else if (PlayerPrefs.GetInt ("playmode") == 2)
		{
			if (scoreCount >= 50)
			{
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_sixsigma1");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQFQ");
				}
			}
			if (scoreCount >= 75)
			{
				if (PlayerPrefs.GetInt ("amazon") == 1)
				{
					ReportAchievement ("bungle_sixsigma2");
				}
				else
				{
					ReportAchievement ("CgkI1fTrrf0bEAIQFg");
				}
			}
		}

		//check new goal unlock
		if (newGoalUnlock || newExtraJob > -1 || Unibiller.GetPurchaseCount ("com.zenronia.bungle.ads") == 0)
		{
			if (newGoalUnlock)
			{
				if (PlayerPrefs.GetInt ("unlock") < playerScript.bodies.Count)
				{
					// Same body preparation as ShowUnlockPopup, but the copy is parented into the
					// unlock panel at a fixed offset and scale of 0.6.
					GameObject unlockBody = (GameObject)Instantiate(playerScript.bodies[PlayerPrefs.GetInt ("unlock")]);

					//remove the jaw so we dont have to deal with sizing
					unlockBody.GetComponent<PlayerBodyScript>().body2.SetActive(false);
					//kill all animators
					foreach (Animator animator in unlockBody.GetComponentsInChildren<Animator>(true))
					{
						Destroy(animator);
					}

					unlockBody.transform.parent = unlock.transform;
					unlockBody.transform.localPosition = new Vector3 (-0.7f, 0.2f, -2);
					unlockBody.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
					unlockBody.gameObject.SetActive (true);
				}

				unlockName.text = gameScript.goalManagerScript.NextJobName(true);	
				// NextJobName(true) is read before GoalComplete advances the goal, and the goal
				// text is then rebuilt for the new level.
				gameScript.goalManagerScript.GoalComplete ();

				nextGoalText = gameScript.goalManagerScript.NextGoalText(true, true);
			}
			else if (newExtraJob > -1)
			{
				if (newExtraJob < playerScript.bodiesExtra.Count)
				{
					GameObject unlockBody = (GameObject)Instantiate(playerScript.bodiesExtra[newExtraJob]);

					//remove the jaw so we dont have to deal with sizing
					unlockBody.GetComponent<PlayerBodyScript>().body2.SetActive(false);
					//kill all animators
					foreach (Animator animator in unlockBody.GetComponentsInChildren<Animator>(true))
					{
						Destroy(animator);
					}

					unlockBody.transform.parent = unlock.transform;
					unlockBody.transform.localPosition = new Vector3 (-0.7f, 0.2f, -2);
					unlockBody.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
					unlockBody.gameObject.SetActive (true);
				}

				unlockName.text = gameScript.goalManagerScript.ExtraJobName(newExtraJob, true);	
				nextGoalText = gameScript.goalManagerScript.NextGoalText(true, true);
				// Set true so that the slide-in reveals the unlock panel and the delay step below
				// treats an extra job like a goal unlock.
				newGoalUnlock = true;
			}
			else
			{
				// Reached only with no unlock, which implies the ads product has not been bought,
				// so the disable-ads button appears only for players who still get ads.
				disableAds.SetActive (true);
			}
		}
		else
		{
			social.gameObject.transform.localPosition = new Vector3 (0.6f, social.gameObject.transform.localPosition.y, social.gameObject.transform.localPosition.z);
		}

		//check ads
		PlayerPrefs.SetInt ("adcount", PlayerPrefs.GetInt ("adcount") - 1);
		if (Unibiller.GetPurchaseCount ("com.zenronia.bungle.ads") == 0 && PlayerPrefs.GetInt ("adcount") <= 0)
		{
			showAd = true;
			PlayerPrefs.SetInt ("adcount", 2);
		}

		//prefill scores
		gameOverScore.text = "SCORE: " + scoreCount.ToString();
		gameOverScoreDropshadow.text = gameOverScore.text;
		gameOverGoal.text = nextGoalText;
		gameOverGoalDropshadow.text = gameOverGoal.text;

		//prep an endless color tween for the join background. Tween colors and then snap back to original color
		background.SetActive (true);
		// The start colour equals the first link's target, so the chain opens with a 5-second hold
		// before blending through the other two colours.
		background.renderer.material.color = new Color (55f / 255f, 169f / 255f, 1f);
		GoTween tweenBackgroundColor1 = new GoTween (background.renderer.material, 5f, new GoTweenConfig ().colorProp ("color", new Color (55f / 255f, 169f / 255f, 1f), false), null);
		GoTween tweenBackgroundColor2 = new GoTween (background.renderer.material, 5f, new GoTweenConfig ().colorProp ("color", new Color (27f / 255f, 21f / 255f, 212f / 255f), false), null);
		GoTween tweenBackgroundColor3 = new GoTween (background.renderer.material, 5f, new GoTweenConfig ().colorProp ("color", new Color (138f / 255f, 21f / 255f, 212f / 255f), false), null);
		tweenBackgroundColorChain = new GoTweenChain ();
		tweenBackgroundColorChain.append (tweenBackgroundColor1);
		tweenBackgroundColorChain.append (tweenBackgroundColor2);
		tweenBackgroundColorChain.append (tweenBackgroundColor3);
		// At each end the chain reverses and replays, so the colours keep going back and forth for
		// as long as the chain lives.
		tweenBackgroundColorChain.setOnCompleteHandler ((c) => {
			tweenBackgroundColorChain.reverse ();
			tweenBackgroundColorChain.play ();
		});
		tweenBackgroundColorChain.play ();
		// Also added to gameScript.tweenChains, which is held by GameScript.
		gameScript.tweenChains.Add (tweenBackgroundColorChain);

		//gameover UI
		Go.to (transform, 0.75f, new GoTweenConfig ().position (new Vector3 (transform.position.x, 0, transform.position.z), false).setEaseType (GoEaseType.QuadInOut).onComplete ((c) => {

			float unlockDelay = 1.5f;

			//high score if we got one
			if (newHighScore)
			{
				//highscore already set
			}
			else
			{
				switch (PlayerPrefs.GetInt ("playmode"))
				{
				case 1:
					gameOverHighScore.text = "BEST: " + PlayerPrefs.GetInt ("highscorepro");
					break;
				case 2:
					gameOverHighScore.text = "BEST: " + PlayerPrefs.GetInt ("highscoresixsigma");
					break;
				default:
					gameOverHighScore.text = "BEST: " + PlayerPrefs.GetInt ("highscore");
					break;
				}

				gameOverHighScoreDropshadow.text = gameOverHighScore.text;
			}

			// Reset to zero before it is shown again, so that the scale tween below grows it to
			// 0.05.
			gameOverHighScore.gameObject.transform.localScale = new Vector3 (0, 0, 0);
			gameOverHighScore.gameObject.SetActive (true);
			// The score moves left 0.75 seconds after the slide ends, the best score grows at 1.15
			// seconds and the unlock panel at 1.5 seconds.
			Go.to (gameOverScore.gameObject.transform, 0.25f, new GoTweenConfig().setDelay(0.75f).position (new Vector3(-2.96f, gameOverScore.transform.position.y, gameOverScore.transform.position.z), false).setEaseType(GoEaseType.SineInOut));
			Go.to (gameOverHighScore.gameObject.transform, 0.25f, new GoTweenConfig().setDelay(1.15f).scale(new Vector3(0.05f,0.05f,0.05f),false).setEaseType(GoEaseType.SineIn).onComplete((c2) => {

			}));

			//new job unlocked
			if (newGoalUnlock)
			{
				unlock.SetActive(true);

				Go.to (unlock.transform, 0.25f, new GoTweenConfig().setDelay(unlockDelay).scale(1f,false).setEaseType(GoEaseType.SineIn).onComplete((c2) => {

				}));
			}

			Go.to (olly.transform, 0.5f, new GoTweenConfig ().localPosition (new Vector3 (screenHalfWidth - 1.25f, 0.3f, olly.transform.localPosition.z), false).setEaseType (GoEaseType.SineIn));
		}));

		// A new job's panel comes in first, so the buttons and the ad wait for it.
		if (newGoalUnlock)
		{
			delay += 0.75f;
		}

		// Captured by every button's callback, so only the first button to finish takes the
		// screenshot and the rest skip it.
		bool screenTaken = false;
		foreach (GameObject go in buttons)
		{
			Go.to (go.transform, 0.5f, new GoTweenConfig ().setDelay(delay).scale (1f, false).setEaseType (GoEaseType.SineIn).onComplete ((c) => {
				if (!screenTaken)
				{
					Application.CaptureScreenshot (screenshotFilename);
					screenTaken = true;
				}
			}));
		}

		// The disable-ads button grows one second after the buttons start, even when it is
		// inactive.
		Go.to (disableAds.transform, 0.5f, new GoTweenConfig ().setDelay (delay + 1f).scale (0.05f, false).setEaseType (GoEaseType.SineIn));

		//post new score to google
		string leaderboard = string.Empty;
		// The leaderboard id depends on both the play mode and the amazon flag, using the same
		// mapping as the analytics keys.
		switch (PlayerPrefs.GetInt("playmode"))
		{
		case 1:
			if (PlayerPrefs.GetInt ("amazon") == 1)
			{
				leaderboard = "bungle_leaderboardpro";
			}
			else
			{
				leaderboard = "CgkI1fTrrf0bEAIQEA";
			}
			break;
		case 2:
			if (PlayerPrefs.GetInt ("amazon") == 1)
			{
				leaderboard = "bungle_leaderboardsixsigma";
			}
			else
			{
				leaderboard = "CgkI1fTrrf0bEAIQEQ";
			}
			break;
		default:
			if (PlayerPrefs.GetInt ("amazon") == 1)
			{
				leaderboard = "bungle_leaderboard";
			}
			else
			{
				leaderboard = "CgkI1fTrrf0bEAIQAA";
			}
			break;
		}
		
		// The result is only logged, and a failed report is not retried.
		UnityEngine.Social.Active.ReportScore(scoreCount, leaderboard, success => {
			Debug.Log(success ? "Reported score successfully" : "Failed to report score");
		});
		
		//if we are showing ads, ready interstitial
		if (showAd)
		{
			// ShowAd waits the same delay as the buttons, so the interstitial opens as they begin
			// to scale in.
			StartCoroutine (ShowAd (delay));
		}
		else
		{
			adActive = false;
		}
		
		// Clears the extra-job counts that GameOverUnlock added this run.
		gameScript.goalManagerScript.ExtraGoalReset ();
		
		//Unity Analytics
		UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent("gameOver", dictAnalytics);
	}

	/// <summary>
	/// Hides the Game Center button, then shows the Google Play leaderboard and achievements when
	/// the local user is signed in, or the login button otherwise.
	/// </summary>
	void SetSocialButtons()
	{
		leaderboardGameCenter.SetActive (false);

		if (UnityEngine.Social.Active.localUser.authenticated)
		{
			leaderboardGooglePlay.SetActive (true);
			achievementsGooglePlay.SetActive (true);
			loginGooglePlay.SetActive (false);
		}
		else
		{
			leaderboardGooglePlay.SetActive (false);
			achievementsGooglePlay.SetActive (false);
			loginGooglePlay.SetActive (true);
		}
	}

	void ReportAchievement(string name)
	{
		// Progress 100 marks the achievement complete. Nothing here records an earlier report, so
		// every qualifying run sends it again.
		UnityEngine.Social.Active.ReportProgress(name, 100.0, success => {
			Debug.Log(success ? "Reported achievement successfully" : "Failed to report achievement");
		});
	}

	/// <summary>
	/// adnum is incremented before the wait. Amazon is used only when the amazon flag is 1, an
	/// interstitial is cached and adnum is not a multiple of 3; every other case goes to
	/// Chartboost. With Amazon cached, ads 1, 2, 4 and 5 come from Amazon and 3 and 6 from
	/// Chartboost.
	/// </summary>
	IEnumerator ShowAd(float seconds)
	{
		adActive = true;
		
		PlayerPrefs.SetInt ("adnum", PlayerPrefs.GetInt ("adnum") + 1);

		yield return new WaitForSeconds (seconds);
		
		if (PlayerPrefs.GetInt ("adnum") % 3 != 0
		    && PlayerPrefs.GetInt ("amazon") == 1 && EasyAmazonAdsManager.isInterstitialCached)
		{
			EasyAmazonAdsManager.ShowInterstitial(false);
		}
		else
		{
			ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
		}
	}

	// The ad events are static: a game-over screen of an earlier scene would otherwise still take them.
	void OnDestroy()
	{
		// EndAd also drops the Chartboost subscriptions that Start added.
		EndAd ();
		EasyAmazonAdsManager.onInit -= OnInit;
		EasyAmazonAdsManager.onFailedToInit -= OnFailedToInit;
		EasyAmazonAdsManager.onInterstitialLoaded -= OnInterstitialLoaded;
		EasyAmazonAdsManager.onInterstitialFailedToLoad -= OnInterstitialFailedToLoad;
		EasyAmazonAdsManager.onInterstitialDismissed -= OnInterstitialDismissed;
	}

	/// <summary>
	/// Used by fail, dismiss, close and click. It clears adActive and, when adProvider is 0,
	/// unhooks Chartboost, so after one ad ends this screen ignores further Chartboost events.
	/// </summary>
	void EndAd()
	{
		adActive = false;

		if (PlayerPrefs.GetInt ("adProvider") == 0)
		{
			ChartboostSDK.Chartboost.didFailToLoadInterstitial -= chartboostDidFailToLoadInterstitialEvent;
			ChartboostSDK.Chartboost.didDismissInterstitial -= chartboostDidDismissInterstitialEvent;
			ChartboostSDK.Chartboost.didCloseInterstitial -= chartboostDidCloseInterstitialEvent;
			ChartboostSDK.Chartboost.didClickInterstitial -= chartboostDidClickInterstitialEvent;
			ChartboostSDK.Chartboost.didCacheInterstitial -= chartboostDidCacheInterstitialEvent;
			ChartboostSDK.Chartboost.didDisplayInterstitial -= chartboostDidShowInterstitialEvent;
		}
		else if (PlayerPrefs.GetInt ("adProvider") == 1)
		{
		}
	}

	//The interstitial has failed to load.
	void chartboostDidFailToLoadInterstitialEvent(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
	{
		Debug.Log(string.Format("didFailToLoadInterstitialEvent: {0} at location {1}", error, location));
		// Each Chartboost handler only logs and forwards, so behaviour changes belong in the
		// shared handlers.
		didFailToLoadInterstitialEvent ();
	}
	
	
	//The interstitial has been dismissed.
	void chartboostDidDismissInterstitialEvent(ChartboostSDK.CBLocation location)
	{
		Debug.Log("didDismissInterstitialEvent: " + location);
		didDismissInterstitialEvent ();
	}
	
	
	//The interstitial is about to close.
	void chartboostDidCloseInterstitialEvent(ChartboostSDK.CBLocation location)
	{
		Debug.Log("didCloseInterstitialEvent: " + location);
		didCloseInterstitialEvent ();
	}
	
	
	//The user has clicked on the interstitial.
	void chartboostDidClickInterstitialEvent(ChartboostSDK.CBLocation location)
	{
		Debug.Log("didClickInterstitialEvent: " + location);
		didClickInterstitialEvent ();
	}
	
	
	//An interstitial has been successfully cached.
	void chartboostDidCacheInterstitialEvent(ChartboostSDK.CBLocation location)
	{
		Debug.Log("didCacheInterstitialEvent: " + location);
		didCacheInterstitialEvent ();
	}
	
	
	//An interstitial has been displayed.
	void chartboostDidShowInterstitialEvent(ChartboostSDK.CBLocation location)
	{
		Debug.Log("didShowInterstitialEvent: " + location);
		didShowInterstitialEvent ();
	}

	//after here, all the events are generic and will apply to both ad presenters

	void AppTrackerFailed()
	{

	}
	
	/// <summary>
	/// Forwards to the same shared handler as the Chartboost failure event, so either provider ends
	/// the ad the same way.
	/// </summary>
	void leadboltDidFailToLoadInterstitialEvent()
	{
		didFailToLoadInterstitialEvent ();
	}
	
	void leadboltDidDismissInterstitialEvent()
	{
		didDismissInterstitialEvent ();
	}
	
	void leadboltDidCloseInterstitialEvent()
	{
		didCloseInterstitialEvent ();
	}
	
	void leadboltDidClickInterstitialEvent()
	{
		didClickInterstitialEvent ();
	}
	
	void leadboltDidCacheInterstitialEvent()
	{
		didCacheInterstitialEvent ();
	}
	
	void leadboltDidShowInterstitialEvent()
	{
		didShowInterstitialEvent ();
	}

	/// <summary>
	/// Failure, dismissal and close all end the ad identically.
	/// </summary>
	void didFailToLoadInterstitialEvent()
	{
		EndAd ();
	}
	
	
	void didDismissInterstitialEvent()
	{
		EndAd ();
	}
	
	
	void didCloseInterstitialEvent()
	{
		EndAd ();
	}
	
	
	void didClickInterstitialEvent()
	{
		// A click ends the ad first and then sends an adClick analytics event with the play count.
		EndAd ();

		string eventKey = "adClick";

		Dictionary<string, object> dictAnalytics = new Dictionary<string, object> ();
		dictAnalytics.Add ("playNum", PlayerPrefs.GetInt ("plays"));
		UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent(eventKey, dictAnalytics);
	}
	
	
	/// <summary>
	/// Caching needs no action here; the Amazon path tracks its own cached flag.
	/// </summary>
	void didCacheInterstitialEvent()
	{
	}
	
	void didShowInterstitialEvent()
	{
		// Sets the flag again on display, just as ShowAd did before its wait.
		adActive = true;
	}


	#region Amazon ad manager callbacks	

	private void OnInit(string version)
	{
		Debug.Log("Amazon Ads API ready: " + version);
		
		// Caches one interstitial at start-up if none is cached, so that the cached check in
		// ShowAd can pass.
		if (!EasyAmazonAdsManager.isInterstitialCached)
		{
			EasyAmazonAdsManager.CacheInterstitial (false);
		}
	}
	
	private void OnFailedToInit(string error)
	{
		Debug.Log("Amazon Ads API failed to initialise: " + error);
	}
	
	private void OnInterstitialFailedToLoad(string error)
	{
		// isInterstitialCached is kept here and read by ShowAd and OnInit to choose whether to
		// cache or show.
		EasyAmazonAdsManager.isInterstitialCached = false;
		
		Debug.Log("Interstitial failed to load: " + error);
	}	
	
	private void OnInterstitialLoaded(AmazonAdProperties props)
	{
		// Marks the interstitial ready, which lets ShowAd pick Amazon on a later game over.
		EasyAmazonAdsManager.isInterstitialCached = true;
		
		Debug.Log("Interstitial successfully loaded" 
		          + "\n  adType: " + props.adType.ToString() 
		          + "\n  canExpand: " + props.canExpand.ToString() 
		          + "\n  canPlayAudio: " + props.canPlayAudio.ToString() 
		          + "\n  canPlayVideo: " + props.canPlayVideo.ToString() 
		          + "\n");
	}
	
	private void OnInterstitialDismissed()
	{
		Debug.Log("Interstitial dismissed");
		// Clears adActive directly rather than calling EndAd, so any Chartboost subscriptions stay
		// in place.
		adActive = false;
	}
	
	#endregion Amazon ad manager callbacks
}
