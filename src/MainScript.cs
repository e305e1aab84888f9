using UnityEngine;

public class MainScript : MonoBehaviour {

	public GameObject menu;
	public GameObject game;
	public GameObject pause;
	public GameObject continueMenu;
	public GameObject gameOver;

	void Awake () {
		if(PlayerPrefs.GetInt("amazon") == 1) {
			bool isReady = AGSClient.IsServiceReady();
			if (!isReady) {
				AGSClient.ServiceReadyEvent += serviceReadyHandler;
				AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;
				bool playServicesIsAvailable = true;
				bool logInWithPlayServices = true;
				bool forceSignIn = false;
				AGSClient.Init(playServicesIsAvailable, logInWithPlayServices, forceSignIn);
			}
		}

		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.orientation = ScreenOrientation.AutoRotation;

		Debug.Log("Camera Size: " + Camera.main.orthographicSize);
		Debug.Log("Screen Size: " + Screen.width + "x" + Screen.height);

		float orthoWidth = 1024;
		float orthoHeight = 768;
		float orthoSize = orthoWidth / Screen.width * Screen.height / 2 / 100;
		float screenAspect = Screen.width * 1.0f / Screen.height * 1.0f;
		if(screenAspect > orthoWidth / orthoHeight) {
			Debug.Log("CHANGE ORTHO");
			orthoSize = screenAspect / (orthoWidth / orthoHeight) * orthoSize;
		}
		Camera.main.orthographicSize = orthoSize;

		menu.SetActive(true);
		game.SetActive(true);
		pause.SetActive(false);
		continueMenu.SetActive(false);
		gameOver.SetActive(false);

		if(!PlayerPrefs.HasKey("highscore")) {
			PlayerPrefs.SetInt("highscore", 0);
		}
		if(!PlayerPrefs.HasKey("highscorepro")) {
			PlayerPrefs.SetInt("highscorepro", 0);
		}
		if(!PlayerPrefs.HasKey("highscoresixsigma")) {
			PlayerPrefs.SetInt("highscoresixsigma", 0);
		}
		PlayerPrefs.SetString("state", "mainmenu");
		if(!PlayerPrefs.HasKey("plays")) {
			PlayerPrefs.SetInt("plays", 0);
		}
		if(!PlayerPrefs.HasKey("tutorial")) {
			PlayerPrefs.SetInt("tutorial", 1);
		}
		if(!PlayerPrefs.HasKey("unlock")) {
			PlayerPrefs.SetInt("unlock", 3);
		}
		if(!PlayerPrefs.HasKey("menu")) {
			PlayerPrefs.SetInt("menu", 0);
		}
		if(!PlayerPrefs.HasKey("game")) {
			PlayerPrefs.SetInt("game", 0);
		}
		if(!PlayerPrefs.HasKey("adcount")) {
			PlayerPrefs.SetInt("adcount", 3);
		}
		if(!PlayerPrefs.HasKey("adnum")) {
			PlayerPrefs.SetInt("adnum", 0);
		}
		if(!PlayerPrefs.HasKey("playmode")) {
			PlayerPrefs.SetInt("playmode", 0);
		}
		if(!PlayerPrefs.HasKey("googleplaylogins")) {
			PlayerPrefs.SetInt("googleplaylogins", 0);
		}
		if(!PlayerPrefs.HasKey("muteSound")) {
			PlayerPrefs.SetInt("muteSound", 0);
		}
		if(!PlayerPrefs.HasKey("muteMusic")) {
			PlayerPrefs.SetInt("muteMusic", 0);
		}
		for(int i = 0; i < 20; i++) {

			if(!PlayerPrefs.HasKey("unlockExtra" + i)) {
				PlayerPrefs.SetInt("unlockExtra" + i, 0);
			}

			for(int k = 0; k < 5; k++) {
				if(!PlayerPrefs.HasKey("unlockExtraCount" + i + "-" + k)) {
					PlayerPrefs.SetInt("unlockExtraCount" + i + "-" + k, 0);
				}
			}
		}
		if(PlayerPrefs.GetInt("unlockExtraCount8-2") <= 0) {
			PlayerPrefs.SetInt("unlockExtraCount8-2", PlayerPrefs.GetInt("unlockExtraCount5-2"));
		}
		if(PlayerPrefs.GetInt("unlockExtraCount9-0") <= 0) {
			PlayerPrefs.SetInt("unlockExtraCount9-0", PlayerPrefs.GetInt("unlockExtraCount1-0"));
		}
		if(PlayerPrefs.GetInt("unlockExtraCount9-2") <= 0) {
			PlayerPrefs.SetInt("unlockExtraCount9-2", PlayerPrefs.GetInt("unlockExtraCount2-1"));
		}
		if(PlayerPrefs.GetInt("unlockExtraCount10-0") <= 0) {
			PlayerPrefs.SetInt("unlockExtraCount10-0", PlayerPrefs.GetInt("unlockExtraCount1-2"));
		}
		if(PlayerPrefs.GetInt("unlockExtraCount11-0") <= 0) {
			PlayerPrefs.SetInt("unlockExtraCount11-0", PlayerPrefs.GetInt("unlockExtraCount2-0"));
		}
		if(PlayerPrefs.GetInt("unlockExtraCount11-2") <= 0) {
			PlayerPrefs.SetInt("unlockExtraCount11-2", PlayerPrefs.GetInt("unlockExtraCount5-0"));
		}

		#if UNITY_ANDROID
		if(PlayerPrefs.GetInt("amazon") == 1) {
			Social.Active = GameCircleSocial.Instance;
		} else {
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
			GooglePlayGames.PlayGamesPlatform.Activate();
		}
		#endif
		if(!Social.Active.localUser.authenticated) {
			#if UNITY_ANDROID
			if(PlayerPrefs.GetInt("amazon") == 1) {
				Social.localUser.Authenticate(SocialAuthentication);
			} else if(PlayerPrefs.GetInt("googleplaylogins") <= 0) {
				Social.localUser.Authenticate(SocialAuthentication);
				PlayerPrefs.SetInt("googleplaylogins", 1);
			}
			#else
			Social.localUser.Authenticate(SocialAuthentication);
			#endif
		}
	}

	void Start () {
		Time.timeScale = 1;
	}

	void Update () {
	
	}

	void serviceNotReadyHandler(string error) {
		Debug.Log("Service is not ready");
	}

	void serviceReadyHandler() {
		Debug.Log("Service is ready");
	}

	void SocialAuthentication (bool authenticated) {
		if (authenticated) {
			Debug.Log("Authenticated, checking leaderboards");

			#if UNITY_ANDROID
			PlayerPrefs.SetInt("googleplaylogins", -1);
			#endif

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
}
