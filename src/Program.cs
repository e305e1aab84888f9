using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's start: the host's part that Unity plays on the device. It registers the scenes, loads
/// the start scene, runs frames at 60 a second and reads commands, one a line, from a file or
/// standard input: wait S, waitfor NAME, tap NAME, touch X Y, hit, miss, key escape, screen, quit.
/// Options: --size WxH, --seed N, --data DIR (where PlayerPrefs and the screenshot are kept).
/// </summary>
public static class Program {

	const float giveUp = 60f;

	public static int Main(string[] args) {
		int width = 1024, height = 768, seed = -1;
		string data = Path.Combine(Environment.CurrentDirectory, "game-data");
		TextReader input = Console.In;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--size") {
				string[] size = args[++i].Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
			} else if (args[i] == "--seed") {
				seed = int.Parse(args[++i]);
			} else if (args[i] == "--data") {
				data = args[++i];
			} else {
				input = new StreamReader(args[i]);
			}
		}
		Boot(width, height, seed, data);
		string line;
		while (!Engine.quit && (line = input.ReadLine()) != null) {
			Execute(line);
		}
		return 0;
	}

	public static void Boot(int width, int height, int seed, string dataPath) {
		Screen.width = width;
		Screen.height = height;
		if (seed >= 0) {
			UnityEngine.Random.seed = seed;
		}
		Application.persistentDataPath = dataPath;
		Engine.quit = false;
		Time.timeScale = 1f;
		Scenes.Register();
		Engine.LoadScene("Start");
	}

	public static void Execute(string line) {
		string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) {
			return;
		}
		Console.WriteLine("[{0,8:F2}] > {1}", Time.time, line.Trim());
		switch (words[0]) {
		case "wait":
			Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			break;
		case "waitfor":
			if (!RunUntil(() => Settled(words[1]))) {
				Say("gave up waiting for " + words[1]);
			}
			break;
		case "tap":
			GameObject target = Tappable(words[1]);
			if (target == null) {
				Say("nothing to tap named " + words[1]);
			} else {
				Touch(Camera.main.WorldToScreenPoint(target.transform.position));
			}
			break;
		case "touch":
			Touch(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
			break;
		case "hit":
		case "miss":
			Throw(words[0] == "hit");
			break;
		case "key":
			if (words.Length > 1 && words[1] == "escape") {
				Input.SetKeyUp(KeyCode.Escape);
				Engine.Step();
			} else {
				Say("unknown key: " + (words.Length > 1 ? words[1] : "(none)"));
			}
			break;
		case "screen":
			PrintScreen();
			break;
		case "quit":
			Engine.quit = true;
			break;
		default:
			Say("unknown command: " + words[0]);
			break;
		}
	}

	public static void Run(float seconds) {
		for (int i = (int)Math.Round(seconds / Engine.frameTime); i > 0 && !Engine.quit; i--) {
			Engine.Step();
		}
	}

	static bool RunUntil(Func<bool> done) {
		for (float t = 0; t < giveUp && !Engine.quit; t += Engine.frameTime) {
			if (done()) {
				return true;
			}
			Engine.Step();
		}
		return done();
	}

	static Vector3 lastPlace;
	static int stillFrames;

	/// <summary>Tappable on screen, and its tweens done: the same place and size for a few frames.</summary>
	static bool Settled(string name) {
		GameObject go = Tappable(name);
		if (go != null && !OnScreen(go)) {
			go = null;
		}
		Vector3 place = go == null ? Vector3.zero : go.transform.position + go.transform.lossyScale * 100;
		stillFrames = go != null && place == lastPlace ? stillFrames + 1 : 0;
		lastPlace = place;
		return stillFrames >= 3;
	}

	static float lastTouch = -1f;

	/// <summary>A single finger on the screen for 0.1 s.</summary>
	static void Touch(Vector2 position) {
		lastTouch = Time.time;
		Input.SetTouch(position);
		Run(0.1f);
		Input.ClearTouches();
	}

	/// <summary>
	/// A player watching the screen: waits until the player carries and the cursor is over (hit)
	/// or clear of (miss) a live bar, then taps where no button is. The game takes no tap within
	/// 0.25 s of the last one, so it waits that out first.
	/// </summary>
	static void Throw(bool hit) {
		GameScript game = Find<GameScript>();
		if (game == null || !RunUntil(() => Time.time > lastTouch + 0.26f && game.gamePlay && game.playerCarrying && game.barScript.CheckHit(game.arrowScript.transform.position) == hit)) {
			Say("gave up waiting to " + (hit ? "hit" : "miss"));
			return;
		}
		Touch(new Vector2(Screen.width / 2f, Screen.height * 0.6f));
	}

	static T Find<T>() where T : Component {
		foreach (GameObject go in Engine.Objects) {
			T found = go.GetComponent<T>();
			if (found != null && go.activeInHierarchy) {
				return found;
			}
		}
		return null;
	}

	/// <summary>The active object of that name that a touch on its centre would reach.</summary>
	public static GameObject Tappable(string name) {
		foreach (GameObject go in Engine.Objects) {
			if (go.name == name && IsTappable(go)) {
				return go;
			}
		}
		return null;
	}

	static bool IsTappable(GameObject go) {
		Collider2D box = go.GetComponent<BoxCollider2D>();
		return box != null && go.activeInHierarchy && Physics2D.OverlapPoint(go.transform.position) == box;
	}

	static void PrintScreen() {
		Say("texts:");
		foreach (GameObject go in Engine.Objects) {
			TextMesh text = go.GetComponent<TextMesh>();
			if (text != null && go.activeInHierarchy && text.text != "" && !go.name.ToLower().Contains("dropshadow") && Shown(go)) {
				Say("  " + go.name + ": \"" + text.text.Replace("\n", "\\n") + "\"" + Where(go));
			}
		}
		Say("sprites:");
		foreach (GameObject go in Engine.Objects) {
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null && go.activeInHierarchy && Shown(go) && OnScreen(go)) {
				float width = sprite.bounds.size.x * Screen.height / (2f * Camera.main.orthographicSize);
				Say(string.Format(CultureInfo.InvariantCulture, "  {0} [{1}]{2}, {3:F0} wide", go.name, sprite.sprite.name, Where(go), width));
			}
		}
		Say("tappable:");
		foreach (GameObject go in Engine.Objects) {
			if (IsTappable(go)) {
				SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
				Say("  " + go.name + (sprite != null && sprite.sprite != null && sprite.sprite.name != go.name ? " [" + sprite.sprite.name + "]" : "") + Where(go));
			}
		}
	}

	static bool Shown(GameObject go) {
		Vector3 scale = go.transform.lossyScale;
		return scale.x != 0 && scale.y != 0;
	}

	static bool OnScreen(GameObject go) {
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	static string Where(GameObject go) {
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		return string.Format(CultureInfo.InvariantCulture, " at ({0:F0}, {1:F0}){2}", p.x, p.y, OnScreen(go) ? "" : " off screen");
	}

	static void Say(string text) {
		Console.WriteLine("[{0,8:F2}] {1}", Time.time, text);
	}
}
