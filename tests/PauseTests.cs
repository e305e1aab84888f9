/*
 * Checks the pause menu, its sound and music toggles, exit and reset, and the continue offer after
 * a miss, by scripting taps, key presses and waits through GameRun. StartPlay gets a test past the
 * tutorial with one scored hit; MissAtTwenty plays on to 20 points so a miss brings up the
 * continue overlay instead of the end screen. PlayerPrefs is read directly to see what the game
 * saved. Tests that set a purchase count put it back in a finally block, so a failing assert
 * cannot leave it set for later tests.
 */
using UnityEngine;
using Xunit;

public class PauseTests {

	/// <summary>The first play: the nine tutorial steps, the countdown, then one scoring hit.</summary>
	static void StartPlay(GameRun run) {
		run.FirstPlay();
		run.Do("hit", "wait 0.5");
	}

	/// <summary>Plays to 20 points or more, then misses and waits for the continue overlay.</summary>
	static string MissAtTwenty(GameRun run) {
		StartPlay(run);
		while (run.Find<GameScript>().ScoreGet() < 20) run.Do("hit");
		// Waiting for buttonContinueYes and then one more second means the overlay's texts are in
		// place when the screen is captured.
		return run.Do("miss", "waitfor buttonContinueYes", "wait 1", "screen");
	}

	[Fact]
	public void PauseButtonAndBackKeyPauseAndResume() {
		using (GameRun run = new GameRun()) {
			StartPlay(run);
			GameScript game = run.Find<GameScript>();
			// The tap is held over several frames: it pauses once; the back key then does nothing.
			Assert.Contains("  buttonResume at", run.Do("tap pauseButton", "wait 1", "screen"));
			Assert.False(game.gamePlay);
			// The back key on the pause menu leaves play paused and the menu up; signed in, the
			// leaderboard button shows and the login button does not.
			string paused = run.Do("key escape", "wait 1", "screen");
			Assert.False(game.gamePlay);
			Assert.Contains("  buttonResume at", paused);
			Assert.Contains("  leaderboardGooglePlay at", paused);
			Assert.DoesNotContain("  loginGooglePlay at", paused);
			Assert.Equal("pausemenu", PlayerPrefs.GetString("state"));

			Assert.DoesNotContain("  buttonResume at", run.Do("tap buttonResume", "wait 1", "screen"));
			Assert.True(game.gamePlay);
			// A score of 1 shows the hit from StartPlay survived the pause and resume.
			Assert.Equal(1, game.ScoreGet());
			Assert.Contains("  buttonResume at", run.Do("wait 0.5", "key escape", "wait 1", "screen"));
			Assert.False(game.gamePlay);
		}
	}

	[Fact]
	public void PauseMenuTogglesAreKeptAndExitGoesThroughTheInterstitial() {
		string data;
		using (GameRun run = new GameRun()) {
			// The saved data is kept so a second GameRun can launch from what this one wrote.
			data = run.data;
			StartPlay(run);
			string screen = run.Do("key escape", "wait 1", "tap buttonSound", "wait 1", "tap buttonMusic", "wait 1", "screen");
			Assert.Contains("buttonSound [soundOff]", screen);
			Assert.Contains("buttonMusic [musicOff]", screen);
			// Music off shows as the game music at volume 0, and after resuming a hit plays no
			// sound effect.
			Assert.Contains("AudioSource: musicGame at volume 0\n", screen);
			Assert.DoesNotContain("SoundKit: plays", run.Do("tap buttonResume", "wait 1", "hit"));

			// With no purchase, exit shows the interstitial before loading Default and the menu.
			string exit = run.Do("wait 0.5", "key escape", "wait 1", "tap buttonExit", "wait 6", "screen");
			Assert.Contains("Chartboost: shows the interstitial", exit);
			Assert.Contains("Application.LoadLevel: Default", exit);
			Assert.Contains("  buttonPlay at", exit);
		}
		using (GameRun second = new GameRun(data)) {
			// The second launch reads the saved toggle: the title music starts at volume 0.
			string launch = second.Do("wait 6");
			Assert.Contains("SoundKit: music musicTitle", launch);
			Assert.Contains("AudioSource: musicTitle at volume 0\n", launch);
		}
	}

