/*
 * Drives the example program end to end: a test calls Program.Main with options and steps, may add
 * further steps, then checks engine statics, objects found by name and the captured console
 * output. Run and Step point Console at a fresh StringWriter and append what it got to output, so
 * checks on printed OpenURL lines or posted JSON see all the text of the test. Main resets the
 * screen size, time scale and held touch and loads the scene again, which gives each test a new
 * scene; the constructor resets the save folder and language.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Engine state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the app, then the rules the jobs rest on, each driven through the example's scenes and
/// steps as a user would.
/// </summary>
public class AppTests
{
	/// <summary>
	/// Holds the console text of every Run and Step in this test, since each of them swaps in a new
	/// writer.
	/// </summary>
	string output = "";

	public AppTests()
	{
		// A new temporary folder per test keeps screenshot paths and JPEG counts apart from files
		// that earlier tests wrote.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Application.systemLanguage = SystemLanguage.English;
	}

	void Run(params string[] args)
	{
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		Program.Main(args);
		output += writer;
	}

	/// <summary>
	/// Continues in the scene already loaded, with the held touch and every object left as they
	/// are.
	/// </summary>
	void Step(params string[] steps)
	{
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		Array.ForEach(steps, Program.Step);
		output += writer;
	}

	static GUITexture Gui(string name)
	{
		return GameObject.Find(name).guiTexture;
	}

	static bool[] Animations()
	{
		return AnimationManager.instance.animations.Select(a => a.activeSelf).ToArray();
	}

	[Fact]
	public void MainMenuFadesInFromWhiteScalesByTierAndGlows()
	{
		// Half a second is 30 frames.
		Run("wait:0.5");
		Assert.InRange(Gui("WhiteFader").color.a, 0.4f, 0.6f);
		// 80 * 1.75 because a height of 1280 is above 1200, which ScreenHeightPicksTheScaleTier
		// shows maps to factor 1.75.
		Assert.Equal(80 * 1.75f, Gui("Start").pixelInset.width);
		Assert.InRange(Gui("GlowLogo").color.a, 0.1f, 0.9f);
	}

	[Fact]
	public void MainMenuStartFadesToWhiteAndLoadsAppWhenTheTimerRunsOut()
	{
		Run("wait:1.1", "tap:Start", "wait:1");
		Assert.False(InputManager.instance.canTouch);
		Assert.True(Gui("WhiteFader").color.a > 0.9f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Step("wait:0.6");
		Assert.Equal("App", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuLinksOpenTheirAddresses()
	{
		Run("tap:Marqueurs", "tap:Tutorial", "tap:GetSyberia", "tap:Glasstress", "tap:JoinUs");
		// Distinct makes this count five different addresses, not merely five printed lines.
		Assert.Equal(5, output.Split('\n').Where(line => line.StartsWith("OpenURL http")).Distinct().Count());
	}

	[Fact]
	public void AppOpensLaidOutWithThePromptInTheSystemLanguage()
	{
		Application.systemLanguage = SystemLanguage.German;
		Run("-scene", "App", "wait:0.1");
		Assert.Equal("Kommentar hinzufügen", GUIManager.instance.messageFB);
		Assert.Equal(40 * 1.75f, Gui("Home").pixelInset.width);
		// 720 * 0.7 is 504 pixels, a width taken from the screen width rather than the scale tier.
		Assert.Equal(720 * 0.7f, GUIManager.instance.sceneGUI[8].pixelInset.width);
		Assert.Equal(29, GUIManager.instance.sceneTXT[1].fontSize);
	}

	[Fact]
	public void AppHomeGoesBackToMainMenu()
	{
		Run("-scene", "App", "tap:Home", "wait:1.6");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void AppTogglesPlayTheirAnimations()
	{
		Run("-scene", "App", "tap:AR");
		Assert.Equal(new[] { true, false, false }, Animations());
		Step("tap:Background");
		Assert.Equal(new[] { false, false, true }, Animations());
	}

	[Fact]
	public void AppJoinUsAndPicturesSwapAndLinksOpen()
	{
		Run("-scene", "App", "tap:JoinUs", "tap:Pictures", "tap:FacebookPage", "tap:GetSyberia");
		Assert.Equal("ButtonOn", Gui("JoinUs").texture.name);
		Assert.Equal("ButtonOn", Gui("Pictures").texture.name);
		Assert.Equal(2, output.Split('\n').Count(line => line.StartsWith("OpenURL http")));
	}

	[Fact]
	public void SliderScalesTheModelFromItsStartingScale()
	{
		// The point is in screen coordinates; the slider flips y, so the touch reaches it at 1280
		// - 1205 = 75 from the top.
		Run("-scene", "App", "hold:360,1205", "wait:0.1");
		Assert.Equal(2f, GameObject.Find("Model").transform.localScale.x, 3);
	}

	[Fact]
	public void CaptureSavesAScreenshotAndOpensThePreview()
	{
		Run("-scene", "App", "tap:Capture");
		Assert.True(File.Exists(ScreenshotManager.path));
		Assert.False(GUIManager.instance.leftPanelActive);
		Assert.Equal(720, Gui("Apercu").texture.width);
	}

	[Fact]
	public void PictureButtonSavesThePreviewAgain()
	{
		Run("-scene", "App", "tap:Capture", "tap:Picture");
		Assert.Equal(2, Directory.GetFiles(Application.persistentDataPath, "*.jpg").Length);
	}

	[Fact]
	public void ShareLogsInAsksForACommentAndPostsIt()
	{
		Run("-scene", "App", "tap:Capture", "tap:Share");
		Assert.Equal("Share", Gui("Share").texture.name);
		Step("tap:Share");
		Assert.NotNull(GameObject.Find("AddComment"));
		Step("type: from the exhibition", "tap:Share", "wait:0.1");
		// The expected message is 25 characters: the 13 of "Add a comment" plus the first 12
		// typed.
		Assert.Contains("\"message\":\"Add a comment from the ex\"", output);
		Assert.NotNull(GameObject.Find("Waiting"));
	}

	[Fact]
	public void ClosingThePreviewBringsBackThePanel()
	{
		Run("-scene", "App", "tap:Capture", "tap:Share", "tap:Share", "type:!", "tap:Mail");
		Assert.True(GUIManager.instance.leftPanelActive);
		Assert.Null(GameObject.Find("Apercu"));
		Assert.True(Gui("Capture").enabled);
		Assert.Equal("Add a comment", GUIManager.instance.messageFB);
	}

	[Fact]
	public void PicturesHomeGoesBackToMainMenu()
	{
		Run("-scene", "Pictures", "tap:HomeButton", "wait:1.6");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void CameraCaptureWritesTheCamerasJpeg()
	{
		Run("-scene", "App", "tap:CameraCapture");
		string path = Camera.main.GetComponent<MyScreenshotManager>().lastScreenShotURL;
		Assert.True(File.Exists(path));
		Assert.StartsWith(Application.persistentDataPath + "/Screenshots", GameObject.Find("ScreenshotPath").GetComponent<GUIText>().text);
		File.Delete(path);
		// Typing a space counts as the Space key going down in that frame, and the test expects
		// this to write a new screenshot after the old one was deleted.
		Step("type: ");
		Assert.True(File.Exists(Camera.main.GetComponent<MyScreenshotManager>().lastScreenShotURL));
	}

	[Fact]
	public void ButtonShowsThePressedTextureWhileTouched()
	{
		Run("-scene", "App", "hold:Pressed");
		Assert.Equal("PressedOver", Gui("Pressed").texture.name);
		Step("release");
		Assert.Equal("Pressed", Gui("Pressed").texture.name);
	}

	[Fact]
	public void LastScreenshotIsDeletedAndPreviewButtonsHidden()
	{
		Run("-scene", "App", "tap:Capture");
		ScreenshoterTest.instance.DeleteLastScreenShot();
		GUIManager.instance.UpdateApercuButton();
		Assert.False(File.Exists(ScreenshotManager.path));
		Assert.False(Gui("Picture").enabled || Gui("Mail").enabled);
		Step("tap:Mail");
		Assert.True(GUIManager.instance.sceneGUI[10].enabled && GUIManager.instance.sceneGUI[11].enabled);
	}

	[Fact]
	public void ScreenHeightPicksTheScaleTier()
	{
		// Each height sits on one side of a tier boundary: 900 and 901, then 1200 and 1201.
		foreach ((int height, float factor) in new[] { (900, 1f), (901, 1.5f), (1200, 1.5f), (1201, 1.75f) })
		{
			// 0.02 seconds rounds to one frame, enough for Start to run and set the factor.
			Run("-screen-height", height.ToString(), "wait:0.02");
			Assert.Equal(factor, GUIManager.instance.screenScaleFactor);
		}
	}

	[Fact]
	public void ArAndVideoExcludeEachOtherAndTurningOneOffStops()
	{
		Run("-scene", "App", "tap:AR", "tap:Video");
		Assert.Equal("ButtonOff", Gui("AR").texture.name);
		Assert.Equal(new[] { false, true, false }, Animations());
		Step("tap:AR");
		Assert.Equal("ButtonOff", Gui("Video").texture.name);
		Step("tap:AR");
		Assert.Equal(new[] { false, false, false }, Animations());
	}

	[Fact]
	public void RefusedPostShowsItsErrorAndHidesTheSpinner()
	{
		Run("-scene", "App", "tap:Capture", "tap:Share", "tap:Share", "type:!");
		// Without image bytes the post has no image, so the answer comes back as an error.
		ScreenshoterTest.instance.bytes = null;
		Step("tap:Share", "wait:0.1");
		Assert.NotEqual("", ScreenshoterTest.instance.texttoset.text);
		Assert.Null(GameObject.Find("Waiting"));
	}

	[Fact]
	public void SpinnerShowsTheFeedbackAfterNineSecondsOfEachActivation()
	{
		Run("-scene", "App", "wait:0.1");
		GUIManager.instance.waiting.SetActive(true);
		// 8 seconds, then a deactivation and reactivation, then 8 more: 16 seconds active in all,
		// yet no feedback, since the count restarts at each activation; the feedback only appears
		// after the further 1.1 seconds take the second activation past 9.
		Step("wait:8");
		GUIManager.instance.waiting.SetActive(false);
		GUIManager.instance.waiting.SetActive(true);
		Step("wait:8");
		Assert.Null(GameObject.Find("FeedbackFB"));
		Step("wait:1.1");
		Assert.NotNull(GameObject.Find("FeedbackFB"));
		Assert.Null(GameObject.Find("Waiting"));
	}

	[Fact]
	public void GlowReversesAtItsBounds()
	{
		// 5.9 seconds is 354 frames and the further 2.1 seconds is 126 more; the direction is
		// checked on each side of a bound.
		Run("wait:5.9");
		Assert.True(GameObject.Find("GlowLogo").GetComponent<glowLogo>().fadeIn);
		Step("wait:2.1");
		Assert.False(GameObject.Find("GlowLogo").GetComponent<glowLogo>().fadeIn);
	}

	[Fact]
	public void TouchesAreIgnoredWhileASceneChangeIsPending()
	{
		// The Marqueurs tap comes one frame after the Start tap, with no wait, while the App load
		// is still pending.
		Run("tap:Start", "tap:Marqueurs");
		Assert.DoesNotContain("OpenURL", output);
	}
}
