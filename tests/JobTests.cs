using System;
using System.IO;
using UnityEngine;
using Xunit;

// Engine state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the app, each driven through the example's scenes and steps as a user would.
/// </summary>
public class JobTests
{
	static string Run(params string[] args)
	{
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Program.Main(args);
		return output.ToString();
	}

	static GUITexture Gui(string name)
	{
		return GameObject.Find(name).guiTexture;
	}

	[Fact]
	public void MainMenuFadesInFromWhiteScalesByTierAndGlows()
	{
		Run("wait:0.5");
		Assert.InRange(Gui("WhiteFader").color.a, 0.4f, 0.6f);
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
		Program.Step("wait:0.6");
		Assert.Equal("App", Application.loadedLevelName);
	}
}
