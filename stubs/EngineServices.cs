// Stand-in for the Unity engine's services that the game calls, written for this project: the log
// (standard output, with the game time), PlayerPrefs kept in a file under persistentDataPath,
// Application (levels, links, quitting, screenshots) and WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[{0,8:F2}] {1}", Time.time, message); }
		public static void LogError(object message) { Log("ERROR: " + message); }
	}

	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static int targetFrameRate;

		public static string persistentDataPath
		{
			get { return dataPath; }
			set { dataPath = value; }
		}

		/// <summary>At the end of the frame every object is destroyed and the scene is set up afresh.</summary>
		public static void LoadLevel(string name)
		{
			Debug.Log("Application.LoadLevel: " + name);
			Engine.pendingLevel = name;
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}

		/// <summary>Writes a blank placeholder PNG: nothing is drawn here.</summary>
		public static void CaptureScreenshot(string filename)
		{
			Directory.CreateDirectory(dataPath);
			File.WriteAllBytes(Path.Combine(dataPath, filename), Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
			Debug.Log("Application.CaptureScreenshot: " + filename);
		}
	}

	/// <summary>Ints and strings kept in PlayerPrefs.json under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string loadedFrom;
		static bool dirty;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Data
		{
			get {
				if (store == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
					dirty = false;
				}
				return store;
			}
		}

		public static int GetInt(string key) { return Data.ints.TryGetValue(key, out int v) ? v : 0; }
		public static string GetString(string key) { return Data.strings.TryGetValue(key, out string v) ? v : ""; }
		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key); }

		public static void SetInt(string key, int value)
		{
			Data.strings.Remove(key);
			Data.ints[key] = value;
			dirty = true;
		}

		public static void SetString(string key, string value)
		{
			Data.ints.Remove(key);
			Data.strings[key] = value;
			dirty = true;
		}

		public static void DeleteAll()
		{
			Data.ints.Clear();
			Data.strings.Clear();
			dirty = true;
		}

		/// <summary>Written at the end of each frame in which something changed.</summary>
		internal static void Flush()
		{
			if (!dirty) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
			dirty = false;
		}
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		internal readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		public void AddBinaryData(string fieldName, byte[] contents) { files[fieldName] = contents; }
	}
}
