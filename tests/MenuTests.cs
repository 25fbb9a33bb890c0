using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 17 to 19: dream hints, the help overlay and the pause menu, in the Room1 scene.
/// </summary>
public class MenuTests : Room1Scene
{
	/// <summary>
	/// Drives the Room1 scene through dream hints, the help overlay and the pause menu with
	/// simulated key presses, clicks and drags, then checks scene objects, game state and global
	/// settings. Menu clicks and drags are offsets from MenuCentre, where the main camera sits once
	/// the menu is open. Most tests reach the menu through ReadyToPlay and then OpenMenu. Each test
	/// ends with NoErrors.
	/// </summary>
	static readonly Vector3 MenuCentre = new Vector3(1000, 1000, 0);

	/// <summary>
	/// Found by the name Instantiate gives a clone, so this works only after the menu has been
	/// instantiated.
	/// </summary>
	static Menu PauseMenu { get { return Find("Menu(Clone)").GetComponent<Menu>(); } }

	/// <summary>
	/// Gives null while no dream cloud exists. Otherwise it gives the sprite on the cloud's second
	/// child, which is compared with the manager's hint sprites.
	/// </summary>
	static Sprite CloudHint()
	{
		GameObject cloud = Find("DreamCloud(Clone)");
		return cloud == null ? null : cloud.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite;
	}

	/// <summary>
	/// F1 sets timeScale to 0 before Press returns, but the camera's move to x 1000 is waited for
	/// with a limit of 1.
	/// </summary>
	static void OpenMenu()
	{
		Press(KeyCode.F1);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(RunUntil(() => Camera.main.transform.position.x == 1000, 1));
	}

	[Fact]
	public void DreamCloudsShowTheFirstOpenHintWhenHeSleepsAndCloseWhenHeWakes()
	{
		DreamHintSystemManager hints = Find("DreamHints").GetComponent<DreamHintSystemManager>();
		// The first cloud shows grandparafineHint and the cursor is hidden while it is up.
		Assert.True(RunUntil(() => CloudHint() != null, 4));
		Assert.Equal(hints.grandparafineHint, CloudHint());
		Assert.False(Pointer.IsCursorVisible());
		// After 3.5 more the cloud is still there, and it closes within 2 more. Closing stores "n"
		// under dhs:grandparadine and shows the cursor again.
		Run(3.5f);
		Assert.NotNull(Find("DreamCloud(Clone)"));
		Assert.True(RunUntil(() => Find("DreamCloud(Clone)") == null, 2));
		Assert.Equal("n", StateManager.GetState("dhs:grandparadine"));
		Assert.True(Pointer.IsCursorVisible());

		// After dhs:doorfirst is closed by hand, the next cloud shows broomHint once the pose
		// reaches idlesleep1.
		DreamHintSystemManager.CloseHint("dhs:doorfirst");
		Assert.True(RunUntil(() => Pose == "idlesleep1", 30));
		Assert.True(RunUntil(() => CloudHint() != null, 1));
		Assert.Equal(hints.broomHint, CloudHint());

		// Walking to the broom closes its cloud. Once he is idle again, TakeFromBar(8) brings up
		// underbedHint.
		WalkTo(Broom);
		Assert.True(RunUntil(() => Find("DreamCloud(Clone)") == null, 2));
		Assert.True(RunUntil(() => Pose == "idle", 5));
		Run(2.5f);
		TakeFromBar(8);
		Assert.True(RunUntil(() => CloudHint() != null, 2));
		Assert.Equal(hints.underbedHint, CloudHint());
		NoErrors();
	}

	[Fact]
	public void HelpFromTheMenuFadesInOnRealTimeAndItsButtonClosesIt()
	{
		ReadyToPlay();
		OpenMenu();
		// Two units above the centre opens help: Help(Clone) exists at once and dhsOpen is set.
		Click(MenuCentre + new Vector3(0, 2, 0));
		GameObject help = Find("Help(Clone)");
		Assert.NotNull(help);
		Assert.True(DreamHintSystemManager.dhsOpen);
		// After Step(13) with timeScale still 0, the first child's alpha is partway, so this fade
		// advances while scaled time is stopped.
		Step(13);
		Assert.InRange(help.transform.GetChild(0).GetComponent<SpriteRenderer>().color.a, 0.3f, 0.9f);
		Assert.Equal(0f, Time.timeScale);
		Run(0.8f);
		Assert.True(help.GetComponent<DreamHintSystem>().IsMenuVisible());
		Assert.False(Find("bb_menu_logo").GetComponent<SpriteRenderer>().enabled);
		Assert.False(Find("bb_menu_01return").GetComponent<SpriteButton>().enabled);

		// Five units below is the help's close button. The logo shows again at once. !help turns
		// true through the fake null once the help is destroyed. The return button is enabled only
		// one Step later.
		Click(MenuCentre + new Vector3(0, -5, 0));
		Assert.True(Find("bb_menu_logo").GetComponent<SpriteRenderer>().enabled);
		Assert.True(RunUntil(() => !help, 1));
		Assert.False(DreamHintSystemManager.dhsOpen);
		Assert.Equal(Room1.State.Hide, Room1.GetState());
		Step();
		Assert.True(Find("bb_menu_01return").GetComponent<SpriteButton>().enabled);

		// Four units above is the return entry, which brings Room1 back to Main.
		Click(MenuCentre + new Vector3(0, 4, 0));
		Assert.True(RunUntil(() => Room1.GetState() == Room1.State.Main, 1));
		NoErrors();
	}

