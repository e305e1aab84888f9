/*
 * Drives the game through GameRun scripts to check pro and six sigma play, the power-ups, zone and
 * mega zone, the free miss and the walker. Each test starts from Play, which ends the tutorial run
 * with a miss, goes back through the menu and taps a mode button, so every check begins at a fresh
 * run in that mode. HitUntil repeats hits until a condition holds and fails after 80 throws. Goal
 * reads one job's goal counters so a test can see which counts a play raised. Private fields are
 * read by name through GameRun.Field, so renaming them in GameScript breaks these tests.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Pro and six sigma play, the power-ups (tapped, left alone, and each effect's course), zone and
/// mega zone, and the walker (bonked or let pass).
/// </summary>
public class ModeTests {

	/// <summary>The tutorial play, a miss and back to the menu; then the mode slide's button.</summary>
	static GameRun Play(string mode) {
		GameRun run = new GameRun();
		run.FirstPlay();
		// The waits let each screen come in before its button is tapped, and the last one covers
		// the countdown before play.
		run.Do("miss", "wait 8", "tap buttonExit", "wait 3", "tap buttonPlay", "wait 1", "tap " + mode, "wait 4");
		return run;
	}

	/// <summary>Hits until done, at most 80 throws.</summary>
	static void HitUntil(GameRun run, Func<bool> done) {
		// The condition is checked before each hit, so one already true costs no throw; the assert
		// after the loop turns running out of throws into a failure instead of a silent pass.
		for (int i = 0; i < 80 && !done(); i++) run.Do("hit");
		Assert.True(done());
	}

	static bool OnScreen(string name) {
		// An object counts as on screen only if it exists and its x lies within 4 units of the
		// centre, so one parked at x = 6 does not.
		GameObject go = Program.Tappable(name);
		return go != null && Mathf.Abs(go.transform.position.x) < 4;
	}

	/// <summary>
	/// ToArray copies the job's counters, so later play does not change values a test has already
	/// read.
	/// </summary>
	static int[] Goal(GameScript game, int job) { return game.goalManagerScript.goalExtraCount[job].ToArray(); }

	[Fact]
	public void ProModeKeepsItsOwnBest() {
		using (GameRun run = Play("buttonPlayPro")) {
			GameScript game = run.Find<GameScript>();
			HitUntil(run, () => game.ScoreGet() >= 5);
			// The score is read after the hit loop, so the best checked on the menu is this pro
			// run's final score; the classic best staying 0 shows pro keeps its own record.
			int score = game.ScoreGet();
			Assert.Contains("gameMode: \"PRO MODE\"", run.Do("miss", "wait 8", "screen"));
			string menu = run.Do("tap buttonExit", "wait 3", "tap buttonPlay", "wait 1", "screen");
			Assert.Contains("highScorePro: \"BEST: " + score + "\"", menu);
			Assert.Contains("highScoreClassic: \"BEST: 0\"", menu);
		}
	}

	[Fact]
	public void ProModeHasManyBarsAtOnceMovingOnlyFrom20() {
		using (GameRun run = Play("buttonPlayPro")) {
			GameScript game = run.Find<GameScript>();
			BarScript bars = game.barScript;
			int most = 0;
			bool movedBefore20 = false, movedAfter = false;
			HitUntil(run, () => {
				// Only bars whose grandparent set is active count as live; their parents are the
				// transforms whose x positions are compared after a tenth of a second.
				var live = bars.barGreens.Where(g => g.transform.parent.parent.gameObject.activeSelf).Select(g => g.transform.parent).ToList();
				float[] x = live.Select(b => b.position.x).ToArray();
				// The score band is read before the wait, so a move seen across the wait is
				// charged to the score at its start.
				bool before20 = game.ScoreGet() < 20;
				run.Do("wait 0.1");
				bool moved = live.Select(b => b.position.x).Where((p, i) => p != x[i]).Any();
				movedBefore20 |= moved && before20;
				movedAfter |= moved && !before20;
				most = Math.Max(most, live.Count);
				// Stops only once the score reaches 40 and a move at 20 or more has been seen, so
				// movedAfter is proven rather than assumed.
				return game.ScoreGet() >= 40 && movedAfter;
			});
			// most is the largest count of live bars seen at any sample.
			Assert.True(most >= 4);
			Assert.False(movedBefore20);
			// +0.5 a stage in pro, from 3
			Assert.Equal(3f + 0.5f * (int)GameRun.Field(game, "sceneCount"), (float)GameRun.Field(game, "moveSpeed"));
		}
	}

	[Fact]
	public void SixSigmaCountsAHitOnlyWhenNoBarIsLeft() {
		using (GameRun run = Play("buttonPlaySixSigma")) {
			GameScript game = run.Find<GameScript>();
			// partial counts hits that leave the player still carrying; such a hit must leave the
			// score unchanged, while a hit that ends the carry must raise it.
			int partial = 0, stage = game.GetStageNum();
			HitUntil(run, () => {
				int score = game.ScoreGet();
				run.Do("hit");
				if (game.playerCarrying) {
					partial++;
					Assert.Equal(score, game.ScoreGet());
				} else {
					Assert.True(game.ScoreGet() > score);
				}
				return partial >= 2 && game.powerupZone;
			});
			Assert.Equal(1, Goal(game, 2)[2]);
			// Plays on until the stage number differs from the one read at the start of the run.
			HitUntil(run, () => game.GetStageNum() != stage);
			// a tap within 0.25 s of the last one is not taken
			Assert.Contains("gameMode: \"SIX SIGMA MODE\"", run.Do("wait 0.3", "miss", "wait 8", "screen"));
		}
	}

	[Fact]
	public void PowerupTappedAppliesItsEffectAndOneLeftAloneCounts() {
		using (GameRun run = Play("buttonPlayClassic")) {
			GameScript game = run.Find<GameScript>();
			// The sprite name is read before the tap so it names the power-up that was tapped.
			HitUntil(run, () => OnScreen("powerup"));
			string sprite = Program.Tappable("powerup").GetComponent<SpriteRenderer>().sprite.name;
			// The 0.3 s wait keeps the tap out of the 0.25 s window after the last hit, in which a
			// tap is not taken.
			string said = run.Do("wait 0.3", "tap powerup");
			// Earthquake and flip count as the harder power-ups and must sound soundPowerdown; any
			// other sprite sounds soundPowerup.
			bool harder = sprite == "powerup-earthquake" || sprite == "powerup-flip";
			Assert.Contains(harder ? "soundPowerdown" : "soundPowerup", said);
			// Seed 1 draws the foresight: the bars stay in view, see-through, when not carrying.
			Assert.Equal("powerup-foresight", sprite);
			Assert.True((bool)GameRun.Field(game, "powerupCrystalBall"));
			Assert.Equal(0, Goal(game, 4)[1]);
			// Job 4's second counter is still 0 right after the tap and has to reach 1 as play
			// goes on.
			HitUntil(run, () => Goal(game, 4)[1] == 1);
		}
	}

	[Fact]
	public void ZoneTwiceIsMegaZoneWorthTwoMore() {
		using (GameRun run = Play("buttonPlayClassic")) {
			GameScript game = run.Find<GameScript>();
			run.Do("hit");
			game.PowerupZone();
			run.Do("wait 2.5");
			// The second call, 2.5 s after the first, is what brings the MEGA ZONE text.
			game.PowerupZone();
			Assert.Contains("bossText: \"MEGA\\nZONE!\"", run.Do("wait 0.5", "screen"));
			Assert.Contains(game.barScript.barPurps, b => b.gameObject.activeSelf && b.transform.parent.parent.gameObject.activeSelf);
			int score = game.ScoreGet();
			run.Do("hit");
			// The hit is worth 3: one for the hit plus the two that mega zone adds.
			Assert.Equal(score + 3, game.ScoreGet());
		}
	}

	[Fact]
	public void FreeMissForgivesOnlyTheNextMiss() {
		using (GameRun run = Play("buttonPlayClassic")) {
			GameScript game = run.Find<GameScript>();
			// The mulligan shows the yellow bar; the first miss still sounds soundMiss but keeps
			// play going and takes the bar away, so the second miss ends the game.
			game.PowerupMulligan();
			Assert.True(game.barScript.barYellow.gameObject.activeSelf);
			Assert.Contains("soundMiss", run.Do("miss", "wait 1"));
			Assert.True(game.gamePlay);
			Assert.False(game.barScript.barYellow.gameObject.activeSelf);
			run.Do("miss", "wait 1");
			Assert.True(game.gameOver);
		}
	}

	[Fact]
	public void TimedEffectsRunTheirCourse() {
		using (GameRun run = Play("buttonPlayClassic")) {
			GameScript game = run.Find<GameScript>();
			Transform bars = game.barScript.transform, arrow = game.arrowScript.transform, score = game.hudScript.scoreCounter.transform;
			// Starting heights are kept so the flip can be checked as each y negated and the end
			// as each y restored.
			float barsY = bars.position.y, arrowY = arrow.position.y, scoreY = score.position.y;
			SpriteRenderer green = game.barScript.barGreens[0].GetComponent<SpriteRenderer>();
			game.PowerupSpeedDown();
			Assert.Equal(2.5f, (float)GameRun.Field(game, "moveSpeed"));
			game.PowerupHUDFlip();
			game.PowerupCrystalBall();
			game.PowerupEarthquake();
			game.PowerupSlowTime();
			// With all five effects started together, the HUD flip mirrors bars, arrow and score
			// counter about y = 0, and slow time halves timeScale.
			Assert.Equal(new[] { -barsY, -arrowY, -scoreY }, new[] { bars.position.y, arrow.position.y, score.position.y });
			Assert.Equal(0.5f, Time.timeScale);
			run.Do("wait 0.5");
			// Half a second in, the earthquake has moved the camera off its rest point (0, 0,
			// -10).
			Assert.NotEqual(Vector3.zero, Camera.main.transform.position - new Vector3(0, 0, -10));
			run.Do("hit");
			// With the crystal ball on, the green bar is drawn at alpha 0.6 after a hit.
			Assert.Equal(0.6f, green.color.a);
			// Slow time runs out first and ends alone.
			HitUntil(run, () => !game.powerupSlowTime);
			Assert.True(game.powerupHUDFlip && (bool)GameRun.Field(game, "powerupCrystalBall"));
			// Time.time follows timeScale, so the 7.5 s is game time counted from when slow time
			// ended.
			float end = Time.time + 7.5f;
			HitUntil(run, () => Time.time > end);
			Assert.Equal(new[] { barsY, arrowY, scoreY }, new[] { bars.position.y, arrow.position.y, score.position.y });
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(1f, green.color.a);
			Assert.Equal(1, Goal(game, 4)[0]);
			// Jobs 4 and 0 each had their first counter raised to 1 by these effects.
			Assert.Equal(1, Goal(game, 0)[0]);
		}
	}

	[Fact]
	public void WalkerComesFromTheSecondStageAndIsBonkedOrLetPass() {
		using (GameRun run = Play("buttonPlayClassic")) {
			GameScript game = run.Find<GameScript>();
			// sceneCount 1 is the second stage; the walker is still inactive at its start.
			HitUntil(run, () => (int)GameRun.Field(game, "sceneCount") == 1);
			Assert.False(game.walkieScript.gameObject.activeSelf);
			HitUntil(run, () => OnScreen("walkieSprite"));
			// The 0.3 s wait keeps the tap on the walker clear of the window after the last hit.
			string said = run.Do("wait 0.3", "tap walkieSprite", "wait 0.2");
			Assert.Contains("soundBonk", said);
			Assert.EndsWith("-bonk", game.walkieScript.walkieSprite.sprite.name);
			// Once bonked it takes no more taps: another is an ordinary tap (a miss forgiven here).
			game.PowerupMulligan();
			Assert.DoesNotContain("nothing to tap", run.Do("tap walkieSprite"));
			Assert.Equal(1, game.scoreBonkCount);
			Assert.Equal(1, Goal(game, 1)[2]);
			HitUntil(run, () => !game.walkieScript.isActive);
			// Job 2's second counter stays 0 after the bonked walker leaves and only then is
			// played up to 1, while the bonk count stays at 1 throughout.
			Assert.Equal(0, Goal(game, 2)[1]);
			HitUntil(run, () => Goal(game, 2)[1] == 1);
			Assert.Equal(1, Goal(game, 9)[2]);
			Assert.Equal(1, Goal(game, 13)[2]);
			Assert.Equal(1, game.scoreBonkCount);
		}
	}
}
