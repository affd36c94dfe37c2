// Stand-in for the Facebook SDK for Unity: a local sign-in and posting service. Nothing leaves the machine;
// a post is checked and answered from the form it was given, on the next frame as a network answer would be.
using System;
using System.Collections;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { POST }
}

public class FBResult
{
	public string Text, Error;
	public FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
	static Action<bool> hideUnity;
	static int posts;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
	{
		hideUnity = onHideUnity;
		IsLoggedIn = false;
		UserId = "";
		onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		// The sign-in overlay hides the game while it is up.
		hideUnity(false);
		IsLoggedIn = true;
		UserId = "local-user";
		hideUnity(true);
		callback(new FBResult("", ""));
	}

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, WWWForm form)
	{
		FBResult result;
		if (query == "me/photos" && form.files.TryGetValue("image", out var image) && image.contents != null && image.contents.Length > 0)
		{
			form.fields.TryGetValue("message", out string message);
			posts++;
			result = new FBResult(JsonSerializer.Serialize(new { id = UserId + "_" + posts, message, file = Path.GetFileName(image.fileName), bytes = image.contents.Length }), "");
		}
		else
		{
			result = new FBResult("", "No image to post to " + query);
		}
		Player.Run(Answer(callback, result));
	}

	static IEnumerator Answer(Action<FBResult> callback, FBResult result)
	{
		yield return null;
		callback(result);
	}
}
