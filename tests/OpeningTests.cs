/*
 * Builds each opening scene by hand from named objects and components, then advances time and
 * feeds mouse and key input through Host. It checks fades, screen settings, volume, gamma and
 * which level comes next. The next level is mostly checked through Host.requestedLevel, without
 * running that scene; only the start test loads registered scenes. InputCamera and BuildIntro hold
 * setup that several tests share. Fade reads the alpha on the object named iTween Camera Fade,
 * which the tests watch rise as a scene fades out.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1 to 6 and 25: the start scene, the splash, both title screens, the brightness screen, the
/// intro and the iTween samples.
/// </summary>
public class OpeningTests : Scene
{
	static float Fade()
	{
		return Find("iTween Camera Fade").GetComponent<SpriteRenderer>().color.a;
	}

	/// <summary>
	/// Gives the main camera an InputManager, which tests read back through
	/// Globals.GetInputManager, plus Globals and a Cursor sprite.
	/// </summary>
	static GameObject InputCamera()
	{
		GameObject camera = MainCamera();
		camera.AddComponent<InputManager>();
		camera.AddComponent<Globals>();
		Sprite(Obj("Cursor"));
		return camera;
	}

	[Fact]
	public void StartSceneTurnsTheVolumeUpAndLoadsTheTitleScreen()
	{
		// Volume is set to 0 after loading, so the first Step shows the start script raising it to
		// 1.
		Host.RegisterScene("Start", () => Obj("Start").AddComponent<FakeToChangeResolution>());
		Host.RegisterScene("TitleScreen", () => Obj("Title"));
		Host.LoadScene("Start");
		AudioListener.volume = 0;

		Step();

		Assert.Equal(1f, AudioListener.volume);
		Assert.False(Screen.showCursor);
		Assert.Equal("TitleScreen", Application.loadedLevelName);
	}

	[Fact]
	public void SplashFadesInAndAClickGoesFullScreenAndLoadsTheNextLevel()
	{
		// The resolutions are listed out of order; after the click the width is 2560, the largest
		// of the three.
		Host.SetResolutions(new Resolution { width = 800, height = 600 }, new Resolution { width = 2560, height = 1440 }, new Resolution { width = 1280, height = 720 });
		HeadphonesSplashScreen splash = Obj("Splash").AddComponent<HeadphonesSplashScreen>();
		splash.nextLevel = "TitleScreen";
		splash.splashSprite = Obj("splash");
		SpriteRenderer clickToStart = Sprite(Obj("bulb_boy_flscrn+headphones01_clickToStart"));
		Sprite(splash.splashSprite);

		// Alpha is 0.4 to 0.6 after 0.2 and exactly 1 after 0.5 in all. A linear fade of length d
		// with 0.2 / d between 0.4 and 0.6 puts d between about 0.33 and 0.5.
		Run(0.2f);
		Assert.InRange(splash.splashSprite.GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);
		Run(0.3f);
		Assert.Equal(1f, splash.splashSprite.GetComponent<SpriteRenderer>().color.a);

		// One Step with the left button down sets full screen and hides clickToStart at once. The
		// level is requested only 0.5 later.
		Host.SetMouseButton(0, true);
		Step();
		Assert.True(Screen.fullScreen);
		Assert.Equal(2560, Screen.width);
		Assert.False(clickToStart.enabled);
		Assert.Null(Host.requestedLevel);
		Run(0.5f);
		Assert.Equal("TitleScreen", Host.requestedLevel);
	}

	[Fact]
	public void TitleScreenLoopsItsButtonMovesItsDecorationsAndAClickFadesToBrightness()
	{
		InputCamera();
		// The start button's frames still animate at 0.3 and at 0.8 in all.
		FramesAnimation start = Frames(Obj("start01"), "start01", 10);
		titlescreen title = Obj("Title").AddComponent<titlescreen>();
		title.objectBackground = Obj("background");
		title.objectLogo = Obj("logo");
		title.objectBulbBoy = Obj("bulbboy");
		title.objectHalo = Obj("halo");
		title.objectHand = Obj("hand");
		title.objectLogo.AddComponent<logosMove>().amplitude = 4;
		title.objectHand.AddComponent<handMove>();
		title.objectHalo.AddComponent<auraRotate>();
		SpriteRenderer flashing = Sprite(Obj("start_text"));
		flashing.gameObject.AddComponent<startFlashing>();
		SpriteRenderer bulb = Sprite(Obj("bulb"));
		bulb.gameObject.AddComponent<bulbFlashing>();

		Run(0.3f);
		Assert.True(start.IsAnimating());
		Run(0.5f);
		Assert.True(start.IsAnimating());
		Assert.True(RunUntil(() => bulb.color.a < 0.9f, 30));
		// Vector3 and Quaternion use the stub's exact field equality here, so any movement of the
		// logo or hand, or any turn of the halo, counts as a change.
		Assert.NotEqual(Vector3.zero, title.objectLogo.transform.localPosition);
		Assert.NotEqual(Vector3.zero, title.objectHand.transform.localPosition);
		Assert.NotEqual(Quaternion.identity, title.objectHalo.transform.localRotation);
		Assert.InRange(flashing.color.a, 0.2f, 1f);

		// A click at the origin starts the fade at once, and BrightnessScreen is requested only
		// after 0.6.
		Click(Vector3.zero);
		Assert.True(Fade() > 0);
		Assert.Null(Host.requestedLevel);
		Run(0.6f);
		Assert.Equal("BrightnessScreen", Host.requestedLevel);
		NoErrors();
	}

	[Fact]
	public void SecondTitleScreenBlinksAndAClickFadesPictureAndVolume()
	{
		InputCamera();
		titlescreen2 title = Obj("Title").AddComponent<titlescreen2>();
		title.eye1 = Obj("eye1");
		title.eye2 = Obj("eye2");
		FramesAnimation eye1 = Frames(title.eye1, "blink", 5);
		FramesAnimation eye2 = Frames(title.eye2, "blink", 5);

		int blinks = 0;
		// Of 250 single Steps, blinks counts those in which either eye animates, so it only has to
		// be above zero.
		for (int i = 0; i < 250; i++)
		{
			Step();
			if (eye1.IsAnimating() || eye2.IsAnimating())
				blinks++;
		}
		Assert.True(blinks > 0);
		Assert.True(Globals.GetInputManager().IsCursorVisible());

		// Midway, volume and fade are both between 0.3 and 0.7, so sound and picture fade
		// together. The level follows by 0.6.
		Click(Vector3.zero);
		Run(0.3f);
		Assert.InRange(AudioListener.volume, 0.3f, 0.7f);
		Assert.InRange(Fade(), 0.3f, 0.7f);
		Run(0.3f);
		Assert.Equal("BrightnessScreen", Host.requestedLevel);
	}

	[Fact]
	public void BrightnessKnobSetsGammaAndItsButtonFadesToTheIntro()
	{
		GameObject camera = InputCamera();
		Obj("helperTopLeft", -4, 1);
		Obj("helperBottomRight", 4, -1);
		GameObject knob = Obj("blub_boy_brightness01_slider");
		BrightnessScroll scroll = Obj("Brightness").AddComponent<BrightnessScroll>();
		GameObject button = Obj("button", 0, -5);
		Sprite(button);
		Box(button, 2, 1);
		button.AddComponent<SpriteButton>().sendMessageObject = scroll.gameObject;

		// The knob starts at x 0. The pointer moves to -2, the button is held for two Steps while
		// it moves to (2, 3), and the release leaves the knob at x 2 and gamma at 1.25 in Globals
		// and on the camera.
		Step();
		Assert.Equal(0f, knob.transform.position.x);
		Point(new Vector3(-2, 0, 0));
		Step();
		Host.SetMouseButton(0, true);
		Step(2);
		Point(new Vector3(2, 3, 0));
		Step(2);
		Host.SetMouseButton(0, false);
		Step();
		Assert.Equal(1.25f, Globals.gamma, 3);
		Assert.Equal(1.25f, camera.GetComponent<CC_BrightnessContrastGamma>().gamma, 3);
		Assert.Equal(2f, knob.transform.position.x, 3);

		// The button sends its message to the Brightness object. The click hides the cursor, and
		// Intro is requested between 0.5 and 1.1 after it.
		Click(new Vector3(0, -5, 0));
		Assert.False(Globals.GetInputManager().IsCursorVisible());
		Run(0.5f);
		Assert.Null(Host.requestedLevel);
		Run(0.6f);
		Assert.Equal("Intro", Host.requestedLevel);
		NoErrors();
	}

	/// <summary>
	/// Fixed positions: camera marks at x 100 and 106, the house at x 3 with EvilEnd at 0, the
	/// flying figure at (5, 5), and the crawling figure at x 90 with its target at 120.
	/// </summary>
	static GameObject BuildIntro()
	{
		GameObject camera = MainCamera();
		Sounds(camera, 1, 20);
		Obj("CameraDzadekStart", 100, 0, -10);
		Obj("CameraDzadekEnd", 106, 0, -10);
		Frames(Obj("domek_czysteZlo", 3, 0), "evil", 15);
		Obj("EvilEnd", 0, 0);
		Frames(Obj("zlo_leci", 5, 5), "fly", 5).gameObject.AddComponent<IntroZloLeci>();
		GameObject grandpa = Obj("dziadek", 100, 0);
		Frames(grandpa, "breathe", 60);
		Room1IntroDziadek breathe = grandpa.AddComponent<Room1IntroDziadek>();
		breathe.lightObjest = Obj("dziadek_light", 100, 1);
		Light(breathe.lightObjest, 2);
		GameObject zlo = Obj("zlo", 90, 3);
		Frames(zlo, "crawl", 10);
		zlo.AddComponent<Room1IntroZlo>().targetObject = Obj("zlo_target", 120, 0);
		return Obj("Intro").AddComponent<IntroFadeIn>().gameObject;
	}

	[Fact]
	public void IntroPlaysTheHouseTheGrandpaAndTheEvilFigureThenLoadsRoom1()
	{
		BuildIntro();
		FramesAnimation looping = Find("zlo_leci").GetComponent<FramesAnimation>();
		Light2D light = Find("dziadek_light").GetComponent<Light2D>();

		// The fade is about half after 1, low at 13.5 and rising by 14.5, while the camera is
		// still below x 50. After 0.7 more it has moved to x 100 or beyond.
		Run(1);
		Assert.InRange(Fade(), 0.4f, 0.6f);
		Run(12.5f);
		Assert.InRange(Fade(), 0.1f, 0.4f);
		Run(1);
		Assert.InRange(Fade(), 0.6f, 0.9f);
		Assert.True(Camera.main.transform.position.x < 50);
		Run(0.7f);
		Assert.True(Camera.main.transform.position.x >= 100);
		Assert.True(looping.IsAnimating());
		Assert.True(light.LightRadius > 2);
		float zloX = Find("zlo").transform.position.x;
		Assert.True(zloX > 90);

		// The house moves from x 3 to EvilEnd at 0 within 8.5 more, while the crawling figure
		// keeps moving right. Its animation turning to Reverse comes before Room1 is requested.
		Run(2.5f);
		Assert.True(Find("domek_czysteZlo").transform.position.x < 3);
		Run(6);
		Assert.Equal(0f, Find("domek_czysteZlo").transform.position.x, 2);
		Assert.True(Find("zlo").transform.position.x > zloX);
		Assert.True(RunUntil(() => Find("zlo").GetComponent<FramesAnimation>().GetDirection() == FramesAnimation.Direction.Reverse, 1));
		Assert.True(RunUntil(() => Host.requestedLevel == "Room1", 3));
		NoErrors();
	}

	[Fact]
	public void AnyKeySkipsTheIntroOnceTheVolumeIsDown()
	{
		BuildIntro();
		// Volume is still 1 after 3. After Space it reaches 0 within 1.2, before Room1 is
		// requested; the request comes within 1 more, with the fade above 0.9.
		Run(3);
		Assert.Equal(1f, AudioListener.volume);

		Press(KeyCode.Space);
		Run(1.2f);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Null(Host.requestedLevel);
		Assert.True(RunUntil(() => Host.requestedLevel == "Room1", 1));
		Assert.True(Fade() > 0.9f);
	}

	[Fact]
	public void SamplesMoveAndTurnThereAndBackAndTheInfoButtonOpensTheAddress()
	{
		// The samples get no fields set. After 0.1 the mover is still at 0, after 1.1 near 2, and
		// by 2.12 back near 0. The turner's x reaches its 90° value by 1.42 and returns to 0 by
		// 2.42.
		GameObject mover = Obj("mover");
		mover.AddComponent<MoveSample>();
		GameObject turner = Obj("turner");
		turner.AddComponent<RotateSample>();
		Obj("info").AddComponent<SampleInfo>();

		Run(0.1f);
		Assert.Equal(0f, mover.transform.position.x);
		Run(1);
		Assert.Equal(2f, mover.transform.position.x, 1);
		Run(0.32f);
		// Only x is compared, to two places. Euler(90, 0, 0) gives AngleAxis(90, right), with half
		// angle 90·π/360 = π/4, so x = sin(π/4) ≈ 0.71.
		Assert.Equal(Quaternion.Euler(90, 0, 0).x, turner.transform.localRotation.x, 2);
		Run(0.7f);
		Assert.Equal(0f, mover.transform.position.x, 1);
		Run(0.3f);
		Assert.Equal(0f, turner.transform.localRotation.x, 2);

		// The stub's GUILayout keeps the info text. Pressing the button with that exact text logs
		// the OpenURL line, and nothing is opened.
		Assert.Contains(Host.GUIContents(), (string s) => s.StartsWith("iTween can spin"));
		Host.PressGUIButton("http://itween.pixelplacement.com");
		Assert.Contains("OpenURL: http://itween.pixelplacement.com", Log(() => Step()));
		NoErrors();
	}
}
