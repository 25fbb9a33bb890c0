/*
 * Plays Room1's puzzle chain in the built scene: the inventory bar and its buttons, the cable,
 * lamp and fly, the under-bed close-up at camera x 100 with the broom and centipede, the drawer
 * close-up at x 200 with its beetle, the spider fed three bugs, and the second door leading to the
 * pledge and a Start scene load. OpenUnderBed, OpenDrawer and BringTheSpiderIn walk him to a
 * hotspot and wait through its scripted sequence, asserting each stage, so a test can carry on
 * from there. Progress is read back through StateManager keys, poses, camera positions and which
 * sprites are enabled.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 11 to 16: inventory, lamp and fly, under the bed, drawer, spider and ending, played in the
/// Room1 scene.
/// </summary>
public class Room1PuzzleTests : Room1Scene
{
	static Transform Bar { get { return Find("Inventory").transform; } }

	/// <summary>
	/// Searches the live inventory objects by item name. It returns null once an item is removed,
	/// which the removal and broom checks rely on.
	/// </summary>
	static InventoryItem Item(string name)
	{
		foreach (GameObject go in Inventory.inventoryObjects)
		{
			if (go.GetComponent<InventoryItem>().GetName() == name)
				return go.GetComponent<InventoryItem>();
		}
		return null;
	}

	[Fact]
	public void InventoryShowsNewItemsCentresThemGrowsOnHoverGivesUseAndRemoves()
	{
		ReadyToPlay();
		// The bar rests hidden at y 8.8 and drops to 6.25 while the pointer is near the top.
		Point(new Vector3(2, 6, 0));
		Run(0.3f);
		Assert.Equal(6.25f, Bar.position.y, 2);
		Point(new Vector3(2, -5, 0));
		Run(0.5f);
		Assert.Equal(8.8f, Bar.position.y, 2);
		// Adding an item also brings the bar down. It goes back up by about 2.8 s after the add,
		// once the icon has settled at scale 1.
		Inventory.Add("inventory:fly");
		Run(0.3f);
		Assert.Equal(6.25f, Bar.position.y, 2);
		Run(2);
		Assert.Equal(1f, Item("inventory:fly").iconObject.transform.localScale.x, 2);
		Run(0.5f);
		Assert.Equal(8.8f, Bar.position.y, 2);

		// Two items are centred around bar x 0, 2 apart: the fly at -1 and the beetle at +1.
		Inventory.Add("inventory:beetle");
		Run(2.9f);
		Assert.Equal(-1f, Item("inventory:fly").transform.localPosition.x, 2);
		Assert.Equal(1f, Item("inventory:beetle").transform.localPosition.x, 2);

		// Hovering the beetle grows its icon to 1.2 while the fly stays at 1. Clicking it takes it
		// as the use cursor.
		Point(new Vector3(1, 6.25f, 0));
		Run(0.5f);
		Assert.Equal(6.25f, Bar.position.y, 2);
		Assert.Equal(1.2f, Item("inventory:beetle").iconObject.transform.localScale.x, 2);
		Assert.Equal(1f, Item("inventory:fly").iconObject.transform.localScale.x, 2);
		Click(new Vector3(1, 6.25f, 0));
		Assert.Equal("usebeetle", Pointer.GetCursorTag());

		// The removed item lasts between 1.2 and 1.3 s before its object goes and its state
		// becomes used. Then the beetle slides back to x 0.
		Inventory.StartRemove("inventory:fly");
		Run(1.2f);
		Assert.NotNull(Item("inventory:fly"));
		Run(0.1f);
		Assert.Null(Item("inventory:fly"));
		Assert.Equal("used", StateManager.GetState("inventory:fly"));
		Run(0.8f);
		Assert.Equal(0f, Item("inventory:beetle").transform.localPosition.x, 2);
		NoErrors();
	}

	[Fact]
	public void InventoryButtonsStartTheDreamHintAndOpenTheMenu()
	{
		ReadyToPlay();
		Inventory.Add("inventory:fly");
		Run(2.5f);
		// Bar x 8 is the hint button. It starts the dream hint, which puts him into idlesleepstart
		// and sends the bar back up.
		TakeFromBar(8);
		Assert.Equal("idlesleepstart", Pose);
		Run(0.1f);
		Assert.Equal(8.8f, Bar.position.y, 1);

		Run(1);
		WalkTo(new Vector3(2, -5, 0));
		Assert.True(RunUntil(() => Pose == "idle", 3));
		// Bar x -8 is the menu button. The menu shows and the time scale goes to 0.
		TakeFromBar(-8);
		Run(0.6f);
		Assert.True(Find("Menu(Clone)").GetComponent<Menu>().IsMenuVisible());
		Assert.Equal(0f, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void TouchingTheCableLightsTheLampWhichBurnsTheFlyThatIsThenTaken()
	{
		ReadyToPlay();
		SpriteRenderer spark = Find("kabel_prad01").GetComponent<SpriteRenderer>();
		// The cable sparks by itself within 30 s, playing its first sound, then goes dark again
		// within a second.
		Assert.True(RunUntil(() => spark.enabled, 30));
		Assert.True(Find("kabel_prad01").GetComponents<AudioSource>()[0].isPlaying);
		Assert.True(RunUntil(() => !spark.enabled, 1));

		// Over the cable the tag is electric_off; arriving there plays takeelectro.
		Point(Cable);
		Step(2);
		Assert.Equal("electric_off", Pointer.GetCursorTag());
		WalkTo(Cable);
		Assert.Equal("takeelectro", Pose);
		Room1Fly fly = Find("mucha_lata_00001").GetComponent<Room1Fly>();
		Room1Lamp lamp = Find("Lamp").GetComponent<Room1Lamp>();
		// Touching the cable lights the lamp within 2 s. On the next frame the fly is in its
		// electric animation with its second sound, has stopped checking the lamp, and the
		// cable-fly hint is marked n.
		Assert.True(RunUntil(() => lamp.GetState(), 2));
		Assert.True(Find("LampLight1").GetComponent<Light2D>().enabled);
		Step();
		Assert.Equal("electric", fly.aManager.GetActualAnimation());
		Assert.True(fly.GetComponents<AudioSource>()[1].isPlaying);
		Assert.False(fly.checkLamp);
		Assert.Equal("n", StateManager.GetState("dhs:cablefly"));
		// Half a second later, the lamp sprite has swung and the light colour has changed.
		Quaternion swing = Find("LampSprite").transform.rotation;
		Color glow = Find("LampLight1").GetComponent<Light2D>().LightColor;
		Run(0.5f);
		Assert.NotEqual(swing, Find("LampSprite").transform.rotation);
		Assert.NotEqual(glow, Find("LampLight1").GetComponent<Light2D>().LightColor);

		// The fly dies with its smoke shown, and the lamp is off again by the time he is idle.
		Assert.True(RunUntil(() => fly.aManager.GetActualAnimation() == "dead", 5));
		Assert.True(Find("mucha_spalona_dymek_1").GetComponent<SpriteRenderer>().enabled);
		Assert.True(RunUntil(() => Pose == "idle", 5));
		Assert.False(lamp.GetState());

		Point(Fly);
		Step(2);
		Assert.Equal("flydead", Pointer.GetCursorTag());
		// He ends at FlyTakingHelper's x instead of the clicked point, then takes the fly: sprite
		// hidden, inventory state 1.
		WalkTo(Fly);
		Assert.Equal(Find("FlyTakingHelper").transform.position.x, Boy.transform.position.x, 2);
		Assert.Equal("takefly", Pose);
		Assert.False(fly.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal("1", StateManager.GetState("inventory:fly"));
		NoErrors();
	}

	/// <summary>
	/// Expects ready play and walks to the bed, then waits for the under-bed close-up: camera at x
	/// 100, hint marked n, cursor shown again.
	/// </summary>
	static void OpenUnderBed()
	{
		WalkTo(Bed);
		Assert.Equal("lookunderbed", Pose);
		Assert.Equal(Room1.State.AnimUnderBed, Room1.GetState());
		Assert.True(RunUntil(() => Room1.GetState() == Room1.State.UnderBed, 3));
		Assert.Equal(100f, Camera.main.transform.position.x);
		Assert.Equal("n", StateManager.GetState("dhs:underbed"));
		Assert.True(RunUntil(() => Pointer.IsCursorVisible(), 1));
	}

	[Fact]
	public void UnderTheBedTheLightFollowsTheCursorTheHandTriesAndTheBottomReturns()
	{
		ReadyToPlay();
		OpenUnderBed();
		Transform light = Find("UnderBedLight").transform;
		// The light follows the pointer past x 101, and the shadow matches the light's x exactly.
		Point(new Vector3(103, 0, 0));
		Run(0.3f);
		Assert.True(light.position.x > 101);
		Assert.Equal(light.position.x, Find("UnderBedShadow").transform.position.x);

		FramesAnimation hand = FramesAnimation.GetByName(Find("plansza01_podlozkiem_dlon"), "trytake");
		// Without the broom the hand only tries: the cursor hides during its animation and the
		// centipede state stays 0.
		Click(new Vector3(100, 1, 0));
		Assert.True(hand.IsAnimating());
		Assert.False(Pointer.IsCursorVisible());
		Assert.True(RunUntil(() => Pointer.IsCursorVisible(), 1));
		Assert.Equal("0", StateManager.GetState("inventory:centipede"));

		// The area at y -6.5 is the return. Clicking it goes back to Main with the camera at x 0
		// and the return pose.
		Point(new Vector3(100, -6.5f, 0));
		Step(2);
		Assert.Equal("underbed_return", Pointer.GetCursorTag());
		Click(new Vector3(100, -6.5f, 0));
		Assert.True(RunUntil(() => Room1.GetState() == Room1.State.Main, 1));
		Assert.Equal(0f, Camera.main.transform.position.x);
		Assert.Equal("lookunderbedreturn", Pose);
		NoErrors();
	}

	[Fact]
	public void WithTheBroomTheCentipedeIsSweptIntoTheInventory()
	{
		ReadyToPlay();
		// The broom must already be held, and its take must reach idle before the bed is visited.
		WalkTo(Broom);
		Assert.True(RunUntil(() => Pose == "idle", 5));
		OpenUnderBed();
		// In the close-up, with the camera at x 100, the lone broom slot is clicked at bar x 100.
		Run(2.5f);
		TakeFromBar(100);
		Assert.Equal("usebroom", Pointer.GetCursorTag());
		// Using the broom on the centipede hides the cursor, shows the broom hand and moves the
		// plain hand below y -7. It then gives the centipede, turns the bed off, uses up the broom
		// and returns to Main.
		Click(new Vector3(100, 1, 0));
		Assert.False(Pointer.IsCursorVisible());
		Assert.True(RunUntil(() => Find("podLozkiem_poRobala_00000").GetComponent<SpriteRenderer>().enabled, 1));
		Assert.True(Find("plansza01_podlozkiem_dlon").transform.position.y < -7);
		Assert.True(RunUntil(() => StateManager.GetState("inventory:centipede") == "1", 2));
		Assert.Equal("off", StateManager.GetState("underbed"));
		Assert.False(Find("BedHelper").GetComponent<Room1Bed>().active);
		Assert.True(RunUntil(() => StateManager.GetState("inventory:broom") == "used", 2));
		Assert.True(RunUntil(() => Room1.GetState() == Room1.State.Main, 5));
		Assert.Equal(0f, Camera.main.transform.position.x);
		Assert.NotNull(Item("inventory:centipede"));
		Assert.Null(Item("inventory:broom"));
		NoErrors();
	}

	/// <summary>
	/// Waits for ready play itself, walks to Komoda and waits for the drawer close-up at camera x
	/// 200, with the second drawer sound and then the cursor.
	/// </summary>
	static void OpenDrawer()
	{
		ReadyToPlay();
		WalkTo(Komoda);
		Assert.Equal("opendrawer", Pose);
		Assert.True(RunUntil(() => Room1.GetState() == Room1.State.Drawer, 3));
		Assert.Equal(200f, Camera.main.transform.position.x);
		Assert.True(Find("DrawerGlobalSounds").GetComponents<AudioSource>()[1].isPlaying);
		Assert.True(RunUntil(() => Pointer.IsCursorVisible(), 1));
	}

	[Fact]
	public void TheDrawerBeetleIsTurnedBackByGatesThenStuckInTheGumAndTaken()
	{
		OpenDrawer();
		// The drawer light is placed exactly at the pointer.
		Point(new Vector3(203, -2, 0));
		Step(2);
		Assert.Equal(new Vector3(203, -2, 0).ToString(), Find("DrawerLight").transform.position.ToString());
		// Hovering the first matches gives both of their hover sprites the same alpha, at least
		// 0.2.
		Point(new Vector3(201, 4, 0));
		Run(0.12f);
		Assert.Equal("zapalki", Pointer.GetCursorTag());
		Assert.InRange(Find("hoverZapalki1").GetComponent<SpriteRenderer>().color.a, 0.2f, 1);
		Assert.Equal(Find("hoverZapalki2").GetComponent<SpriteRenderer>().color.a, Find("hoverZapalki1").GetComponent<SpriteRenderer>().color.a);

		Transform beetle = Find("zuczek_idzie1").transform;
		// Clicking the beetle starts it along the waypoints at x 201 to 208. It must turn back
		// somewhere between 202.2 and 203.8 while its blink shows.
		Click(new Vector3(201, 0, 0));
		float furthest = 0;
		// Mathf.Clamp(x, furthest, 1000) keeps the largest x seen so far: positions 202.5 then
		// 202.1 leave furthest at 202.5.
		Assert.True(RunUntil(() => { furthest = Mathf.Clamp(beetle.localPosition.x, furthest, 1000); return furthest > 202 && Find("BeetleBlink").GetComponent<SpriteRenderer>().enabled; }, 5));
		Assert.InRange(furthest, 202.2f, 203.8f);

		// One click each on the matches, scissors and meter leaves them Closed, Open and Closed.
		Click(new Vector3(201, 4, 0));
		Click(new Vector3(208, 4, 0));
		Click(new Vector3(204.5f, -4.5f, 0));
		Run(1);
		Assert.Equal(Room1DrawerZapalki.State.Closed, Find("Zapalki1").GetComponent<Room1DrawerZapalki>().GetState());
		Assert.Equal(Room1DrawerScissors.State.Open, Find("Nozyczki1").GetComponent<Room1DrawerScissors>().GetState());
		Assert.Equal(Room1DrawerMeter.State.Closed, Find("MeterRoll").GetComponent<Room1DrawerMeter>().GetState());

		// With the path changed, the beetle reaches x 208 and sticks in the gum. Clicking it there
		// takes it, turns the drawer off and lifts the drawer above y 1 before the close-up ends
		// in Main.
		Click(new Vector3(208, 0, 0));
		Assert.True(RunUntil(() => FramesAnimation.GetByName(beetle.gameObject, "BeetleGum").IsAnimating(), 5));
		Assert.Equal(208f, beetle.localPosition.x, 2);
		Point(new Vector3(208, 0, 0));
		Step(2);
		Assert.Equal("beetle", Pointer.GetCursorTag());
		Click(new Vector3(208, 0, 0));
		Assert.Equal("1", StateManager.GetState("inventory:beetle"));
		Assert.Equal("off", StateManager.GetState("drawer"));
		Assert.False(Find("Komoda").GetComponent<Room1Drawer>().active);
		Assert.Equal(0f, Find("Drawer").transform.position.y);
		Assert.True(RunUntil(() => Find("Drawer").transform.position.y > 1, 3));
		Assert.Equal(Room1.State.Drawer, Room1.GetState());
		Assert.True(RunUntil(() => Room1.GetState() == Room1.State.Main, 5));
		Assert.Equal(0f, Camera.main.transform.position.x);
		Assert.False(Find("zuczek_idzie1").GetComponent<SpriteRenderer>().enabled);
		Assert.True(RunUntil(() => Pose == "idle", 2));
		NoErrors();
	}

	/// <summary>
	/// The first door try: the spider comes in from x -14 to its spot, he fears it, runs to
	/// RunAwayFirstHelper's x and then idles.
	/// </summary>
	static void BringTheSpiderIn()
	{
		ReadyToPlay();
		WalkTo(Klamka);
		Assert.Equal("opendoor1", Pose);
		Assert.Equal("n", StateManager.GetState("dhs:doorfirst"));
		Transform spider = Find("Spider").transform;
		Assert.Equal(-14f, spider.position.x);
		Assert.True(RunUntil(() => spider.position.x > -14, 1));
		Assert.True(RunUntil(() => Pose == "fearfirst", 1));
		Assert.True(RunUntil(() => spider.position.x == Spider.x, 1));
		Assert.True(RunUntil(() => Pose == "nope1", 4));
		Assert.Equal(Find("RunAwayFirstHelper").transform.position.x, Boy.transform.position.x, 2);
		Assert.True(RunUntil(() => Pose == "idle", 4));
	}

	[Fact]
	public void TheSpiderComesInScaresHimWhenNearAndExplodesAfterThreeBugs()
	{
		BringTheSpiderIn();
		// Walking to x -3, near the spider, sets its showfear state with fear1 and a fear sound.
		// He ends at RunAwayHelper's x, and the spider settles back to idle.
		Click(new Vector3(-3, -5, 0));
		Assert.True(RunUntil(() => StateManager.GetState("bulbboy:spider") == "showfear", 2));
		Assert.Equal("fear1", Pose);
		Assert.True(Find("BulbBoySoundsFear").GetComponents<AudioSource>()[0].isPlaying);
		Assert.True(RunUntil(() => StateManager.GetState("bulbboy:spider") == "normal", 6));
		Assert.Equal(Find("RunAwayHelper").transform.position.x, Boy.transform.position.x, 2);
		Assert.True(RunUntil(() => StateManager.GetState("room1:spider") == "idle", 6));

		// All three bugs are added at once, and 3 s lets them all show.
		Inventory.Add("inventory:fly");
		Inventory.Add("inventory:beetle");
		Inventory.Add("inventory:centipede");
		Run(3);
		Room1RobalDrop drop = Find("RobalToDrop").GetComponent<Room1RobalDrop>();
		string[] bugs = { "inventory:fly", "inventory:beetle", "inventory:centipede" };
		for (int i = 0; i < 3; i++)
		{
			// Each bug is clicked at its current bar x, which changes as the others are used up.
			TakeFromBar(Item(bugs[i]).transform.position.x);
			Click(Spider);
			// Every feeding plays the usefly pose and the dropfly clip whatever the bug, with him
			// standing at SpiderHelper's x.
			Assert.True(RunUntil(() => Pose == "usefly", 5));
			Assert.Equal(Find("SpiderHelper").transform.position.x, Boy.transform.position.x, 2);
			Assert.True(drop.GetComponent<Animation>().IsPlaying("dropfly"));
			Assert.True(RunUntil(() => Find("SpiderSounds").GetComponents<AudioSource>()[1].isPlaying, 2));
			Assert.True(RunUntil(() => Pose == "smile", 4));
			Assert.True(RunUntil(() => Pose == "idle", 8));
			Assert.Equal("used", StateManager.GetState(bugs[i]));
		}
		// After the third bug the explosion shows, the default body hides and the spider state is
		// dead. The door handle then gives the klamka2 tag.
		Assert.True(RunUntil(() => Find("pajak_eksplozja_01").GetComponent<SpriteRenderer>().enabled, 5));
		Assert.False(Find("pajak_default_00000").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal("dead", StateManager.GetState("room1:spider"));
		Assert.True(RunUntil(() => StateManager.GetState("dhs:feedspider") == "n", 2));
		Point(Klamka);
		Step(2);
		Assert.Equal("klamka2", Pointer.GetCursorTag());
		NoErrors();
	}

	[Fact]
	public void TheSecondDoorTryEndsInThePledgeAndAKeyLeavesForTheStart()
	{
		// Registers a Start scene that only creates an object named Start, so the final level load
		// can be checked.
		Host.RegisterScene("Start", () => Obj("Start"));
		ReadyToPlay();
		// Setting the handle straight to OpenSecond skips the spider sequence.
		Find("Klamka").GetComponent<Room1Klamka>().SetState(Room1Klamka.State.OpenSecond);
		WalkTo(Klamka);
		Assert.Equal("opendoor2", Pose);
		Assert.True(RunUntil(() => Find("DrzwiAnimowanePlane").GetComponent<FramesAnimationPlane>().IsAnimating(), 1));
		Assert.True(Find("DrzwiMaska").GetComponent<MeshRenderer>().enabled);
		// The ending runs in order: head light to 0, glow tint green to 0, camera at x 400,
		// LastScene with him at HelperLastDoor's x, the monster animation, then Pledge at camera x
		// 300 with orthographic size 7.6.
		Assert.True(RunUntil(() => Boy.bbLight.LightRadius == 0, 4));
		GlowEffect glow = Find("Camera").GetComponent<GlowEffect>();
		Assert.True(RunUntil(() => glow.glowTint.g == 0, 6));
		Assert.Equal(400f, Camera.main.transform.position.x);
		Assert.True(RunUntil(() => Room1.GetState() == Room1.State.LastScene, 4));
		Assert.Equal(Find("HelperLastDoor").transform.position.x, Boy.transform.position.x, 2);
		Assert.True(RunUntil(() => Find("KrolikMonster").GetComponent<FramesAnimation>().IsAnimating(), 2));
		Assert.True(RunUntil(() => Room1.GetState() == Room1.State.Pledge, 15));
		Assert.Equal(300f, Camera.main.transform.position.x);
		Assert.Equal(7.6f, Camera.main.orthographicSize);
		Run(4);
		// Four seconds into the pledge the eye scale is between 1.3 and 1.9. The star is either
		// already scaled above 0 or grows within 10 s.
		Assert.InRange(Find("PledgeEye").transform.localScale.x, 1.3f, 1.9f);
		Assert.True(Find("PledgeStar").transform.localScale.x > 0 || RunUntil(() => Find("PledgeStar").transform.localScale.x > 0, 10));

		// Space opens a web link, which is seen only through the log, and loads Start.
		Assert.Contains("OpenURL: http://www.studio.example", Log(() => Press(KeyCode.Space)));
		Assert.Equal("Start", Application.loadedLevelName);
		NoErrors();
	}
}
