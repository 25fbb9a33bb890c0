using System;
using UnityEngine;

/// <summary>
/// The host's part: registers the first scene and the title screen, starts scene 0, steps frames,
/// clicks once on the title screen and prints the log and each level load until "BrightnessScreen"
/// is asked for.
/// </summary>
public static class Program
{
	const float frame = 1f / 60f;

	public static void Main()
	{
		Host.Reset();
		Host.RegisterScene("Start", BuildStart);
		Host.RegisterScene("TitleScreen", BuildTitleScreen);
		Host.LoadScene("Start");
		Console.WriteLine("Level loaded: " + Application.loadedLevelName);

		string level = Application.loadedLevelName;
		for (int i = 0; i < 600 && Host.requestedLevel != "BrightnessScreen"; i++)
		{
			// A click after one second on the title screen: the button is held for a few frames.
			if (level == "TitleScreen" && i == 60)
			{
				Console.WriteLine("Click on the title screen");
				Host.SetMouseButton(0, true);
			}
			if (i == 65)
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
