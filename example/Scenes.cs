// The scenes as the Unity scene files would hold them: each builds its objects in code and sets the
// scripts' fields as the inspector would. The art is blank placeholder textures with names.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Player.Load clears the objects and then runs the builder registered under the scene's name,
	/// so each builder starts from an empty scene.
	/// </summary>
	public static void Register()
	{
		Player.scenes["MainMenu"] = MainMenu;
		Player.scenes["App"] = App;
		Player.scenes["Pictures"] = Pictures;
	}

	static Texture2D Art(string name)
	{
		// A 1x1 blank texture whose name alone tells the art apart in the printed screen and in
		// the tests.
		return new Texture2D(1, 1) { name = name };
	}

	/// <summary>
	/// x and y are fractions of the screen that go into transform.position, and inset gives the
	/// pixel offset and size; a null parent leaves the object at the top level.
	/// </summary>
	static GUITexture Gui(string name, float x, float y, Rect inset, Texture texture, Transform parent)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x, y, 0);
		if (parent != null) obj.transform.parent = parent;
		GUITexture gui = obj.AddComponent<GUITexture>();
		gui.pixelInset = inset;
		gui.texture = texture;
		return gui;
	}

	/// <summary>
	/// Labels are always parented, so each one hangs under the button or group it belongs to; 20 is
	/// the font size before any scaling.
	/// </summary>
	static GUIText Text(string name, string text, Transform parent)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent;
		GUIText gui = obj.AddComponent<GUIText>();
		gui.text = text;
		gui.fontSize = 20;
		return gui;
	}

	/// <summary>
	/// One "Managers" object carries the input, scene and GUI managers; the white fader starts
	/// fully opaque, and sceneGUI is only sized here, so the caller fills every slot.
	/// </summary>
	static GUIManager Managers(int slots)
	{
		GameObject managers = new GameObject("Managers");
		managers.AddComponent<InputManager>();
		managers.AddComponent<SceneManager>();
		GUIManager gui = managers.AddComponent<GUIManager>();
		gui.whiteFader = Gui("WhiteFader", 0, 0, new Rect(), Art("White"), null);
		gui.whiteFader.color = new Color(1, 1, 1, 1);
		gui.sceneGUI = new GUITexture[slots];
		return gui;
	}

	static void MainMenu()
	{
		// The order fixes the sceneGUI indices: index 6 is GlowLogo, which gets the glow script
		// below, and only the first four get labels.
		string[] names = { "Start", "Marqueurs", "Tutorial", "GetSyberia", "JoinUs", "Glasstress", "GlowLogo", "Chat", "Logo8", "Logo9", "Logo10" };
		GUIManager gui = Managers(names.Length);
		gui.backgroundMainmenu = Gui("BackgroundMainmenu", 0, 1, new Rect(0, 0, 640, 1136), Art("Background"), null);
		gui.backgroundMainmenu.gameObject.AddComponent<MainMenuBackground>();
		for (int i = 0; i < names.Length; i++)
		{
			// Three columns 0.3 apart and rows 0.2 apart: i = 7 ("Chat") is column 1 and row 2, at
			// x 0.35 and y 0.45.
			gui.sceneGUI[i] = Gui(names[i], 0.05f + i % 3 * 0.3f, 0.05f + i / 3 * 0.2f, new Rect(0, 0, 80, 80), Art(names[i]), null);
		}
		gui.sceneGUI[6].gameObject.AddComponent<glowLogo>();
		// The lambda's i is Select's index, so label i is parented to sceneGUI[i] for the four
		// buttons Start to GetSyberia.
		gui.sceneTXT = names.Take(4).Select((name, i) => Text(name + "Label", name, gui.sceneGUI[i].transform)).ToArray();
	}

	static void App()
	{
		// Index ranges are relied on below: 0 to 7 left panel, 8 preview, 9 to 11 preview buttons,
		// 12 to 17 HUD.
		string[] names = { "Home", "AR", "Video", "Background", "JoinUs", "Pictures", "FacebookPage", "GetSyberia",
			"Apercu", "Share", "Picture", "Mail", "Capture", "CameraCapture", "Pressed", "Waiting", "AddComment", "FeedbackFB" };
		GUIManager gui = Managers(names.Length);
		gui.ButtonOnTEXT = Art("ButtonOn");
		gui.ButtonOffTEXT = Art("ButtonOff");
		gui.shareTEXT = Art("Share");
		AnimationManager animationManager = gui.gameObject.AddComponent<AnimationManager>();
		animationManager.animations = new[] { "AREffect", "VideoAnimation", "BackgroundAnimation" }.Select(name => new GameObject(name)).ToArray();

		Transform panel = new GameObject("LeftPanel").transform, preview = new GameObject("ApercuGroup").transform, hud = new GameObject("HUD").transform;
		for (int i = 0; i < 8; i++)
		{
			// Slots 1 to 5 (AR to Pictures) share the ButtonOff texture as toggles, while Home,
			// FacebookPage and GetSyberia get their own art.
			gui.sceneGUI[i] = Gui(names[i], 0.02f, 0.05f + i * 0.11f, new Rect(0, 0, 40, 40), i >= 1 && i <= 5 ? gui.ButtonOffTEXT : Art(names[i]), panel);
		}
		gui.sceneGUI[8] = Gui(names[8], 0.5f, 0.9f, new Rect(), null, preview);
		for (int i = 9; i < 12; i++)
		{
			// Share (index 9) starts with the EmptyFB art, and each preview button's ChangeButton
			// remembers this first texture for ResetButtons; it is disabled so it gets no frame
			// calls.
			gui.sceneGUI[i] = Gui(names[i], 0.5f, 0.2f, new Rect(), Art(i == 9 ? "EmptyFB" : names[i]), preview);
			ChangeButton button = gui.sceneGUI[i].gameObject.AddComponent<ChangeButton>();
			button.firstTexture = gui.sceneGUI[i].texture;
			button.enabled = false;
		}
		for (int i = 12; i < 18; i++)
		{
			// Capture, CameraCapture and Pressed (12 to 14) stack at x 0.8 and y 0.05, 0.35 and
			// 0.65, while Waiting, AddComment and FeedbackFB (15 to 17) sit at the screen centre.
			gui.sceneGUI[i] = Gui(names[i], i < 15 ? 0.8f : 0.5f, i < 15 ? 0.05f + (i - 12) * 0.3f : 0.5f, new Rect(0, 0, 40, 40), Art(names[i]), hud);
		}
		gui.sceneTXT = new[] { Text("WaitingText", "Posting", gui.sceneGUI[15].transform), Text("AddCommentText", "Add a comment", gui.sceneGUI[16].transform), Text("FeedbackFBText", "Posted", gui.sceneGUI[17].transform) };
		// Child 0 of AddComment is the AddCommentText label, since the line above is the only
		// place a child is added to it.
		gui.sceneGUI[16].transform.GetChild(0).gameObject.AddComponent<ChangeTXT>().germanTXT = "Kommentar hinzufügen";
		gui.waiting = gui.sceneGUI[15].gameObject;
		gui.addComment = gui.sceneGUI[16].gameObject;

		GameObject mainCamera = new GameObject("Main Camera");
		// Camera.main is assigned before capture.myCamera reads it below.
		Camera.main = mainCamera.AddComponent<Camera>();
		MyScreenshotManager cameraCapture = mainCamera.AddComponent<MyScreenshotManager>();
		cameraCapture.screenshotButton = gui.sceneGUI[13];
		cameraCapture.texttoset = Text("ScreenshotPath", "", hud);

		GameObject pictureSaved = new GameObject("PictureSaved");
		pictureSaved.transform.parent = preview;
		ScreenshoterTest capture = gui.sceneGUI[12].gameObject.AddComponent<ScreenshoterTest>();
		capture.HUDApercuGroup = preview.gameObject;
		capture.otherButtons = panel.gameObject;
		capture.HUDApercu = gui.sceneGUI[8];
		capture.pictureSaved = pictureSaved;
		capture.texttoset = pictureSaved.AddComponent<GUIText>();
		capture.myCamera = Camera.main;
		capture.wait = gui.waiting;

		ChangeOnTouch pressed = gui.sceneGUI[14].gameObject.AddComponent<ChangeOnTouch>();
		pressed.normalTEXT = (Texture2D)gui.sceneGUI[14].texture;
		pressed.overTEXT = Art("PressedOver");

		Wait wait = gui.waiting.AddComponent<Wait>();
		wait.rouage1 = Art("Rouage1");
		wait.rouage2 = Art("Rouage2");
		wait.rouage3 = Art("Rouage3");
		wait.feedbackFB = gui.sceneGUI[17].gameObject;

		GameObject model = new GameObject("Model"), marker = new GameObject("Marqueur");
		// Model and marker share one point 10 units in front of the camera at the origin.
		model.transform.position = marker.transform.position = new Vector3(0, 0, 10);
		Sizebar sizebar = marker.AddComponent<Sizebar>();
		sizebar.modelToScale = model.transform;
		sizebar.marqueur = marker.transform;

		// The deactivation comes last, after every component is attached; these objects only get
		// their OnEnable calls when something later activates them.
		foreach (GameObject inactive in animationManager.animations.Concat(new[] { preview.gameObject, pictureSaved, gui.waiting, gui.addComment, wait.feedbackFB }))
		{
			inactive.SetActive(false);
		}
	}

	static void Pictures()
	{
		GUIManager gui = Managers(1);
		gui.sceneGUI[0] = Gui("HomeButton", 0.05f, 0.05f, new Rect(0, 0, 80, 80), Art("HomeButton"), null);
	}
}
