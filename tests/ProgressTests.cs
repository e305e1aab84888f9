/*
 * Checks what carries across runs: job unlocks and their popups, extra-job counters, saved data,
 * music and effect volumes, and how often the interstitial shows. PlayClassic is the script from
 * launch to a classic run's start. Several tests start a second GameRun from run.data, or use
 * GameRun.Launch with extra saved fields, so a run can begin close to an unlock. MusicVolume reads
 * the background audio source's volume directly.
 */
using UnityEngine;
using Xunit;

public class ProgressTests {

	/// <summary>
	/// Waits out the title, then goes through the mode slide to a classic run and its countdown.
	/// </summary>
	static readonly string[] PlayClassic = { "wait 6", "tap buttonPlay", "wait 1", "tap buttonPlayClassic", "wait 4" };

	static float MusicVolume { get { return SoundKit.instance.backgroundSound.audioSource.volume; } }

	[Fact]
	public void StandardGoalUnlocksTheNextJobWithItsPopup() {
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			for (int i = 0; i < 10; i++) run.Do("hit");
			// Ten points meet the first standard goal, and its popup is up 4 s after the miss.
			string popup = run.Do("miss", "wait 4", "screen");
			Assert.Contains("jobName: \"EMPIRE STATE ", popup);
			PlayerBodyScript body = run.Find<MenuUnlockScript>().gameObject.GetComponentsInChildren<PlayerBodyScript>(true)[0];
			Assert.False(body.body2.activeSelf);
			string over = run.Do("waitfor buttonReplay", "screen");
			// Once replay is offered the unlock popup is gone.
			Assert.Null(run.Find<MenuUnlockScript>());
			Assert.Contains("unlockName: \"EMPIRE STATE\\n", over);
			Assert.Contains("gameOverGoal: \"GET 2 POWERUPS TO\\nUNLOCK THE NEXT JOB!\"", over);
			// unlock rises from 3 to 4.
			Assert.Equal(4, PlayerPrefs.GetInt("unlock"));
			using (GameRun next = new GameRun(run.data)) {
				next.Do(PlayClassic);
				PlayerScript player = next.Find<PlayerScript>();
				// The next launch reads unlock 4 and gives the player four active bodies, the
				// fourth among them.
				Assert.Equal(4, player.bodiesActive.Count);
				Assert.Contains(player.bodies[3], player.bodiesActive);
			}
		}
	}

	[Fact]
	public void ExtraJobsAddTheRunsCountsAndUnlockInTurn() {
		// Job 8's third counter starts at 1999 and reaches 2000 after one hit-and-miss run, which
		// unlocks job 8; job 12 unlocks in the same run.
		using (GameRun run = GameRun.Launch(",\"unlockExtraCount8-0\":2,\"unlockExtraCount8-1\":1,\"unlockExtraCount8-2\":1999"
			+ ",\"unlockExtraCount12-0\":10,\"unlockExtraCount12-1\":10,\"unlockExtraCount12-2\":499")) {
			run.Do(PlayClassic);
			string first = run.Do("hit", "miss", "wait 4", "screen", "key escape", "wait 0.5");
			Assert.Contains("jobName: \"" + run.Find<GoalManagerScript>().goalExtraName[8] + "\"", first);
			// The back key while the popups play neither exits nor sets play going again.
			Assert.DoesNotContain("LoadLevel", first);
			Assert.False(run.Find<GameScript>().gamePlay);
			// A second popup follows 4.5 s later.
			Assert.Contains("jobName: \"FROSTY THE ", run.Do("wait 4.5", "screen"));
			string over = run.Do("waitfor buttonReplay", "screen");
			Assert.Contains("unlockName: \"FROSTY THE\\n", over);
			Assert.Equal(1, PlayerPrefs.GetInt("unlockExtra8"));
			Assert.Equal(1, PlayerPrefs.GetInt("unlockExtra12"));
			Assert.Equal(2000, PlayerPrefs.GetInt("unlockExtraCount8-2"));
			Assert.Equal(1, PlayerPrefs.GetInt("unlockExtraCount5-2"));
			// "SCORE 50 POINTS" is a per-game goal: the run's point is cleared, not kept.
			Assert.Equal(0, PlayerPrefs.GetInt("unlockExtraCount13-0"));

			// On replay both unlocked extra bodies are among the five active, and the second run
			// unlocks nothing.
			string again = run.Do("tap buttonReplay", "wait 4", "hit", "miss", "waitfor buttonReplay");
			PlayerScript player = run.Find<PlayerScript>();
			Assert.Equal(5, player.bodiesActive.Count);
			Assert.Contains(player.bodiesExtra[8], player.bodiesActive);
			Assert.Contains(player.bodiesExtra[12], player.bodiesActive);
			Assert.DoesNotContain("unlockJob", again);
		}
	}

	[Fact]
	public void SavedDataOutlivesTheProgram() {
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			run.Do("hit", "miss", "waitfor buttonReplay");
			using (GameRun next = new GameRun(run.data)) {
				// A second GameRun from the first's data shows the saved best of 1, skips the
				// tutorial and counts a second play.
				Assert.Contains("highScoreClassic: \"BEST: 1\"", next.Do("wait 6", "screen"));
				next.Do("tap buttonPlay", "wait 1", "tap buttonPlayClassic", "wait 4");
				Assert.DoesNotContain("bossTutorialButton", next.Do("screen"));
				Assert.Equal(2, PlayerPrefs.GetInt("plays"));
			}
		}
	}

	[Fact]
	public void SoundPlaysAtTheCodesVolumes() {
		using (GameRun run = new GameRun()) {
			Assert.Contains("music musicTitle", run.Do("wait 6"));
			Assert.Equal(0.8f, MusicVolume);
			string countdown = run.FirstPlay();
			// The countdown plays soundCount1 three times at volume 1; the word boundary keeps a
			// volume such as 10 from matching.
			Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(countdown, "plays soundCount1 at volume 1\\b").Count);
			Assert.Contains("plays soundCount2 at volume 1", countdown);
			Assert.Contains("music musicGame", countdown);
			Assert.Equal(0.8f, MusicVolume);
			string hit = run.Do("hit");
			Assert.Contains("plays soundPickup at volume 0.35", hit);
			Assert.Contains("plays soundThrow2 at volume 1", hit);
			string over = run.Do("miss", "wait 4");
			Assert.Contains("plays soundMiss at volume 1", over);
			Assert.Contains("plays soundExplode at volume 1", over);
			Assert.Contains("music musicGameOver", over);
			// Game-over music plays at 0.45, against 0.8 on the title and in play.
			Assert.Equal(0.45f, MusicVolume);
			// One point is short of the goal: no popup, and the goal stays.
			Assert.DoesNotContain("unlockJob", over);
			Assert.Equal(3, PlayerPrefs.GetInt("unlock"));
		}
	}

	[Fact]
	public void InterstitialShowsEveryFewGamesAfterTheScreenComesIn() {
		// adcount starts at 1: this game-over shows the interstitial and leaves it at 2, and the
		// next shows none and leaves it at 1.
		using (GameRun run = GameRun.Launch(",\"adcount\":1")) {
			run.Do(PlayClassic);
			MenuGameOverScript menu = run.Find<MenuGameOverScript>();
			string before = run.Do("miss", "wait 4.5");
			// 4.5 s after the miss the ad is pending but not yet shown; 2 s later it has shown and
			// closed.
			Assert.True(menu.adActive);
			Assert.DoesNotContain("shows the interstitial", before);
			string after = run.Do("wait 2");
			Assert.Contains("Chartboost: shows the interstitial", after);
			Assert.Contains("is closed", after);
			Assert.False(menu.adActive);
			Assert.Equal(2, PlayerPrefs.GetInt("adcount"));

			string next = run.Do("waitfor buttonReplay", "tap buttonReplay", "wait 4", "miss", "waitfor buttonReplay");
			Assert.DoesNotContain("shows the interstitial", next);
			Assert.Equal(1, PlayerPrefs.GetInt("adcount"));
		}
	}

	[Fact]
	public void NoInterstitialOrNoAdsButtonWhenNoAdsIsOwned() {
		try {
			Unibiller.SetPurchaseCountForTest(GameRun.noAds, 1);
			using (GameRun run = GameRun.Launch(",\"adcount\":1")) {
				run.Do(PlayClassic);
				string over = run.Do("miss", "waitfor buttonReplay", "wait 3", "screen");
				Assert.DoesNotContain("shows the interstitial", over);
				Assert.False(run.Find<MenuGameOverScript>().adActive);
				// The disableAds button is left off the game-over screen.
				Assert.DoesNotContain("disableAds", over);
			}
		} finally {
			Unibiller.SetPurchaseCountForTest(GameRun.noAds, 0);
		}
	}
}
