using UnityEngine;
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine.Cloud.Analytics;

public class MenuButtonScript : MonoBehaviour {

	public MenuMainScript menuMainScript;
	public GameScript gameScript;
	public bool functionStartGame = false;
	public bool functionStartTutorial = false;
	public bool functionOpenStore = false;
	public bool functionViewCredits = false;
	public bool functionViewGoals = false;
	public bool functionLeaderboard = false;
	public bool functionAchievements = false;
	public bool functionLogIn = false;
	public bool functionPlayClassic = false;
	public bool functionPlayPro = false;
	public bool functionPlaySixSigma = false;
	public bool functionStoreNoAds = false;
	public bool functionStoreRestore = false;
	public bool functionCreditsBack = false;
	public bool functionStoreBack = false;
	public bool functionPlayBack = false;
	public bool functionGoalsBack = false;
	public bool functionGoalsStandard = false;
	public bool functionGoalsExtra = false;
	public bool functionMoreGames = false;
	public Sprite altSprite;

	private float scaleUp = 1.25f;
	private float scaleDown = 1f;

	void Start () {
		if(transform.localScale.x > 0) {
			scaleDown = transform.localScale.x;
			scaleUp = scaleDown * 1.25f;
		}

		if(functionStoreNoAds) {
			Unibiller.onBillerReady += onBillerReady;
			Unibiller.onTransactionsRestored += onTransactionsRestored;
			Unibiller.onPurchaseCancelled += onCancelled;
			Unibiller.onPurchaseFailed += onFailed;
			Unibiller.onPurchaseCompleteEvent += onPurchased;
			CheckStoreHide();
		} else if(functionStoreRestore) {
			if(!PlayerPrefs.HasKey("restored") || PlayerPrefs.GetInt("restored") == 0) {
				PlayerPrefs.SetInt("restored", 1);
				Unibiller.restoreTransactions();
			}
		} else if(functionMoreGames) {

			string eventName = "moreGamesClick";
			Dictionary<string, object> eventData = new Dictionary<string, object>();
			eventData.Add("playNum", PlayerPrefs.GetInt("plays"));
			UnityAnalytics.CustomEvent(eventName, eventData);

			CBExternal.cacheMoreApps(CBLocation.Default);
			Chartboost.didDismissMoreApps += didDismissMoreAppsEvent;
			Chartboost.didCloseMoreApps += didCloseMoreAppsEvent;
			Chartboost.didDisplayMoreApps += didShowMoreAppsEvent;
		}

		if(PlayerPrefs.GetInt("amazon") == 1) {
			if(functionLeaderboard || functionAchievements || functionLogIn) {
				GetComponent<SpriteRenderer>().sprite = altSprite;
			}
		}
	}
	