	[Fact]
	public void PauseMenuFadesInPausesSetsVolumeAndBrightnessAndReturns()
	{
		ReadyToPlay();
		// Kept to show that the boy does not move while paused. It is compared through ToString,
		// so to two decimals.
		Vector3 boy = Boy.transform.position;
		Press(KeyCode.F1);
		// Right after F1, Room1 is already Hide and the logo's alpha is still between 0.1 and 0.9.
		Click(new Vector3(0, 4, 0));
		Assert.Equal(Room1.State.Hide, Room1.GetState());
		SpriteRenderer logo = Find("bb_menu_logo").GetComponent<SpriteRenderer>();
		Assert.InRange(logo.color.a, 0.1f, 0.9f);
		Assert.True(RunUntil(() => Camera.main.transform.position.x == 1000, 1));
		Assert.Equal(1f, logo.color.a);
		Assert.Equal(0f, Time.timeScale);

		// The row 1.5 below the centre is volume: a 1.5-unit drag right sets both the listener and
		// Globals to 0.75 and leaves pointVol at local x 1.5.
		Drag(MenuCentre + new Vector3(0, -1.5f, 0), MenuCentre + new Vector3(1.5f, -1.5f, 0));
		Assert.Equal(0.75f, AudioListener.volume, 3);
		Assert.Equal(0.75f, Globals.volume, 3);
		Assert.Equal(1.5f, Find("pointVol").transform.localPosition.x, 3);

		// The row 3.5 below is gamma: a 1.5-unit drag left gives 0.75 in Globals and on the
		// camera's CC_BrightnessContrastGamma.
		Drag(MenuCentre + new Vector3(0, -3.5f, 0), MenuCentre + new Vector3(-1.5f, -3.5f, 0));
		Assert.Equal(0.75f, Globals.gamma, 3);
		Assert.Equal(0.75f, Find("Camera").GetComponent<CC_BrightnessContrastGamma>().gamma, 3);

		Run(1);
		Assert.Equal(boy.ToString(), Boy.transform.position.ToString());
		// Return puts the camera back at x 0 at once, and Main follows within 1. timeScale is 1
		// again only after one more Step.
		Click(MenuCentre + new Vector3(0, 4, 0));
		Assert.Equal(0f, Camera.main.transform.position.x);
		Assert.True(RunUntil(() => Room1.GetState() == Room1.State.Main, 1));
		Assert.False(PauseMenu.IsMenuVisible());
		Assert.True(Find("menu_button").GetComponent<SpriteButton>().enabled);
		Step();
		Assert.Equal(1f, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void RestartReloadsTheRoomAndQuitLeavesFullScreenForTheSplashWhereTimeRunsAgain()
	{
		// Splash is registered so quitting has a scene to load, and Room1 is registered with Build
		// so restarting can rebuild it.
		Host.RegisterScene("Splash", () =>
		{
			HeadphonesSplashScreen splash = Obj("Splash").AddComponent<HeadphonesSplashScreen>();
			splash.splashSprite = Obj("splash");
			Sprite(splash.splashSprite);
			Sprite(Obj("bulb_boy_flscrn+headphones01_clickToStart"));
		});
		Host.RegisterScene("Room1", Build);
		ReadyToPlay();
		OpenMenu();
		// Three units above is restart. Room1 is reloaded, and after one Step it is in StartMove
		// with time running.
		Click(MenuCentre + new Vector3(0, 3, 0));
		Assert.Equal("Room1", Application.loadedLevelName);
		Step();
		Assert.Equal(Room1.State.StartMove, Room1.GetState());
		Assert.Equal(1f, Time.timeScale);

		ReadyToPlay();
		Screen.fullScreen = true;
		OpenMenu();
		// One unit above is quit. It leaves full screen and loads Splash, where timeScale is 1
		// after a Step.
		Click(MenuCentre + new Vector3(0, 1, 0));
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.False(Screen.fullScreen);
		Step();
		Assert.Equal(1f, Time.timeScale);
		NoErrors();
	}
}
