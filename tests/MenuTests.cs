/*
 * Drives the game's menus through GameRun: each test boots a run, types commands and reads either
 * the printed screen or objects found in Engine.Objects. Played makes a first play in one run and
 * returns its data folder, so a second GameRun on that folder launches as a returning player.
 * Unibiller's purchase counts are static and outlive a run, so the test that sets one puts it back
 * to 0 in a finally block. GameRun's assembly attribute turns off parallel tests, which keeps such
 * shared state from crossing between tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The menu jobs: launch, main menu, mode slide, credits, jobs screen, store.</summary>
public class MenuTests {

	/// <summary>A first play through the boss tutorial, one hit and a miss; returns the data folder.</summary>
	static string Played(params string[] after) {
		// Disposing the run restores the console and asserts no "ERROR:" was printed before the
		// folder is handed back; the folder itself is kept for the next launch.
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			// The single hit is what later tests read back as the classic best, "BEST: 1".
			run.Do("hit", "miss", "wait 8");
			run.Do(after);
			return run.data;
		}
	}

	static GameObject Named(string name) {
		return Engine.Objects.Find(go => go.name == name);
	}

	[Fact]
	public void LaunchGoesStraightToTheMenuFirstAndRollsAnInterstitialAfterAPlay() {
		// First launch on empty data: the logo has scale 0 at 0.1 s and is between 0.5 and 1.2 by
		// 0.7 s. At 1024x768 no CHANGE ORTHO is printed, and no interstitial is shown before
		// Default loads.
		using (GameRun run = new GameRun()) {
			run.Do("wait 0.1");
			Assert.Equal(0f, Named("logo").transform.localScale.x);
			run.Do("wait 0.6");
			Assert.InRange(Named("logo").transform.localScale.x, 0.5f, 1.2f);
			string menu = run.Do("wait 6", "screen");
			Assert.DoesNotContain("CHANGE ORTHO", run.Output);
			Assert.DoesNotContain("interstitial", run.Output);
			Assert.Contains("Application.LoadLevel: Default", menu);
		}
		// GameRun seeds the random numbers with 1, whose first value wins the 25% roll.
		using (GameRun run = new GameRun(Played())) {
			// The second launch, on data from a play, must show and dismiss the interstitial
			// before Default is loaded.
			string launch = run.Do("wait 2");
			Assert.Contains("Chartboost: shows the interstitial at Default", launch);
			Assert.True(launch.IndexOf("INTERSTITIAL DISMISSED") < launch.IndexOf("Application.LoadLevel: Default"));
		}
	}

	[Fact]
	public void WideScreenKeepsTheHeightThroughChangeOrtho() {
		// 3.84 is 768 / 200, so on a wider screen the camera size still follows the 768-pixel
		// height; the last argument compares to three decimal places.
		using (GameRun run = new GameRun(size: "1366x768")) {
			run.Do("wait 1");
			Assert.Contains("CHANGE ORTHO", run.Output);
			Assert.Equal(3.84f, Camera.main.orthographicSize, 3);
		}
	}

	[Fact]
	public void MainMenuComesInCyclesTheBubbleAndQuitsOnBack() {
		using (GameRun run = new GameRun(Played())) {
			string screen = run.Do("wait 6", "screen");
			Assert.Contains("buttonCredits at (102, 164)", screen);
			Assert.Contains("highScoreClassic: \"BEST: 1\"", screen);
			MenuMainScript menu = run.Find<MenuMainScript>();
			Material play = run.Find<MenuButtonColorCycle>().GetComponent<SpriteRenderer>().material;
			List<string> bubbles = new List<string> { menu.speechBubbleText.text };
			HashSet<float> greens = new HashSet<float>();
			// Sixty samples 0.25 s apart cover 15 s. The greens set must catch both 1 and 0.8 on
			// the play button, and bubbles records each text change in order, so index 3 is the
			// fourth distinct bubble.
			for (int i = 0; i < 60; i++) {
				run.Do("wait 0.25");
				greens.Add(play.color.g);
				if (menu.speechBubbleText.text != bubbles[bubbles.Count - 1]) bubbles.Add(menu.speechBubbleText.text);
			}
			Assert.Contains(1f, greens);
			Assert.Contains(0.8f, greens);
			Assert.Equal("CHECK THE JOBS MENU\nFOR HOW TO UNLOCK\nNEW CONTENT!", bubbles[0]);
			Assert.Equal("SCORE 10 POINTS TO\nUNLOCK THE NEXT JOB!", bubbles[1]);
			Assert.Equal("YOUR CLASSIC\nHIGH SCORE\nIS 1!", bubbles[3]);
			Assert.Contains("Application.Quit", run.Do("key escape"));
		}
	}

	[Fact]
	public void PlayOpensTheModeSlideOnLaterRunsAndBackClosesIt() {
		using (GameRun run = new GameRun(Played())) {
			// After the mode slide opens, the six-sigma button sits on screen at (812, 384).
			// Tapping back must move its best-score label to y = -600, below the screen.
			string slide = run.Do("wait 7", "tap buttonPlay", "wait 1.5", "screen");
			Assert.Contains("highScoreClassic: \"BEST: 1\" at (212, 284)", slide);
			Assert.Contains("highScorePro: \"BEST: 0\" at (512, 284)", slide);
			Assert.Contains("  buttonPlaySixSigma at (812, 384)\n", slide);
			string menu = run.Do("tap backPlay", "wait 1.5", "screen");
			Assert.Contains("  buttonPlay at (512, 324)\n", menu);
			Assert.Contains("highScoreSixSigma: \"BEST: 0\" at (812, -600) off screen", menu);
		}
	}

	[Fact]
	public void CreditsOpenAndGoBack() {
		using (GameRun run = new GameRun()) {
			string credits = run.Do("wait 6", "tap buttonCredits", "wait 1.5", "screen");
			Assert.Contains("credits: \"CREDITS\\nGAME BY THE STUDIO\" at (512, 384)", credits);
			Assert.DoesNotContain("  buttonStore at", credits);
			Assert.Contains("  buttonStore at (317, 164)", run.Do("tap backCredits", "wait 1.5", "screen"));
		}
	}

	[Fact]
	public void JobsScreenShowsBothTabsAndAnExtraJobsGoals() {
		using (GameRun run = new GameRun()) {
			// Jobs are looked up by their Instantiate names, which Unity ends with "(Clone)".
			// Fresh data shows 3 of 14 standard jobs, with job2 drawn white and job3 black.
			string goals = run.Do("wait 6", "tap buttonGoals", "wait 2", "tap buttonGoalsStandard", "wait 1", "screen");
			Assert.Contains("goalsStandardTextCount: \"STANDARD JOBS (3/14)\"", goals);
			Assert.Contains("goalsStandardTextJob: \"SCORE 10 POINTS TO UNLOCK THE NEXT JOB!\"", goals);
			Assert.Equal(Color.white, Named("job2(Clone)").GetComponent<SpriteRenderer>().color);
			Assert.Equal(new Color(0, 0, 0), Named("job3(Clone)").GetComponent<SpriteRenderer>().color);
			string extra = run.Do("tap buttonGoalsExtra", "wait 1", "tap jobExtra1(Clone)", "wait 1", "screen");
			Assert.Contains("goalsExtraTextCount: \"EXTRA JOBS (0/16)\"", extra);
			Assert.Contains("\"GET BAR GROW 20 TIMES TOTAL (0/20)\"", extra);
			Assert.Contains("\"GET BAR GROW TWICE IN A GAME\"", extra);
			Assert.Contains("  buttonGoals at (412, 164)", run.Do("tap backGoals", "wait 2", "screen"));
		}
	}

	[Fact]
	public void SharingCompletesExtraJobSevenOnTheJobsScreen() {
		// The Facebook tap happens in the first run's game-over, so the count of one extra job and
		// the white jobExtra7 must come from saved data.
		using (GameRun run = new GameRun(Played("tap buttonFacebook", "wait 2"))) {
			string goals = run.Do("wait 6", "tap buttonGoals", "wait 2", "tap jobExtra7(Clone)", "wait 1", "screen");
			Assert.Contains("\"EXTRA JOBS (1/16)\"", goals);
			Assert.Contains("\"COMPLETE! - POST TO FACEBOOK OR TWITTER AT GAME OVER\"", goals);
			Assert.Equal(Color.white, Named("jobExtra7(Clone)").GetComponent<SpriteRenderer>().color);
			Assert.Equal(new Color(0, 0, 0), Named("jobExtra6(Clone)").GetComponent<SpriteRenderer>().color);
		}
	}

	[Fact]
	public void GoalTextsAndExtraUnlocksFollowTheSavedCounts() {
		using (GameRun run = new GameRun()) {
			run.Do("wait 1");
			GoalManagerScript goals = run.Find<GoalManagerScript>();
			PlayerPrefs.SetInt("unlock", 14);
			// With unlock at 14, the standard text reports all unlocked, and the extra text starts
			// at job 0's first goal.
			Assert.Equal("ALL STANDARD JOBS UNLOCKED!", goals.NextGoalText(false, false));
			Assert.Equal("SURVIVE FLIP TWICE IN A GAME", goals.NextGoalText(false, true));
			PlayerPrefs.SetInt("unlockExtraCount0-0", 2);
			PlayerPrefs.SetInt("unlockExtraCount0-1", 1);
			// The reset must keep a saved count of 2; with goals 0 and 1 both at 2, the text moves
			// on to goal 2's target of 100.
			goals.ExtraGoalReset();
			Assert.Equal(2, PlayerPrefs.GetInt("unlockExtraCount0-0"));
			Assert.Equal("GET SLOW SPEED TWICE IN A GAME", goals.NextGoalText(false, true));
			PlayerPrefs.SetInt("unlockExtraCount0-1", 2);
			Assert.Equal("GET 100 POINTS DURING\nSLOW MOTION (0/100)", goals.NextGoalText(true, true));
			Assert.False(goals.ExtraJobCheckUnlock(0));
			goals.ExtraGoalIncrement(0, 2, 100);
			// Filling goal 2 finishes job 0. ExtraJobCheckUnlock reports that unlock once only, so
			// the second call gives false.
			Assert.True(goals.ExtraJobCheckUnlock(0));
			Assert.False(goals.ExtraJobCheckUnlock(0));
			Assert.Equal(1, goals.ExtraGoalCount());
			// Raising every goal of jobs 1 to 15 by its own limit finishes all sixteen extra jobs.
			for (int job = 1; job < 16; job++) {
				for (int goal = 0; goal < goals.goalExtraLimit[job].Count; goal++) goals.ExtraGoalIncrement(job, goal, goals.goalExtraLimit[job][goal]);
			}
			Assert.Equal("ALL JOBS UNLOCKED!", goals.NextGoalText(true, true));
		}
	}

	[Fact]
	public void StoreBuyIsAnsweredUnpaidAndRestoreRestoresNothing() {
		using (GameRun run = new GameRun()) {
			// The Unibiller stub answers the purchase with onPurchaseFailed and the restore with
			// onTransactionsRestored(true), each on the next frame. The waits let those answers be
			// printed, and the buy button stays in place.
			string store = run.Do("wait 6", "tap buttonStore", "wait 1.5", "tap buttonNoAds", "wait 1", "tap buttonRestore", "wait 1", "screen");
			Assert.Contains("Purchase failed: " + GameRun.noAds, store);
			Assert.Contains("Transactions restored.", store);
			Assert.Contains("  buttonNoAds at (362, 384)", store);
			Assert.Contains("noAdsPrice: \"BUY\"", store);
			Assert.Contains("  buttonStore at (317, 164)", run.Do("tap backStore", "wait 1.5", "screen"));
		}
	}

	[Fact]
	public void OwnedNoAdsSkipsTheInterstitialAndShowsTheBoughtStore() {
		// The data folder is made before the count is set. The finally puts the static count back
		// so later tests see no purchase.
		string data = Played();
		Unibiller.SetPurchaseCountForTest(GameRun.noAds, 1);
		try {
			using (GameRun run = new GameRun(data)) {
				string store = run.Do("wait 6", "tap buttonStore", "wait 1.5", "screen");
				// With seed 1 this launch would otherwise show the interstitial, as the first test
				// proves, so its absence comes from the owned purchase.
				Assert.DoesNotContain("interstitial", store);
				Assert.Contains("thanks: \"THANK YOU\\nFOR YOUR\\nSUPPORT!\" at (512, 384)", store);
				Assert.DoesNotContain("buttonNoAds", store);
			}
		} finally {
			Unibiller.SetPurchaseCountForTest(GameRun.noAds, 0);
		}
	}
}