	void Update () {
		if(Input.touchCount == 1) {
			CheckTouch(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position));
		}
	}

	void CheckTouch(Vector3 wp) {
		if(menuMainScript.canClick) {
			Vector2 touchPos = new Vector2(wp.x, wp.y);

			if(collider2D == Physics2D.OverlapPoint(touchPos)) {
				menuMainScript.canClick = false;

				GoTween tweenScaleUp = new GoTween(transform, 0.05f,
				                                   new GoTweenConfig()
				                                   .scale(scaleUp, false)
				                                   );
				GoTween tweenScaleDown = new GoTween(transform, 0.05f,
				                                     new GoTweenConfig()
				                                     .scale(scaleDown, false)
				                                     );
				GoTweenChain tweenChain = new GoTweenChain();
				tweenChain
					.append(tweenScaleUp)
					.append(tweenScaleDown);
				tweenChain.setOnCompleteHandler(c => {

				                                if(functionStartGame) {
						if(PlayerPrefs.GetInt("plays") > 0) {
							menuMainScript.ShowPlay();
						} else {
							StartGame();
						}
					} else if(functionStartTutorial) {
						PlayerPrefs.SetInt("playmode", 0);
						PlayerPrefs.SetInt("tutorial", 1);
						StartGame();
					} else if(functionOpenStore) {
						menuMainScript.ShowStore();
					} else if(functionViewCredits) {
						menuMainScript.ShowCredits();
					} else if(functionViewGoals) {
						menuMainScript.ShowGoals();
					} else if(functionCreditsBack) {
						menuMainScript.HideCredits();
					} else if(functionStoreBack) {
						menuMainScript.HideStore();
					} else if(functionPlayBack) {
						menuMainScript.HidePlay();
					} else if(functionGoalsBack) {
						menuMainScript.HideGoals();
					} else if(functionLeaderboard) {
						if(Social.Active.localUser.authenticated) {
							Social.Active.ShowLeaderboardUI();
						} else {
							SocialLogin();
						}
					} else if(functionAchievements) {
						if(Social.Active.localUser.authenticated) {
							Social.Active.ShowAchievementsUI();
						} else {
							SocialLogin();
						}
					} else if(functionLogIn) {
						SocialLogin();
					} else if(functionStoreNoAds) {
						if(Unibiller.GetPurchaseCount("com.zenronia.bungle.ads") == 0) {
							Unibiller.initiatePurchase("com.zenronia.bungle.ads", string.Empty);
						}
					} else if(functionStoreRestore) {
						Unibiller.restoreTransactions();
						menuMainScript.canClick = true;
					} else if(functionPlayClassic) {
						PlayerPrefs.SetInt("playmode", 0);
						StartGame();
					} else if(functionPlayPro) {
						PlayerPrefs.SetInt("playmode", 1);
						StartGame();
					} else if(functionPlaySixSigma) {
						PlayerPrefs.SetInt("playmode", 2);
						StartGame();
					} else if(functionMoreGames) {
						CBExternal.showMoreApps(CBLocation.Default);
					} else if(functionGoalsStandard) {
						menuMainScript.goalsExtra.SetActive(false);
						menuMainScript.buttonGoalsExtra.GetComponent<TextMesh>().color = new Color(1,1,1);
						menuMainScript.goalsExtraTextCount.color = new Color(1,1,1);
						menuMainScript.goalsStandard.SetActive(true);
						menuMainScript.buttonGoalsStandard.GetComponent<TextMesh>().color = new Color(0.8f,1,0);
						menuMainScript.goalsStandardTextCount.color = new Color(0.8f,1,0);
						menuMainScript.clickTimer /= 2;
					} else if(functionGoalsExtra) {
						menuMainScript.goalsStandard.SetActive(false);
						menuMainScript.buttonGoalsStandard.GetComponent<TextMesh>().color = new Color(1,1,1);
						menuMainScript.goalsStandardTextCount.color = new Color(1,1,1);
						menuMainScript.goalsExtra.SetActive(true);
						menuMainScript.buttonGoalsExtra.GetComponent<TextMesh>().color = new Color(0.8f,1,0);
						menuMainScript.goalsExtraTextCount.color = new Color(0.8f,1,0);
						menuMainScript.clickTimer /= 2;
					} else {
						menuMainScript.canClick = true;
					}

					tweenScaleUp.destroy();
					tweenScaleDown.destroy();
					tweenChain.destroy();
				});
				tweenChain.play();
			}
		}
	}

	public void StartGame() {
		if(PlayerPrefs.GetInt("playmode") == 1) {
			gameScript.barScript.SetProMode();
		} else if(PlayerPrefs.GetInt("playmode") == 2) {
			gameScript.barScript.SetSixSigmaMode();
		}
		menuMainScript.doTweenBop = false;
		if(menuMainScript.tweenChainOllyBop != null) {
			menuMainScript.tweenChainOllyBop.pause();
			menuMainScript.tweenChainOllyBop.destroy();
		}
		if(menuMainScript.tweenBackgroundColorChain != null) {
			menuMainScript.tweenBackgroundColorChain.pause();
			menuMainScript.tweenBackgroundColorChain.destroy();
		}
		gameScript.playerScript.SetBody();
		gameScript.backgroundScript.ChangeScene(gameScript.GetStageNum());

		#if UNITY_IOS
		menuMainScript.StartGame();
		gameScript.StartScene();
		#else
		if(PlayerPrefs.GetInt("game") == 1) {
			PlayerPrefs.SetInt("game", 0);
			menuMainScript.StartGame();
			gameScript.StartScene();
		} else {
			Go.to(menuMainScript.gameObject.transform, 0.75f,
			      new GoTweenConfig()
			      .position(new Vector3(menuMainScript.transform.position.x, -menuMainScript.screenHalfHeight * 4f, menuMainScript.transform.position.z))
			      .setEaseType(GoEaseType.BackIn)
			      .onComplete(c => {
				menuMainScript.StartGame();
				gameScript.StartScene();
			}));
		}
		#endif
	}

	private void SocialLogin() {
		Social.localUser.Authenticate(SocialAuthentication);
	}

	void SocialAuthentication (bool authenticated) {
		if (authenticated) {
			Debug.Log("Authenticated, checking leaderboards");
			
			#if UNITY_ANDROID
			PlayerPrefs.SetInt("googleplaylogins", -1);
			#endif

			menuMainScript.loginGooglePlay.SetActive(false);
			menuMainScript.leaderboardGooglePlay.SetActive(true);
			menuMainScript.achievementsGooglePlay.SetActive(true);
			
			if(PlayerPrefs.GetInt("highscore") > 0) {
				string leaderboardId = string.Empty;
				#if UNITY_ANDROID
				if(PlayerPrefs.GetInt("amazon") == 1) {
					leaderboardId = "bungle_leaderboard";
				} else {
					leaderboardId = "CgkI1fTrrf0bEAIQAA";
				}
				#endif
				Social.Active.ReportScore(PlayerPrefs.GetInt("highscore"), leaderboardId, (bool success) => {
					Debug.Log(success ? "Reported classic score successfully" : "Failed to report score");
				});
			}
			if(PlayerPrefs.GetInt("highscorepro") > 0) {
				string leaderboardId = string.Empty;
				#if UNITY_ANDROID
				if(PlayerPrefs.GetInt("amazon") == 1) {
					leaderboardId = "bungle_leaderboardpro";
				} else {
					leaderboardId = "CgkI1fTrrf0bEAIQEA";
				}
				#endif
				Social.Active.ReportScore(PlayerPrefs.GetInt("highscorepro"), leaderboardId, (bool success) => {
					Debug.Log(success ? "Reported pro score successfully" : "Failed to report score");
				});
			}
			if(PlayerPrefs.GetInt("highscoresixsigma") > 0) {
				string leaderboardId = string.Empty;
				#if UNITY_ANDROID
				if(PlayerPrefs.GetInt("amazon") == 1) {
					leaderboardId = "bungle_leaderboardsixsigma";
				} else {
					leaderboardId = "CgkI1fTrrf0bEAIQEQ";
				}
				#endif
				Social.Active.ReportScore(PlayerPrefs.GetInt("highscoresixsigma"), leaderboardId, (bool success) => {
					Debug.Log(success ? "Reported six sigma score successfully" : "Failed to report score");
				});
			}
		} else {
			Debug.Log("Failed to authenticate");
		}
	}

	void CheckStoreHide() {
		if(Unibiller.GetPurchaseCount("com.zenronia.bungle.ads") > 0) {
			menuMainScript.storeDefault.SetActive(false);
			menuMainScript.storeBought.SetActive(true);
		}
	}

	void onBillerReady(UnibillState state) {
		Debug.Log("onBillerReady:" + state);
	}

	void onTransactionsRestored(bool success) {
		Debug.Log("Transactions restored.");
		CheckStoreHide();
	}
	
	void onPurchased (PurchaseEvent e) {
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log ("Receipt: " + e.Receipt);
		Debug.Log(string.Format("{0} has now been purchased {1} times.", 
		                        e.PurchasedItem.name, 
		                        Unibiller.GetPurchaseCount(e.PurchasedItem)));
		UnityAnalytics.Transaction(e.PurchasedItem.Id, e.PurchasedItem.priceInLocalCurrency, e.PurchasedItem.isoCurrencySymbol, e.Receipt, null);
		CheckStoreHide();
		menuMainScript.canClick = true;
	}
	void onCancelled (PurchasableItem item) {
		Debug.Log("Purchase cancelled: " + item.Id);
		menuMainScript.canClick = true;
	}
	void onFailed (PurchasableItem item) {
		Debug.Log("Purchase failed: " + item.Id);
		menuMainScript.canClick = true;
	}

	void didDismissMoreAppsEvent(CBLocation location) {
		Debug.Log("didDismissMoreAppsEvent");
		menuMainScript.canClick = false;
		menuMainScript.clickTimer = menuMainScript.clickTimerMax;
	}
	void didCloseMoreAppsEvent(CBLocation location) {
		Debug.Log("didCloseMoreAppsEvent");
		menuMainScript.canClick = false;
		menuMainScript.clickTimer = menuMainScript.clickTimerMax;
	}
	void didShowMoreAppsEvent(CBLocation location) {
		Debug.Log("didShowMoreAppsEvent");
		menuMainScript.canClick = false;
		menuMainScript.clickTimer = 60;
	}
}
