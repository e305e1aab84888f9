using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game through its start program, as a player types it: the scenes, the frame
/// loop and the commands are the program's own. The output is kept for the test to read.
/// </summary>
public sealed class GameRun : IDisposable {

	/// <summary>The no-ads product, whose purchase only a test may set.</summary>
	public const string noAds = "com.zenronia.bungle.ads";

	public readonly string data;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public GameRun(string data = null, string size = "1024x768") {
		this.data = data ?? Directory.CreateTempSubdirectory("game-test").FullName;
		Console.SetOut(output);
		// A new launch, as the program starts afresh: no Google Play sign-in left from an earlier run.
		typeof(GooglePlayGames.PlayGamesPlatform).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		string[] wh = size.Split('x');
		Program.Boot(int.Parse(wh[0]), int.Parse(wh[1]), 1, this.data);
	}

	/// <summary>A launch on saved data written beforehand: a player past the first play.</summary>
	public static GameRun Launch(string ints) {
		string data = Directory.CreateTempSubdirectory("game-test").FullName;
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"ints\":{\"plays\":1,\"tutorial\":0" + ints + "},\"strings\":{}}");
		return new GameRun(data);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Do(params string[] commands) {
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands) Program.Execute(command);
		return output.ToString().Substring(start);
	}

	public string Output { get { return output.ToString(); } }

	/// <summary>
	/// A first play: the boss's nine tutorial steps, each read off the screen and tapped through,
	/// then the countdown. atStep, if given, runs at each step before its tap.
	/// </summary>
	public string FirstPlay(Action<int> atStep = null) {
		string printed = Do("wait 6", "tap buttonPlay");
		for (int i = 0; i < 9; i++) {
			printed += Do("waitfor bossTutorialButton", "screen");
			if (atStep != null) atStep(i);
			printed += Do("tap bossTutorialButton");
		}
		return printed + Do("wait 4");
	}

	/// <summary>A script's private field, for state that no text on screen shows.</summary>
	public static object Field(object script, string name) {
		return script.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(script);
	}

	public T Find<T>() where T : Component {
		foreach (GameObject go in Engine.Objects) {
			T found = go.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}

	public void Dispose() {
		Console.SetOut(console);
		Assert.DoesNotContain("ERROR:", output.ToString());
	}
}
