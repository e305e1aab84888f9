/*
 * Plays the main classic flow: the tutorial, scoring and zone, the stage change, bar sets that
 * grow with the score, taking too long, a miss, replay and exit. FirstPlay takes a callback run at
 * each tutorial step, used to check state midway. Private fields such as moveSpeed, moving and
 * barRedFlashing are read by name through GameRun.Field. Several tests loop on short waits until a
 * condition holds instead of waiting a fixed time, so their length follows the game's own timing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The play jobs through the start program: tutorial, classic play, taking too long, a miss,
/// replay and exit.
/// </summary>
public class PlayTests {

	[Fact]
	public void FirstPlayRunsTheNineTutorialStepsThenPlay() {
		using (GameRun run = new GameRun()) {
			string printed = run.FirstPlay(step => {
				// plays must stay 0 through every tutorial step.
				Assert.Equal(0, PlayerPrefs.GetInt("plays"));
				// Step 2 shows the green bars it talks about.
				if (step == 2) Assert.True(run.Find<GameScript>().barGreen.activeSelf);
			});
			// Each tutorial text is captured with its quotes and duplicates are dropped, so a text
			// printed on several screens counts once.
			MatchCollection texts = Regex.Matches(printed, "bossTextTutorial: (\".*\")");
			Assert.Equal(9, texts.Cast<Match>().Select(m => m.Groups[1].Value).Distinct().Count());
			Assert.Contains("soundCount2", printed);
			Assert.Equal(1, PlayerPrefs.GetInt("plays"));
			Assert.True(run.Find<GameScript>().gamePlay);
		}
	}

	[Fact]
	public void ClassicPlayScoresZonesAndChangesStage() {
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			GameScript game = run.Find<GameScript>();
			// The arrow's first-stage speed is kept to compare after the stage change.
			float speed = (float)GameRun.Field(game.arrowScript, "moveSpeed");
			// Hits 1 to 3 score one point each, so the counter reads 1, 2, then 3.
			for (int i = 1; i <= 3; i++) Assert.Contains("scoreCounter: \"" + i + "\"", run.Do("hit", "screen"));
			Assert.False(game.powerupZone);

			// The 4th first-pass hit starts the zone: blue bars, and +1 a hit from then on.
			run.Do("hit");
			Assert.True(game.powerupZone);
			Assert.Equal("ZONE\nMODE!", game.bossScript.bossText.text);
			Assert.True(game.barScript.barBlues.TrueForAll(b => b.gameObject.activeSelf));
			Assert.True(game.barScript.barGreens.TrueForAll(b => !b.gameObject.activeSelf));
			// In zone a hit scores 2, so the 5th hit takes the score from 4 to 6.
			Assert.Contains("scoreCounter: \"6\"", run.Do("hit", "wait 0.3", "screen"));

			// The 5th hit moves to the next stage: scene, colour, body, item, speed.
			Assert.True(game.backgroundScript.scenes[1].activeSelf && !game.backgroundScript.scenes[0].activeSelf);
			Assert.Equal(game.backgroundScript.colors[1], Camera.main.backgroundColor);
			Assert.True(game.playerScript.bodies[1].activeSelf && !game.playerScript.bodies[0].activeSelf);
			Assert.True((float)GameRun.Field(game.arrowScript, "moveSpeed") > speed);
			while (!game.playerCarrying) run.Do("wait 0.1");
			Assert.Equal("item-job1", game.playerScript.carryObject.GetComponent<SpriteRenderer>().sprite.name);
			string shown = run.Do("screen");
			Assert.Contains("  scene-job1 [scene-job1] at (512, 384), 1024 wide", shown);
			Assert.DoesNotContain("scene-job0", shown);
			Assert.Contains("  job1 [job1] at", shown);
			Assert.Contains("  carryObject [item-job1] at", shown);

			// A hit after more than one pass ends the zone.
			while (game.arrowScript.passCount < 2) run.Do("wait 0.1");
			run.Do("hit");
			Assert.False(game.powerupZone);
			Assert.Equal("ZONE\nLOST!", game.bossScript.bossText.text);
			// The hit that ends the zone still earns its 2: 6 + 2 = 8.
			Assert.Equal(8, game.ScoreGet());
		}
	}

	[Fact]
	public void BarCountSizeAndMovementFollowTheScore() {
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			GameScript game = run.Find<GameScript>();
			BarScript bars = game.barScript;
			List<GameObject>[] sets = { bars.barSingle, bars.barDouble, bars.barTriple, bars.barQuad, bars.barQuint };
			// caps gives the widest bar allowed for each set, one to five bars; a triple's bars,
			// for example, must be no wider than 0.2.
			float[] caps = { 0.5f, 0.3f, 0.2f, 0.17f, 0.15f };
			bool moved = false;
			while (game.ScoreGet() < 90) {
				Assert.DoesNotContain("gave up", run.Do("hit"));
				int score = game.ScoreGet();
				// The live set is the first whose parent is active; adding 1 to its index gives
				// the bar count, so the quad set gives 4.
				int n = Array.FindIndex(sets, s => s[0].transform.parent.gameObject.activeSelf) + 1;
				bool moving = (bool)GameRun.Field(sets[n - 1][0].GetComponent<BarObjectScript>(), "moving");
				float size = sets[n - 1][0].transform.localScale.x;
				// At most 3 bars below 20 points, 4 from 20 and 5 from 35; bars may move only from
				// 60.
				Assert.True(n <= (score >= 35 ? 5 : score >= 20 ? 4 : 3), n + " bars at " + score);
				Assert.True(score >= 60 || !moving, "moving at " + score);
				Assert.InRange(size, 0.05f, caps[n - 1]);
				moved |= moving;
			}
			// Reaching 90 must have shown moving bars at least once.
			Assert.True(moved);
		}
	}

	[Fact]
	public void TakingTooLongWarnsThenDemotesThenFires() {
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			GameScript game = run.Find<GameScript>();
			List<int> scores = new List<int>();
			// Seven hits put the run on stage 1; scores keeps the score after each, so scores[1]
			// is the score after the second hit.
			for (int i = 0; i < 7; i++) {
				run.Do("hit");
				scores.Add(game.ScoreGet());
			}
			Assert.True(game.backgroundScript.scenes[1].activeSelf);

			// No tap: the red bar flashes from the 3rd pass, the 5th demotes.
			int warnedAt = 0;
			// Loops while the score is unchanged; warnedAt keeps the pass count at the first red
			// flash.
			while (game.ScoreGet() == scores[6]) {
				run.Do("wait 0.05");
				if (warnedAt == 0 && (bool)GameRun.Field(game.barScript, "barRedFlashing")) warnedAt = game.arrowScript.passCount;
			}
			Assert.Equal(3, warnedAt);
			Assert.Equal(5, game.arrowScript.passCount);
			// Demotion takes back five hits from the seventh, leaving the score after the second
			// hit and the scene back at stage 0.
			Assert.Equal(scores[1], game.ScoreGet());
			Assert.Equal(scores[1].ToString(), game.hudScript.scoreCounter.text);
			Assert.Equal("DEMOTED!", game.bossScript.bossText.text);
			Assert.True(game.backgroundScript.scenes[0].activeSelf && !game.backgroundScript.scenes[1].activeSelf);
			Assert.False((bool)GameRun.Field(game.barScript, "barRedFlashing"));

			// With fewer than 5 hits left the next demotion fires the player.
			while (game.gamePlay) run.Do("wait 0.05");
			Assert.Equal("YOU'RE\nFIRED!", game.bossScript.bossText.text);
			// The game-over screen shows the score left by the demotion.
			Assert.Contains("gameOverScore: \"SCORE: " + scores[1] + "\"", run.Do("wait 8", "screen"));
		}
		// Demoted right after a stage change: back one stage, the one its five hits were scored on.
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			GameScript game = run.Find<GameScript>();
			// Ten hits pass two stage changes, so a demotion here lands on stage 1, not stage 0.
			for (int i = 0; i < 10; i++) run.Do("hit");
			int score = game.ScoreGet();
			while (game.ScoreGet() == score) run.Do("wait 0.05");
			Assert.True(game.backgroundScript.scenes[1].activeSelf);
		}
	}

	[Fact]
	public void ADemotionAtSpeedWaitsForTheScoldToShowItsLine() {
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			GameScript game = run.Find<GameScript>();
			while ((float)GameRun.Field(game.arrowScript, "moveSpeed") < 8) Assert.DoesNotContain("gave up", run.Do("hit"));
			// Once the arrow moves at 8 or more, the score is left alone until the demotion drops
			// it.
			int score = game.ScoreGet();
			while (game.ScoreGet() == score) run.Do("wait 0.05");
			Assert.Equal("DEMOTED!", game.bossScript.bossText.text);
		}
	}

	[Fact]
	public void AMissEndsTheRunOnTheGameOverScreen() {
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			Assert.Contains("soundExplode", run.Do("hit", "hit", "miss", "wait 0.8"));
			Vector3 shaken = Camera.main.transform.position;
			// Within 0.8 s of the miss the camera is off centre in x or y.
			Assert.True(shaken.x != 0 || shaken.y != 0);
			string printed = run.Do("wait 8", "screen");
			Assert.Contains("gameMode: \"CLASSIC MODE\"", printed);
			Assert.Contains("gameOverScore: \"SCORE: 2\"", printed);
			Assert.Contains("gameOverHighScore: \"NEW BEST!\"", printed);
			Assert.Contains("gameOverGoal: \"SCORE 10 POINTS TO", printed);
			// A score of 2 over a saved best of 0 is stored as the new highscore.
			Assert.Equal(2, PlayerPrefs.GetInt("highscore"));
		}
	}

	[Fact]
	public void ReplayStartsARunAtOnceAndExitGoesStraightToTheMenu() {
		using (GameRun run = new GameRun()) {
			run.FirstPlay();
			run.Do("hit", "hit", "miss", "wait 8");
			string printed = run.Do("tap buttonReplay", "wait 0.5", "screen");
			// Half a second after replay the countdown shows 3 and the menu's play button is not
			// there.
			Assert.Contains("textMain: \"3\"", printed);
			Assert.DoesNotContain("buttonPlay at", printed);

			// Below the best: the saved best shows.
			printed = run.Do("wait 3", "hit", "miss", "wait 8", "screen");
			Assert.Contains("gameOverScore: \"SCORE: 1\"", printed);
			Assert.Contains("gameOverHighScore: \"BEST: 2\"", printed);
			// plays counts the tutorial run and the replay.
			Assert.Equal(2, PlayerPrefs.GetInt("plays"));

			// The menu's buttons are in place at once, with no entrance.
			printed = run.Do("tap buttonExit", "wait 0.3", "screen");
			Assert.Contains("highScoreClassic: \"BEST: 2\"", printed);
			Assert.Contains("speechBubbleText: \"CHECK THE JOBS MENU\\nFOR HOW TO UNLOCK\\nNEW CONTENT!\"", printed);
			// The credits button is already at its resting position 0.3 s after exit.
			Assert.Contains("  buttonCredits at (102, 164)", printed);
			Assert.Contains("  buttonPlay at", printed);
		}
	}
}
