// The host's part: sets the screen, loads the first scene and feeds touches and typing from the command line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	static Touch? held;

	public static void Main(string[] args)
	{
		// Invariant culture keeps float and int parsing of the arguments (such as "wait:0.5" or
		// "hold:360,1205") reading '.' as the decimal point on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Screen.width = 720;
		Screen.height = 1280;
		Time.timeScale = 1;
		held = null;
		string scene = "MainMenu";
		int i = 0;
		// Options come in name/value pairs and the loop stops at the first argument that does not
		// start with "-" or has no value after it; for "-scene App tap:Home", scene becomes App
		// and i is 2, so the steps start at "tap:Home".
		for (; i + 1 < args.Length && args[i].StartsWith("-"); i += 2)
		{
			if (args[i] == "-screen-width") Screen.width = int.Parse(args[i + 1]);
			else if (args[i] == "-screen-height") Screen.height = int.Parse(args[i + 1]);
			else if (args[i] == "-scene") scene = args[i + 1];
		}
		// Scenes must be registered before Player.Load, which looks the scene up by name in
		// Player.scenes.
		Scenes.Register();
		Player.Load(scene);
		for (; i < args.Length; i++) Step(args[i]);
	}

	public static void Step(string step)
	{
		// Only the first colon splits, so "type: from the exhibition" keeps its leading space in
		// arg, and a step with no colon gets an empty arg.
		string arg = step.Contains(':') ? step.Substring(step.IndexOf(':') + 1) : "";
		switch (step.Split(':')[0])
		{
			// A tap is one frame with a Began touch followed by one frame with no touch, so the
			// finger is up again after a single frame.
			case "tap": Player.Frame("", TouchAt(arg, TouchPhase.Began)); Player.Frame(""); break;
			// The Began frame goes out now, then the stored Stationary touch is re-sent by every
			// later Frame until a release clears it.
			case "hold": Player.Frame("", TouchAt(arg, TouchPhase.Began)); held = TouchAt(arg, TouchPhase.Stationary); break;
			case "release": held = null; Frame(""); break;
			case "type": Frame(arg); break;
			// Seconds become frames at 60 per second, rounded: "wait:0.5" gives 30 frames and
			// "wait:0.02" gives 1.
			case "wait": for (int frame = 0; frame < Math.Round(double.Parse(arg) * 60); frame++) Frame(""); break;
			case "screen": Print(); break;
			default: throw new ArgumentException("unknown step " + step);
		}
	}

	static void Frame(string typed)
	{
		Player.Frame(typed, held.HasValue ? new[] { held.Value } : new Touch[0]);
	}

	// A touch on the centre of the active object's GUITexture, or on the screen point X,Y.
	static Touch TouchAt(string target, TouchPhase phase)
	{
		// A comma makes the target a screen point X,Y; otherwise it is the name of an active
		// object, and its GUITexture's screen rect gives the centre.
		float[] xy = target.Contains(',') ? target.Split(',').Select(float.Parse).ToArray() : null;
		if (xy == null)
		{
			Rect rect = GameObject.Find(target).guiTexture.GetScreenRect();
			xy = new[] { rect.x + rect.width / 2, rect.y + rect.height / 2 };
		}
		return new Touch { position = new Vector2(xy[0], xy[1]), phase = phase };
	}

	static void Print()
	{
		// The printout lists the enabled textures and texts of objects active in the hierarchy,
		// then the controls OnGUI drew in the last frame.
		foreach (GameObject obj in Player.objects.Where(o => o.activeInHierarchy))
		{
			GUITexture texture = obj.guiTexture;
			GUIText text = obj.GetComponent<GUIText>();
			if (texture != null && texture.enabled) Console.WriteLine("{0}: texture {1}, rect {2}, alpha {3}", obj.name, texture.texture?.name, texture.GetScreenRect(), texture.color.a);
			if (text != null && text.enabled) Console.WriteLine("{0}: text \"{1}\", font size {2}", obj.name, text.text, text.fontSize);
		}
		Player.controls.ForEach(Console.WriteLine);
	}
}
