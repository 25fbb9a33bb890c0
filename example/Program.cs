using System;
using UnityEngine;

/// <summary>
/// The host's part: registers the headphones splash (scene 0), the start scene and the title screen,
/// starts scene 0, steps frames, clicks once on the splash and once on the title screen and prints
/// the log and each level load until "BrightnessScreen" is asked for.
/// </summary>
public static class Program
{
	const float frame = 1f / 60f;

	public static void Main()
	{
		Host.Reset();
		Host.RegisterScene("Splash", BuildSplash);
		Host.RegisterScene("Start", BuildStart);
		Host.RegisterScene("TitleScreen", BuildTitleScreen);
		Host.LoadScene("Splash");
		Console.WriteLine("Level loaded: " + Application.loadedLevelName);

		string level = Application.loadedLevelName;
		for (int i = 0; i < 600 && Host.requestedLevel != "BrightnessScreen"; i++)
		{
			// A click one second in, on the splash, and one two seconds in, on the title screen: the
			// button is held for a few frames.
			if (i == 60 || (level == "TitleScreen" && i == 120))
			{
				Console.WriteLine("Click on the " + (level == "Splash" ? "splash" : "title screen"));
				Host.SetMouseButton(0, true);
			}
			if (i == 65 || i == 125)
				Host.SetMouseButton(0, false);
			Host.Step(frame);
			if (Application.loadedLevelName != level)
			{
				level = Application.loadedLevelName;
				Console.WriteLine("Level loaded: " + level);
			}
		}
		Console.WriteLine("Level asked for: " + Host.requestedLevel);
	}

	static void BuildSplash()
	{
		HeadphonesSplashScreen splash = new GameObject("Splash").AddComponent<HeadphonesSplashScreen>();
		splash.nextLevel = "Start";
		splash.splashSprite = new GameObject("splash");
		splash.splashSprite.AddComponent<SpriteRenderer>();
		new GameObject("bulb_boy_flscrn+headphones01_clickToStart").AddComponent<SpriteRenderer>();
	}

	static void BuildStart()
	{
		new GameObject("FakeToChangeResolution").AddComponent<FakeToChangeResolution>();
	}

	static void BuildTitleScreen()
	{
		GameObject camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<InputManager>();
		camera.AddComponent<Globals>();
		camera.AddComponent<CC_BrightnessContrastGamma>();

		for (int i = 0; i < 12; i++)
			Host.AddResource("TitleScreen/start01/start01_" + i.ToString("00"), new Sprite());
		GameObject start = new GameObject("start01");
		start.AddComponent<SpriteRenderer>();
		start.AddComponent<FramesAnimation>().framesFolder = "TitleScreen/start01";

		titlescreen title = new GameObject("TitleScreen").AddComponent<titlescreen>();
		title.objectBackground = new GameObject("background");
		title.objectLogo = new GameObject("logo");
		title.objectBulbBoy = new GameObject("bulbboy");
		title.objectHalo = new GameObject("halo");
		title.objectHand = new GameObject("hand");
	}
}
