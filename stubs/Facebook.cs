// Stand-in for the Facebook SDK for Unity (FB, FBResult, Facebook.FacebookDelegate,
// Facebook.HttpMethod): a plain stand-in written for this project from the game's callers, not the
// vendor's code. Nothing reaches Facebook: init and login succeed, a POST through API is kept in
// memory under a new id and answered with that id as JSON, and a feed post is printed and answered.
// Answers come on the next frame, as from the network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod { POST }
}

public class FBResult
{
	public string Text { get; private set; }

	internal FBResult(string text) { Text = text; }
}

public static class FB
{
	static long lastId = 1000;
	static readonly Dictionary<string, Dictionary<string, byte[]>> posted = new Dictionary<string, Dictionary<string, byte[]>>();

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }

	static string NewId() { lastId++; return lastId.ToString(); }

	static void Answer(Facebook.FacebookDelegate callback, string text)
	{
		Engine.NextFrame(() => {
			if (callback != null) callback(new FBResult(text));
		});
	}

	static string Error(string message)
	{
		return "{\"error\":{\"message\":\"" + message + "\"}}";
	}

	public static void Init(Action onInitComplete, Action<bool> onHideUnity)
	{
		IsInitialized = true;
		Debug.Log("Facebook: initialised");
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope, Facebook.FacebookDelegate callback)
	{
		Debug.Log("Facebook: login dialog asking for " + scope);
		Engine.NextFrame(() => {
			if (!IsLoggedIn) {
				IsLoggedIn = true;
				UserId = NewId();
			}
			Debug.Log("Facebook: logged in as user " + UserId);
			if (callback != null) callback(new FBResult("{\"user_id\":\"" + UserId + "\"}"));
		});
	}

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback, WWWForm formData)
	{
		if (!IsLoggedIn) {
			Debug.Log("Facebook: " + method + " " + query + " refused, not logged in");
			Answer(callback, Error("not logged in"));
			return;
		}
		string id = NewId();
		posted[id] = formData == null ? new Dictionary<string, byte[]>() : new Dictionary<string, byte[]>(formData.files);
		Debug.Log("Facebook: POST " + query + " kept as " + id + FormText(formData));
		Answer(callback, "{\"id\":\"" + id + "\"}");
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference,
		Dictionary<string, string[]> properties, Facebook.FacebookDelegate callback)
	{
		Debug.Log("Facebook: feed post" + (string.IsNullOrEmpty(toId) ? "" : " to " + toId)
			+ ": \"" + linkName + "\" - " + linkCaption
			+ (string.IsNullOrEmpty(linkDescription) ? "" : " - " + linkDescription)
			+ ", link " + link
			+ (string.IsNullOrEmpty(picture) ? "" : ", picture " + picture)
			+ (string.IsNullOrEmpty(actionName) ? "" : ", action \"" + actionName + "\" " + actionLink));
		string postId = (UserId ?? "0") + "_" + NewId();
		Answer(callback, "{\"id\":\"" + postId + "\"}");
	}

	static string FormText(WWWForm form)
	{
		if (form == null) return "";
		List<string> parts = new List<string>();
		foreach (KeyValuePair<string, string> field in form.fields) parts.Add(field.Key + "=" + field.Value);
		foreach (KeyValuePair<string, byte[]> file in form.files) parts.Add(file.Key + ": " + file.Value.Length + " bytes");
		return parts.Count == 0 ? "" : " (" + string.Join(", ", parts) + ")";
	}
}