	[Fact]
	public void ExitWithNoAdsOwnedSkipsTheInterstitialAndResetClearsTheData() {
		using (GameRun run = new GameRun()) {
			StartPlay(run);
			try {
				Unibiller.SetPurchaseCountForTest(GameRun.noAds, 1);
				string exit = run.Do("key escape", "wait 1", "tap buttonExit", "wait 1");
				Assert.DoesNotContain("Chartboost: shows the interstitial", exit);
				Assert.Contains("Application.LoadLevel: Default", exit);
			} finally {
				Unibiller.SetPurchaseCountForTest(GameRun.noAds, 0);
			}
			// Only the tutorial run has been counted as a play so far.
			Assert.Equal(1, PlayerPrefs.GetInt("plays"));
			// A second classic run is paused and reset: plays and highscore both go back to 0.
			string reset = run.Do("wait 6", "tap buttonPlay", "wait 2", "tap buttonPlayClassic", "wait 4", "hit",
				"wait 0.5", "key escape", "wait 1", "tap buttonReset", "wait 6");
			Assert.Contains("Application.LoadLevel: Default", reset);
			Assert.Equal(0, PlayerPrefs.GetInt("plays"));
			Assert.Equal(0, PlayerPrefs.GetInt("highscore"));
		}
	}

	[Fact]
	public void ContinueYesWatchesTheAdAndResumesOnce() {
		using (GameRun run = new GameRun()) {
			string overlay = MissAtTwenty(run);
			GameScript game = run.Find<GameScript>();
			// The stage is read before continuing so the resumed play can be shown to stay on it.
			int stage = game.GetStageNum();
			Assert.Contains("currentScore: \"" + game.ScoreGet() + "\"", overlay);
			Assert.Contains("highscore: \"0\"", overlay);
			Assert.Contains("gameMode: \"CLASSIC MODE\"", overlay);
			Assert.Contains("nextGoal: \"SCORE 10 POINTS", overlay);

			// Continue plays an ad through to Finished, then a countdown ending in soundCount2
			// starts play again.
			string resumed = run.Do("tap buttonContinueYes", "wait 4");
			Assert.Contains("Unity Ads: ad in the default zone Finished", resumed);
			Assert.Contains("SoundKit: plays soundCount2", resumed);
			Assert.True(game.gamePlay);
			Assert.Equal(stage, game.GetStageNum());
			// The back key pauses the resumed play as it does any play.
			Assert.Contains("  buttonResume at", run.Do("key escape", "wait 1", "screen"));
			Assert.False(game.gamePlay);

			// A second miss in the same run goes straight to the game-over music with no continue
			// offered.
			string end = run.Do("tap buttonResume", "wait 1", "miss", "wait 6", "screen");
			Assert.Contains("SoundKit: music musicGameOver", end);
			Assert.DoesNotContain("buttonContinueYes", end);
		}
	}

	[Fact]
	public void ContinueNoGoesStraightToTheEndScreen() {
		using (GameRun run = new GameRun()) {
			MissAtTwenty(run);
			// Declining shows no ad and the game-over music starts within a second.
			string end = run.Do("tap buttonContinueNo", "wait 1");
			Assert.DoesNotContain("Unity Ads: shows", end);
			Assert.Contains("SoundKit: music musicGameOver", end);
			Assert.False(run.Find<GameScript>().gamePlay);
		}
	}

	[Fact]
	public void BackKeyAfterAMissDoesNotRestartPlay() {
		using (GameRun run = new GameRun()) {
			StartPlay(run);
			GameScript game = run.Find<GameScript>();
			// Under 20 points no continue is offered: the end screen shows at once.
			string end = run.Do("miss", "wait 0.5", "key escape", "wait 6", "screen");
			Assert.False(game.gamePlay);
			Assert.DoesNotContain("buttonContinueYes", end);
			// The back key during the end sequence leaves the end screen with replay offered and
			// no pause menu.
			Assert.Contains("  buttonReplay at", end);
			Assert.DoesNotContain("  buttonResume at", end);
		}
	}
}
