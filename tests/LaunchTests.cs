using Xunit;

public class LaunchTests {

	[Fact]
	public void LaunchReachesTheMainMenu() {
		using (GameRun run = new GameRun()) {
			string screen = run.Do("wait 6", "screen");
			Assert.Contains("Application.LoadLevel: Default", screen);
			Assert.Contains("highScoreClassic: \"BEST: 0\"", screen);
			Assert.Contains("highScorePro: \"BEST: 0\"", screen);
			Assert.Contains("highScoreSixSigma: \"BEST: 0\"", screen);
			Assert.Contains("  buttonPlay at", screen);
		}
	}
}
