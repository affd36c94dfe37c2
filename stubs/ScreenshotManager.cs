// Replacement for the native screenshot plug-in: it captures the screen, encodes it as JPEG and writes it
// under Application.persistentDataPath instead of the phone's gallery.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
	public static event Action<string> ScreenshotFinishedSaving, ImageFinishedSaving;
	public static string path = "";

	public static IEnumerator Save(string fileName, string albumName, bool callback)
	{
		yield return new WaitForEndOfFrame();
		Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		Write(screenshot.EncodeToJPG(), fileName);
		if (callback) ScreenshotFinishedSaving?.Invoke(path);
	}

	public static IEnumerator SaveExisting(byte[] bytes, string fileName, bool callback)
	{
		yield return new WaitForEndOfFrame();
		Write(bytes, fileName);
		if (callback) ImageFinishedSaving?.Invoke(path);
	}

	static void Write(byte[] bytes, string fileName)
	{
		path = Path.Combine(Application.persistentDataPath, fileName + ".jpg");
		File.WriteAllBytes(path, bytes);
	}
}
