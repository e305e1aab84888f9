/*
 * Checks sign-in, leaderboard and achievement reports, sharing and outgoing links by reading the
 * lines GameRun prints for each service call. PlayTo is the shared run: it hits up to 300 times
 * toward a score, stopping early on "gave up", then misses and declines the continue when 20 or
 * more points bring one up, so each caller lands on the game-over screen. AssertAchievement checks
 * one id for a full report or for its absence. Tests take the output length before a run so only
 * that run's lines are searched.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Sign-in, leaderboards, achievements, sharing, more games and the web links.</summary>
public class SocialTests {

	/// <summary>
	/// Leaderboard ids as they appear in the printed report lines.
	/// </summary>
	const string classicBoard = "CgkI1fTrrf0bEAIQAA", sixSigmaBoard = "CgkI1fTrrf0bEAIQEQ";

	/// <summary>Hits until the score reaches the goal or the run ends, then misses through to the game-over screen.</summary>
	static int PlayTo(GameRun run, int goal) {
		GameScript game = run.Find<GameScript>();
		// All the work is in the condition: it stops at 300 hits, at the goal, or once a hit's
		// output contains "gave up".
		for (int i = 0; i < 300 && game.ScoreGet() < goal && !run.Do("hit").Contains("gave up"); i++) { }
		run.Do("miss");
		// Only a score of 20 or more offers a continue, so the no button is waited for and tapped
		// only then.
		if (game.ScoreGet() >= 20) run.Do("waitfor buttonContinueNo", "wait 1", "tap buttonContinueNo");
		run.Do("waitfor buttonReplay");
		return game.ScoreGet();
	}

	static void AssertAchievement(string output, string id, bool reported) {
		bool found = output.Contains("achievement " + id + " at 100% reported");
		// The message names the id and which way the check failed.
		Assert.True(found == reported, id + (reported ? " not reported" : " reported"));
	}

	[Fact]
	public void SignInShowsTheBoardsOnMenuPauseAndGameOver() {
		using (GameRun run = new GameRun()) {
			string menu = run.Do("wait 6", "screen");
			// A default launch signs in, so the menu has the leaderboard and achievement buttons
			// and no login button.
			Assert.Contains("Authenticated, checking leaderboards", menu);
			Assert.Contains("  leaderboardGooglePlay at", menu);
			Assert.Contains("  achievementsGooglePlay at", menu);
			Assert.DoesNotContain("  loginGooglePlay at", menu);
			Assert.Contains("Google Play Games: leaderboard", run.Do("tap leaderboardGooglePlay", "wait 1"));
			Assert.Contains("Google Play Games: achievement", run.Do("tap achievementsGooglePlay", "wait 1"));

			run.FirstPlay();
			string pause = run.Do("hit", "key escape", "wait 1", "screen", "tap leaderboardGooglePlay", "wait 1");
			Assert.Contains("  achievementsGooglePlay at", pause);
			Assert.DoesNotContain("  loginGooglePlay at", pause);
			Assert.Contains("leaderboard " + classicBoard, pause);

			string over = run.Do("tap buttonResume", "miss", "waitfor buttonReplay", "screen", "tap leaderboardGooglePlay", "wait 1", "tap achievementsGooglePlay", "wait 1");
			Assert.Contains("  achievementsGooglePlay at", over);
			Assert.DoesNotContain("  loginGooglePlay at", over);
			// The reported best must end in 1, this run's score.
			Assert.Matches("leaderboard " + classicBoard + ": best \\d+ \\(reported: [^)]*1\\)", over);
			// Only text from the achievements tap on is searched, so a line printed for the
			// leaderboard tap cannot satisfy it.
			Assert.Contains("Google Play Games: achievement", over.Substring(over.IndexOf("> tap achievementsGooglePlay")));
		}
		// A player who declined the first sign-in signs in from the game-over screen.
		using (GameRun run = GameRun.Launch(",\"googleplaylogins\":1")) {
			string over = run.Do("wait 6", "tap buttonPlay", "wait 1", "tap buttonPlayClassic", "wait 4", "hit", "miss", "waitfor buttonReplay", "screen");
			Assert.Contains("  loginGooglePlay at", over);
			Assert.DoesNotContain("  leaderboardGooglePlay at", over);
			string signedIn = run.Do("tap loginGooglePlay", "wait 1", "screen", "tap leaderboardGooglePlay", "wait 1");
			// Signing in from game-over reports the run's score of 1.
			Assert.Contains("score 1 on " + classicBoard + " reported", signedIn);
			Assert.Contains("  achievementsGooglePlay at", signedIn);
			Assert.DoesNotContain("  loginGooglePlay at", signedIn);
			Assert.Contains("leaderboard " + classicBoard + ": best 1", signedIn);
		}
	}

	[Fact]
	public void GameOverReportsTheScoreToTheModeBoardAndScoreAchievements() {
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			int start = run.Output.Length;
			int score = PlayTo(run, 110);
			Assert.True(score >= 110, "score " + score);
			string over = run.Output.Substring(start);
			Assert.Contains("score " + score + " on " + classicBoard + " reported", over);
			AssertAchievement(over, "CgkI1fTrrf0bEAIQAQ", true);
			// Each score achievement is expected exactly when its threshold is reached, so a score
			// of 120 reports the 110 one only.
			AssertAchievement(over, "CgkI1fTrrf0bEAIQDA", score >= 110);
			AssertAchievement(over, "CgkI1fTrrf0bEAIQDQ", score >= 130);
			AssertAchievement(over, "CgkI1fTrrf0bEAIQDg", score >= 150);
			AssertAchievement(over, "CgkI1fTrrf0bEAIQEw", false);
			AssertAchievement(over, "CgkI1fTrrf0bEAIQFQ", false);
		}
	}

	[Fact]
	public void SixSigmaGameOverReportsToItsBoardWithItsModeAchievements() {
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			// The tutorial run is missed at once to get to the menu and start six sigma.
			run.Do("miss", "waitfor buttonExit", "tap buttonExit", "wait 2", "tap buttonPlay", "wait 1", "tap buttonPlaySixSigma", "wait 4");
			int start = run.Output.Length;
			int score = PlayTo(run, 50);
			string over = run.Output.Substring(start);
			Assert.Contains("score " + score + " on " + sixSigmaBoard + " reported", over);
			AssertAchievement(over, "CgkI1fTrrf0bEAIQFQ", score >= 50);
			AssertAchievement(over, "CgkI1fTrrf0bEAIQFg", score >= 75);
			AssertAchievement(over, "CgkI1fTrrf0bEAIQEw", false);
			// The 110-point id is reported from a six sigma run as well once its score reaches
			// 110.
			AssertAchievement(over, "CgkI1fTrrf0bEAIQDA", score >= 110);
			Assert.Contains("leaderboard " + sixSigmaBoard + ": best", run.Do("tap leaderboardGooglePlay", "wait 1"));
		}
	}

	[Fact]
	public void SharingPostsShowsThanksAndTheFirstShareUnlocksExtraJobSeven() {
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			string facebook = run.Do("miss", "waitfor buttonReplay", "tap buttonFacebook", "wait 0.5", "screen");
			Assert.Contains("Facebook: POST me/photos", facebook);
			Assert.Contains("image: ", facebook);
			Assert.Matches("feed post: \".*\" - I just scored 0 in ", facebook);
			// The first share unlocks extra job 7, with its popup shown over the game-over screen.
			Assert.Contains("event unlockJob { playNum=1, extraUnlock=7 }", facebook);
			Assert.Contains("jobName: \"" + run.Find<GoalManagerScript>().goalExtraName[7] + "\"", facebook);
			Assert.Contains("facebookThanks: \"THANKS FOR SHARING!\"", facebook);

			// The first tweet comes after a replay: the earlier screen's Twitter button is gone, and
			// the sign-in it would hear posts only once.
			string twitter = run.Do("tap buttonReplay", "wait 4", "miss", "waitfor buttonTwitter", "tap buttonTwitter", "wait 1", "screen");
			Assert.Single(Regex.Matches(twitter, "Twitter: @.* posts \"I just scored 0 in .*\" with image "));
			Assert.Contains("event twitterShare", twitter);
			Assert.DoesNotContain("unlockJob", twitter);
			Assert.Contains("twitterThanks: \"THANKS FOR TWEETING!\"", twitter);
			// The post and the tweet both count, taking unlockExtraCount7-0 to 2.
			Assert.Equal(2, PlayerPrefs.GetInt("unlockExtraCount7-0"));
		}
	}

	[Fact]
	public void MoreGamesAndWebLinksOpenWithTheirEvents() {
		using (GameRun run = new GameRun()) {
			string menu = run.Do("wait 6", "tap buttonMoreGames", "wait 1");
			// playNum is 0 before any play and 1 after the tutorial run.
			Assert.Contains("Analytics: event moreGamesClick { playNum=0 }", menu);
			Assert.Contains("Chartboost: shows the more apps at Default", menu);
			Assert.Contains("didCloseMoreAppsEvent", menu);
			string[] links = { "buttonTwitter", "twitter", "buttonFacebook", "facebook", "buttonGoogle", "plus.google", "buttonTumblr", "tumblr" };
			// links holds button and host pairs, so i steps by 2 and the url is built from the
			// host in each pair.
			for (int i = 0; i < links.Length; i += 2) {
				string url = "https://" + links[i + 1] + ".example/game";
				string link = run.Do("tap " + links[i], "wait 1");
				Assert.Contains("event weblinkClick { playNum=0, url=" + url + " }", link);
				Assert.Contains("Application.OpenURL: " + url, link);
			}

			run.FirstPlay();
			string over = run.Do("miss", "waitfor buttonReplay", "tap buttonMoreGames", "wait 1");
			// Only text from the tap on is checked, so the miss and the wait before it cannot
			// supply the event.
			string tapped = over.Substring(over.IndexOf("> tap buttonMoreGames"));
			Assert.Contains("Analytics: event moreGamesClick { playNum=1 }", tapped);
			Assert.Contains("Chartboost: shows the more apps at Default", tapped);
		}
	}
}
