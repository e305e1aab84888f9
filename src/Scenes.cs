/*
 * Builds each scene's objects in code and registers the builders with Engine as "Start" and
 * "Default"; Program.Boot then loads "Start" by that name. Each builder starts a fresh shared
 * scripts list, and every script attached through Add is recorded in it. BuildDefault makes
 * MainScript's five roots and fills each through its Build method. It then runs Wire over every
 * recorded script, so unset fields are filled only after all objects and scripts exist. Build
 * order matters: BuildPause and BuildContinue fetch the MenuPauseButtonScript that BuildGame
 * attaches, and BuildGame reads the bar fields that BuildBars sets.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The two scenes, set up in code where Unity would load them from its scene files: every object
/// the scripts' public fields name, with the scripts attached and the fields wired. Art is blank
/// placeholder sprites and clips. An object field left unset is wired to the script of that type,
/// or to the child named like the field, made when missing.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Jobs below standardJobs go to the standard lists and the rest to the Extra lists, so loop
	/// index 14 becomes "jobExtra0" and index 29 becomes "jobExtra15".
	/// </summary>
	public const int standardJobs = 14;
	public const int extraJobs = 16;

	/// <summary>
	/// Scripts in the order they were attached during the current build. FindScript and Wire search
	/// it front to back, so the first match wins.
	/// </summary>
	static List<MonoBehaviour> scripts;

	public static void Register() {
		Engine.RegisterScene("Start", BuildStart);
		Engine.RegisterScene("Default", BuildDefault);
	}

	static void BuildStart() {
		scripts = new List<MonoBehaviour>();
		Obj("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
		// The Start scene gets no Wire pass, so logo is the only StartScript field set here.
		StartScript start = Add<StartScript>(Obj("Start", null));
		start.logo = Sprite("logo", null, 0, 0, 4, 2);
	}

	static void BuildDefault() {
		scripts = new List<MonoBehaviour>();
		GameObject cameraObject = Obj("Main Camera", null, 0, 0, -10);
		cameraObject.AddComponent<Camera>();
		Add<CameraScript>(cameraObject);

		MainScript main = Add<MainScript>(Obj("Main", null));
		main.menu = Obj("menu", null, 0, 0, -5);
		main.game = Obj("game", null);
		main.pause = Obj("pause", null, 0, 0, -20);
		main.continueMenu = Obj("continueMenu", null, 0, 0, -20);
		main.gameOver = Obj("gameOver", null, 0, 0, -10);
		Add<UnityAnalyticsIntegration>(Obj("UnityAnalytics", null));

		// BuildGame must run first. If it did not, FindScript in BuildPause would return null and
		// setting menuGameButtonScript on it would throw.
		BuildGame(main.game.transform);
		BuildMenu(main.menu.transform);
		BuildPause(main.pause.transform);
		BuildContinue(main.continueMenu.transform);
		BuildGameOver(main.gameOver.transform);

		// Wiring waits until every tree is built. That lets a field take a script from any tree
		// and find a child of its name before a new one is made.
		foreach (MonoBehaviour script in scripts.ToArray()) {
			Wire(script);
		}
	}

	static void BuildGame(Transform game) {
		// GameScript sits on the game root itself, so Wire searches the whole game tree for
		// children named like its object fields.
		GameScript gameScript = Add<GameScript>(game.gameObject);
		Add<SoundScript>(Obj("sound", game));
		Add<GoalManagerScript>(Obj("goalManager", game));
		gameScript.transformTarget = Obj("transformTarget", game, 0, 2.5f).transform;

		BackgroundScript background = Add<BackgroundScript>(Obj("background", game, 0, 0, 10));
		PlayerScript player = Add<PlayerScript>(Obj("player", game, 0, -0.3f));
		Sprite("carryObject", player.transform, 0, 0.8f, 0.5f, 0.5f);
		// The item template is built with no parent. Its ItemScript is still recorded for wiring,
		// and its two sprite lists are filled per job in the loop below.
		GameObject prefabItem = Engine.Prefab(Sprite("item", null, 0, 0, 0.5f, 0.5f, -0.5f));
		prefabItem.AddComponent<Rigidbody2D>().isKinematic = true;
		ItemScript item = Add<ItemScript>(prefabItem);
		item.sprites = new List<Sprite>();
		item.spritesExtra = new List<Sprite>();
		gameScript.prefabItem = prefabItem;
		// One pass per job, 30 in all. Each pass adds a scene, a colour, an item sprite and a body
		// at the same index of matching lists, because BackgroundScript, ItemScript and
		// PlayerScript all pick by stage index.
		for (int i = 0; i < standardJobs + extraJobs; i++) {
			bool extra = i >= standardJobs;
			string job = extra ? "jobExtra" + (i - standardJobs) : "job" + i;
			GameObject scene = Sprite("scene-" + job, background.transform, 0, 0, 10.24f, 7.68f);
			// Only job 0's scene starts shown. The colour takes i·37, i·61 and i·83 modulo 100 as
			// hundredths: job 1 gets (0.37, 0.61, 0.83), job 2 gets (0.74, 0.22, 0.66), and job 0
			// is black.
			scene.SetActive(i == 0);
			(extra ? background.scenesExtra : background.scenes).Add(scene);
			(extra ? background.colorsExtra : background.colors).Add(new Color((i * 37 % 100) / 100f, (i * 61 % 100) / 100f, (i * 83 % 100) / 100f));
			(extra ? item.spritesExtra : item.sprites).Add(new Sprite("item-" + job, 0.5f, 0.5f));
			// Each body carries a jaw child, which PlayerBodyScript.body2 points to. Bodies start
			// hidden until PlayerScript.SetBody shows the one for the current stage.
			GameObject body = Sprite(job, player.transform, 0, 0, 1, 1.5f);
			Add<PlayerBodyScript>(body).body2 = Sprite("jaw", body.transform, 0, -0.5f, 0.6f, 0.3f);
			body.AddComponent<Animator>();
			body.SetActive(false);
			(extra ? player.bodiesExtra : player.bodies).Add(body);
		}

		// BuildBars must come before the boss lines below, which read gameScript.barScript,
		// barGreen, barRed and the first green and blue bar sprites.
		BuildBars(game, gameScript);

		ArrowScript arrow = Add<ArrowScript>(Sprite("arrow", game, 0, -2.3f, 0.4f, 0.4f));
		// Named like ArrowScript's arrowGlow field, so Wire links this child instead of making
		// another.
		Sprite("arrowGlow", arrow.transform, 0, 0, 0.6f, 0.6f);

		HUDScript hud = Add<HUDScript>(Obj("hud", game, 0, 0, -2));
		Text("scoreCounter", hud.transform, 0, 0, "0");
		Text("scoreCounterDropShadow", hud.transform, 0, 0, "0");
		Text("textMain", hud.transform, 0, 0, "");
		Text("textMainDropshadow", hud.transform, 0, 0, "");
		// This button's menuGameButtonScript is set later, in BuildPause, once the resume button
		// exists.
		GameObject pauseButton = Button("pauseButton", hud.transform, 0, 0, 0);
		Add<MenuPauseButtonScript>(pauseButton);

		GameObject actionButton = Obj("actionButton", game);
		Add<ActionButtonScript>(actionButton);
		actionButton.SetActive(false);

		WalkieScript walkie = Add<WalkieScript>(Obj("walkie", game, 10, 0, -1));
		GameObject walkieSprite = Button("walkieSprite", walkie.transform, 0, 0, 0);
		walkie.walkieSprite = walkieSprite.GetComponent<SpriteRenderer>();
		walkie.walkieSprites = new List<Sprite>();
		walkie.walkieSpritesBonk = new List<Sprite>();
		// Three walker frames, each paired by index with its "-bonk" frame.
		for (int i = 0; i < 3; i++) {
			walkie.walkieSprites.Add(new Sprite("walker" + i, 1, 1));
			walkie.walkieSpritesBonk.Add(new Sprite("walker" + i + "-bonk", 1, 1));
		}

		// The authored x of -10 only lasts until the first spawn. PowerupScript.Start hides the
		// object at scale 0, and Enable moves it to the left start point. The Button collider is
		// what its CheckAction overlaps.
		PowerupScript powerup = Add<PowerupScript>(Button("powerup", game, -10, 1.5f, -1));
		powerup.sprites = new List<Sprite>();
		// Listed in PowerupScript's effect order, because Enable shows sprites[effect] for the
		// randomly chosen index.
		foreach (string effect in new string[] { "speeddown", "bargrow", "zone", "earthquake", "freemiss", "foresight", "flip", "slowtime" }) {
			powerup.sprites.Add(new Sprite("powerup-" + effect, 0.8f, 0.8f));
		}

		BossScript boss = Add<BossScript>(Obj("boss", game, 0, 0, -8));
		GameObject bubble = Sprite("bossBubble", boss.transform, -2, -0.5f, 3, 1.5f);
		boss.bossText = Text("bossText", bubble.transform, 0, 0, "");
		GameObject bubbleTutorial = Sprite("bossBubbleTutorial", boss.transform, -3, -0.8f, 5, 2);
		boss.bossTextTutorial = Text("bossTextTutorial", bubbleTutorial.transform, 0, 0, "");
		GameObject bossButton = Button("bossTutorialButton", boss.transform, -1, -0.8f, -1);
		Add<BossButtonScript>(bossButton);
		boss.objectPlayer = player.gameObject;
		boss.objectBar = gameScript.barScript.gameObject;
		boss.objectBarSetGreen = gameScript.barGreen;
		// barGreens[0] and barBlues[0] belong to barSingle0, the first bar BuildBars makes.
		boss.objectBarGreen = gameScript.barScript.barGreens[0].gameObject;
		boss.objectBarBlue = gameScript.barScript.barBlues[0].gameObject;
		boss.objectBarRed = gameScript.barScript.barRed;
		boss.objectPowerup = powerup.gameObject;
		boss.objectWalkie = walkie.gameObject;
	}

	static void BuildBars(Transform game, GameScript gameScript) {
		BarScript bars = Add<BarScript>(Obj("bars", game, 0, -2.9f));
		gameScript.barScript = bars;
		bars.barRed = Sprite("barRed", bars.transform, 0, 0, 6.4f, 0.3f).GetComponent<SpriteRenderer>();
		gameScript.barRed = bars.barRed.gameObject;
		// Same size as the red bar, 0.05 nearer in z, and hidden from the start.
		bars.barYellow = Sprite("barYellow", bars.transform, 0, 0, 6.4f, 0.3f, -0.05f).GetComponent<SpriteRenderer>();
		bars.barYellow.gameObject.SetActive(false);
		gameScript.barGreen = Obj("barGreen", bars.transform, 0, 0, -0.1f);

		// Reflection finds BarScript's barSetSingle…barSetQuint and barSingle…barQuint fields by
		// these names. If a name does not match, GetField returns null and the build throws.
		string[] setNames = { "Single", "Double", "Triple", "Quad", "Quint" };
		// Bars get narrower as a set grows. The 2-unit-wide bar sprites end up 1 unit wide in
		// Single and 0.3 units wide in Quint.
		float[] scales = { 0.5f, 0.3f, 0.2f, 0.17f, 0.15f };
		for (int n = 1; n <= 5; n++) {
			GameObject set = Obj("barSet" + setNames[n - 1], gameScript.barGreen.transform);
			typeof(BarScript).GetField("barSet" + setNames[n - 1]).SetValue(bars, set);
			List<GameObject> list = (List<GameObject>)typeof(BarScript).GetField("bar" + setNames[n - 1]).GetValue(bars);
			for (int i = 0; i < n; i++) {
				// Bars are spaced 1.2 units apart and centred on the set: three bars sit at -1.2,
				// 0 and 1.2, and four at -1.8, -0.6, 0.6 and 1.8.
				GameObject bar = Obj("bar" + setNames[n - 1] + i, set.transform, (i - (n - 1) / 2f) * 1.2f, 0);
				bar.transform.localScale = new Vector3(scales[n - 1], 1, 1);
				Add<BarObjectScript>(bar);
				list.Add(bar);
				// The three colour lists grow together, so index k in each refers to the same bar.
				// Single's bar is 0, Double's are 1–2, Triple's 3–5, and so on, 15 in all.
				bars.barGreens.Add(BarSprite("green", bar.transform));
				bars.barBlues.Add(BarSprite("blue", bar.transform));
				bars.barPurps.Add(BarSprite("purple", bar.transform));
			}
		}
	}

	static BarSpriteScript BarSprite(string colour, Transform bar) {
		// Sits 0.01 in front of its bar, which scales its width.
		GameObject go = Sprite(colour, bar, 0, 0, 2, 0.3f, -0.01f);
		go.tag = "BarSprite";
		return Add<BarSpriteScript>(go);
	}

	static void BuildMenu(Transform menu) {
		MenuMainScript main = Add<MenuMainScript>(menu.gameObject);
		main.background = Sprite("background", menu, 0, 0, 10.24f, 3, 1);
		main.slideMain = Obj("slideMain", menu);
		Transform slide = main.slideMain.transform;
		main.logo = Sprite("logo", slide, 0, 2, 4, 1.5f);
		main.olly = Sprite("olly", menu, 3.2f, -1.25f, 1.5f, 2);
		main.ollyBody = Sprite("ollyBody", main.olly.transform, 0, 0, 1.5f, 2);
		main.ghostCrab = Sprite("ghostCrab", menu, -4, 3, 1, 1);
		main.speechBubble = Sprite("speechBubble", menu, 1, 0.8f, 3, 1.5f);
		main.speechBubbleText = Text("speechBubbleText", main.speechBubble.transform, 0, 0, "CHECK THE JOBS MENU\nFOR HOW TO UNLOCK\nNEW CONTENT!");
		// Enlarged by 1.5 and given a colour cycle between white and orange.
		GameObject play = MenuButton("buttonPlay", menu, 0, -0.6f, "functionStartGame");
		play.transform.localScale = new Vector3(1.5f, 1.5f, 1);
		MenuButtonColorCycle cycle = Add<MenuButtonColorCycle>(play);
		cycle.color1 = new Color(1, 1, 1);
		cycle.color2 = new Color(1, 0.8f, 0);
		MenuButton("buttonCredits", slide, 0, 0, "functionViewCredits");
		MenuButton("buttonTutorial", slide, 0, 0, "functionStartTutorial");
		MenuButton("buttonStore", slide, 0, 0, "functionOpenStore");
		MenuButton("buttonGoals", slide, 0, 0, "functionViewGoals");
		MenuButton("buttonMoreGames", slide, 0, 0, "functionMoreGames");
		MenuButton("leaderboardGameCenter", slide, 0, 0, "functionLeaderboard");
		MenuButton("leaderboardGooglePlay", slide, -1.5f, 0, "functionLeaderboard");
		MenuButton("achievementsGooglePlay", slide, -0.4f, 0, "functionAchievements");
		MenuButton("loginGooglePlay", slide, -1.5f, 0, "functionLogIn");
		string[] links = { "buttonTwitter", "https://twitter.example/game", "buttonFacebook", "https://facebook.example/game",
			"buttonGoogle", "https://plus.google.example/game", "buttonTumblr", "https://tumblr.example/game" };
		// links alternates a button name with the address it opens, so the loop steps by two.
		for (int i = 0; i < links.Length; i += 2) {
			Add<MenuButtonWeblinkScript>(Button(links[i], slide, 0, 0, 0)).URL = links[i + 1];
		}

		main.slideCredits = Obj("slideCredits", menu);
		Text("credits", main.slideCredits.transform, 0, 0, "CREDITS\nGAME BY THE STUDIO");
		main.backCredits = MenuButton("backCredits", menu, 0, 0, "functionCreditsBack");

		main.slideStore = Obj("slideStore", menu);
		main.storeDefault = Obj("storeDefault", main.slideStore.transform);
		MenuButton("buttonNoAds", main.storeDefault.transform, -1.5f, 0, "functionStoreNoAds");
		MenuButton("buttonRestore", main.storeDefault.transform, 1.5f, 0, "functionStoreRestore");
		main.noAdsPrice = Text("noAdsPrice", main.storeDefault.transform, -1.5f, -1, "BUY");
		main.noAdsPriceDropshadow = Text("noAdsPriceDropshadow", main.storeDefault.transform, -1.5f, -1, "BUY");
		main.storeBought = Obj("storeBought", main.slideStore.transform);
		Text("thanks", main.storeBought.transform, 0, 0, "THANK YOU\nFOR YOUR\nSUPPORT!");
		// The store opens on storeDefault; the thank-you branch starts hidden.
		main.storeBought.SetActive(false);
		main.swag1 = Sprite("swag1", main.slideStore.transform, -2, 2, 1, 1);
		main.swag2 = Sprite("swag2", main.slideStore.transform, 0, 2, 1, 1);
		main.swag3 = Sprite("swag3", main.slideStore.transform, 2, 2, 1, 1);
		main.backStore = MenuButton("backStore", menu, 0, 0, "functionStoreBack");

		main.slidePlay = Obj("slidePlay", menu);
		string[] modes = { "Classic", "Pro", "SixSigma" };
		for (int i = 0; i < 3; i++) {
			// Mode columns sit at x -3, 0 and 3. The reflected field names are
			// functionPlayClassic, functionPlayPro and functionPlaySixSigma.
			MenuButton("buttonPlay" + modes[i], main.slidePlay.transform, (i - 1) * 3, 0, "functionPlay" + modes[i]);
			Text("highScore" + modes[i], main.slidePlay.transform, (i - 1) * 3, -1, "");
			Text("highScore" + modes[i] + "Dropshadow", main.slidePlay.transform, (i - 1) * 3, -1, "");
		}
		main.backPlay = MenuButton("backPlay", menu, 0, 0, "functionPlayBack");

		main.slideGoals = Obj("slideGoals", menu);
		Transform goals = main.slideGoals.transform;
		// The tab label's TextMesh is added to the button object itself rather than to a child.
		main.buttonGoalsStandard = MenuButton("buttonGoalsStandard", goals, -2, 2.7f, "functionGoalsStandard").AddComponent<TextMesh>();
		main.buttonGoalsStandard.text = "STANDARD";
		main.buttonGoalsExtra = MenuButton("buttonGoalsExtra", goals, 2, 2.7f, "functionGoalsExtra").AddComponent<TextMesh>();
		main.buttonGoalsExtra.text = "EXTRA";
		main.goalsStandard = Obj("goalsStandard", goals);
		main.goalsExtra = Obj("goalsExtra", goals);
		main.goalsStandardTextCount = Text("goalsStandardTextCount", goals, -2, 2.2f, "");
		main.goalsStandardTextCountDropshadow = Text("goalsStandardTextCountDropshadow", goals, -2, 2.2f, "");
		main.goalsExtraTextCount = Text("goalsExtraTextCount", goals, 2, 2.2f, "");
		main.goalsExtraTextCountDropshadow = Text("goalsExtraTextCountDropshadow", goals, 2, 2.2f, "");
		main.goalsStandardTextJob = Text("goalsStandardTextJob", main.goalsStandard.transform, 0, -3, "");
		main.goalsStandardTextJobDropshadow = Text("goalsStandardTextJobDropshadow", main.goalsStandard.transform, 0, -3, "");
		main.goalsExtraTextJob = new List<TextMesh>();
		main.goalsExtraTextJobDropshadow = new List<TextMesh>();
		// Three lines per column, stepping down 0.4 from -2.4, so they sit at -2.4, -2.8 and -3.2.
		for (int i = 0; i < 3; i++) {
			main.goalsExtraTextJob.Add(Text("goalsExtraTextJob" + i, main.goalsExtra.transform, 0, -2.4f - i * 0.4f, ""));
			main.goalsExtraTextJobDropshadow.Add(Text("goalsExtraTextJobDropshadow" + i, main.goalsExtra.transform, 0, -2.4f - i * 0.4f, ""));
		}
		main.goalsExtraGlow = Sprite("goalsExtraGlow", main.goalsExtra.transform, 0, 0, 1.5f, 1.5f);
		main.goalsExtraGlow.SetActive(false);
		main.backGoals = MenuButton("backGoals", menu, 0, 0, "functionGoalsBack");
	}

	static void BuildPause(Transform pause) {
		Add<MenuPauseScript>(pause.gameObject);
		Sprite("pauseBackground", pause, 0, 0, 10.24f, 7.68f, 1);
		// The HUD pause button forwards to this resume button's PauseGame, so both toggle pause
		// the same way.
		MenuGameButtonScript resume = GameButton("buttonResume", pause, 0, 1, "functionPauseGame");
		FindScript<MenuPauseButtonScript>().menuGameButtonScript = resume;
		GameButton("buttonExit", pause, -3, -1, "functionExitGame");
		GameButton("buttonReset", pause, -1.5f, -1, "functionResetGame");
		Toggle(GameButton("buttonSound", pause, 0, -1, "functionSoundToggle"), "sound");
		Toggle(GameButton("buttonMusic", pause, 1.5f, -1, "functionMusicToggle"), "music");
		// The sign-in and leaderboard buttons share one spot. MenuPauseScript, wired to these
		// children by field name, shows only one of them depending on whether the player is signed
		// in.
		GameButton("loginGooglePlay", pause, 3, -1, "functionLogIn");
		GameButton("leaderboardGooglePlay", pause, 3, -1, "functionLeaderboard");
		GameButton("achievementsGooglePlay", pause, 4.2f, -1, "functionAchievements");
	}

	static void Toggle(MenuGameButtonScript button, string what) {
		button.altSprite = new Sprite(what + "On", 1, 1);
		button.altSprite2 = new Sprite(what + "Off", 1, 1);
	}

	static void BuildContinue(Transform overlay) {
		MenuContinueScript menu = Add<MenuContinueScript>(overlay.gameObject);
		menu.background = Sprite("continueBackground", overlay, 0, 0, 10.24f, 7.68f, 1);
		// The continue overlay gets the HUD pause button that BuildGame attached.
		menu.pauseButton = FindScript<MenuPauseButtonScript>().gameObject;
		menu.pauseContent = Obj("pauseContent", overlay);
		Transform content = menu.pauseContent.transform;
		// Each text has a twin with "Dropshadow" appended at the same spot.
		foreach (string name in new string[] { "currentScore", "highscore", "nextGoal", "gameMode" }) {
			Text(name, content, 0, 0, "");
			Text(name + "Dropshadow", content, 0, 0, "");
		}
		GameButton("buttonContinueYes", content, -1.5f, -2, "functionContinueYes");
		GameButton("buttonContinueNo", content, 1.5f, -2, "functionContinueNo");
	}

	static void BuildGameOver(Transform gameOver) {
		MenuGameOverScript menu = Add<MenuGameOverScript>(gameOver.gameObject);
		menu.background = Sprite("gameOverBackground", gameOver, 0, 0, 10.24f, 3, 1);
		menu.buttons = new List<GameObject>();
		// GameOverButton also appends each button to menu.buttons, in the order made here.
		menu.buttonExit = GameOverButton(menu, "buttonExit", gameOver, 0, 0, "functionExitGame");
		menu.buttonReplay = GameOverButton(menu, "buttonReplay", gameOver, 0, -2.4f, "functionReplayGame");
		menu.buttonMoreGames = GameOverButton(menu, "buttonMoreGames", gameOver, 0, 0, "functionMoreGames");
		menu.leaderboardGooglePlay = GameOverButton(menu, "leaderboardGooglePlay", gameOver, 0, 0, "functionLeaderboard");
		menu.achievementsGooglePlay = GameOverButton(menu, "achievementsGooglePlay", gameOver, 0, 0, "functionAchievements");
		menu.loginGooglePlay = GameOverButton(menu, "loginGooglePlay", gameOver, 0, 0, "functionLogIn");
		menu.leaderboardGameCenter = GameOverButton(menu, "leaderboardGameCenter", gameOver, 0, 0, "functionLeaderboard");
		menu.social = Obj("social", gameOver, 0, -1.2f);
		GameOverButton(menu, "buttonFacebook", menu.social.transform, -0.6f, 0, "functionFacebook");
		GameOverButton(menu, "buttonTwitter", menu.social.transform, 0.6f, 0, "functionTwitter");
		// Made with GameButton, so it stays out of menu.buttons but is marked isGameOver by hand.
		// The 20 by 20 collider at scale 0.05 still covers 1 by 1 world unit.
		menu.disableAds = GameButton("disableAds", gameOver, -3, -2.4f, "functionStoreNoAds").gameObject;
		menu.disableAds.GetComponent<MenuGameButtonScript>().isGameOver = true;
		menu.disableAds.transform.localScale = new Vector3(0.05f, 0.05f, 1);
		menu.disableAds.GetComponent<BoxCollider2D>().size = new Vector2(20, 20);
		menu.disableAds.SetActive(false);
		menu.facebookThanks = Text("facebookThanks", gameOver, -1, -1.9f, "THANKS FOR SHARING!").gameObject;
		menu.twitterThanks = Text("twitterThanks", gameOver, 1, -1.9f, "THANKS FOR TWEETING!").gameObject;
		menu.unlock = Sprite("unlock", gameOver, 2, -0.5f, 3, 1.5f);
		menu.unlockName = Text("unlockName", menu.unlock.transform, 0.5f, 0, "");
		menu.olly = Sprite("olly", gameOver, 0, 0, 1.5f, 2);
		menu.bottom = Obj("bottom", gameOver);
		string[] texts = { "gameMode", "gameOverScore", "gameOverHighScore", "gameOverGoal" };
		for (int i = 0; i < texts.Length; i++) {
			// Only the high-score line starts with text. The four rows sit at y 2.2, 1.5, 0.8 and
			// 0.1.
			string text = texts[i] == "gameOverHighScore" ? "NEW BEST!" : "";
			Text(texts[i], gameOver, 0, 2.2f - i * 0.7f, text);
			Text(texts[i] + "Dropshadow", gameOver, 0, 2.2f - i * 0.7f, text);
		}

		// The popup template, which MenuUnlockScript.Init later pops in from scale 0, lives
		// outside the game-over tree.
		GameObject popup = Engine.Prefab(Sprite("menuUnlock", null, 0, 0, 4, 2, -30));
		Add<MenuUnlockScript>(popup);
		menu.menuUnlockPrefeb = popup;
	}

	static GameObject GameOverButton(MenuGameOverScript menu, string name, Transform parent, float x, float y, string function) {
		MenuGameButtonScript button = GameButton(name, parent, x, y, function);
		button.isGameOver = true;
		menu.buttons.Add(button.gameObject);
		return button.gameObject;
	}

	static GameObject MenuButton(string name, Transform parent, float x, float y, string function) {
		GameObject go = Button(name, parent, x, y, 0);
		// Sets the named bool flag on the new MenuButtonScript to true. A misspelt name makes
		// GetField return null and throws.
		typeof(MenuButtonScript).GetField(function).SetValue(Add<MenuButtonScript>(go), true);
		return go;
	}

	static MenuGameButtonScript GameButton(string name, Transform parent, float x, float y, string function) {
		// Game buttons sit at z -1, one unit nearer than menu buttons, which Button places at 0.
		MenuGameButtonScript button = Add<MenuGameButtonScript>(Button(name, parent, x, y, -1));
		typeof(MenuGameButtonScript).GetField(function).SetValue(button, true);
		return button;
	}

	/// <summary>
	/// A null parent makes a root object; the position given is then effectively a world position.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Sprite(string name, Transform parent, float x, float y, float width, float height, float z = 0) {
		GameObject go = Obj(name, parent, x, y, z);
		// The sprite takes the object's name. PrintScreen shows a sprite's name in brackets only
		// when it differs from the object's name.
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name, width, height);
		return go;
	}

	/// <summary>A button: a 1 by 1 sprite with a box collider of the same size.</summary>
	static GameObject Button(string name, Transform parent, float x, float y, float z) {
		GameObject go = Sprite(name, parent, x, y, 1, 1, z);
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	static TextMesh Text(string name, Transform parent, float x, float y, string text) {
		// Every text sits 0.1 in front of its parent.
		TextMesh mesh = Obj(name, parent, x, y, -0.1f).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static T Add<T>(GameObject go) where T : MonoBehaviour {
		T script = go.AddComponent<T>();
		// Recording here is what makes a script visible to FindScript and Wire.
		scripts.Add(script);
		return script;
	}

	static T FindScript<T>() where T : MonoBehaviour {
		// Returns the first attached script of that type, or null if none was attached yet.
		return (T)scripts.Find(s => s is T);
	}

	/// <summary>
	/// Fills each unset public object field: a script field with that script, a clip or sprite
	/// with a placeholder, an object or component field with the child of the field's name.
	/// </summary>
	static void Wire(MonoBehaviour script) {
		// DeclaredOnly means fields inherited from a base class are neither read nor filled.
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
			Type type = field.FieldType;
			object value = field.GetValue(script);
			// goalsExtraLast is the jobs screen's last-opened job, which the game sets itself.
			if ((value != null && !(value is UnityEngine.Object && (UnityEngine.Object)value == null)) || field.Name == "goalsExtraLast") {
				continue;
			}
			if (typeof(MonoBehaviour).IsAssignableFrom(type)) {
				// Takes the first recorded script assignable to the field's type. Fields of a base
				// type get the first subclass attached, and a type with no script stays null.
				value = scripts.Find(s => type.IsInstanceOfType(s));
			} else if (type == typeof(AudioClip)) {
				// Clips and sprites are made new, named after the field.
				value = new AudioClip(field.Name);
			} else if (type == typeof(Sprite)) {
				value = new Sprite(field.Name, 1, 1);
			} else if (type == typeof(Renderer)) {
				// A Renderer field takes the one on the script's own object, if there is one.
				value = script.GetComponent<Renderer>();
			} else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
				// A child matching the field name is looked up anywhere below the script's object,
				// inactive ones included.
				GameObject child = FindChild(script.transform, field.Name);
				if (child == null) {
					// TextMesh fields get an empty text child; every other type gets a 1 by 1
					// sprite child.
					child = type == typeof(TextMesh) ? Text(field.Name, script.transform, 0, 0, "").gameObject : Sprite(field.Name, script.transform, 0, 0, 1, 1);
				}
				// Existing components on the child are reused, and only added when none of that
				// type is there.
				value = type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : child.GetComponent(type) ?? child.AddComponent(type);
			} else {
				// Other null reference fields, such as strings or lists, stay null.
				continue;
			}
			field.SetValue(script, value);
		}
	}

	static GameObject FindChild(Transform parent, string name) {
		// The true argument reaches inactive children. GetComponentsInChildren also returns the
		// parent itself, which the next line skips.
		foreach (Transform child in parent.GetComponentsInChildren<Transform>(true)) {
			if (child != parent && child.name == name) {
				return child.gameObject;
			}
		}
		return null;
	}
}
