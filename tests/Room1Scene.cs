/*
 * Builds every object the Room1 scripts look up by name, with the components and field values they
 * read, and gives the tests shared positions and input helpers. Build runs from the constructor,
 * so every test instance starts on a fresh scene. It sets up the camera, input, room and dream
 * hints, then calls the per-area builders before wiring Room1's own fields. Several builders Find
 * objects made by an earlier one, so their order matters.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The Room1 scene as the game's scene gives it: every object its scripts look up by name, with the
/// components and field values they read, the close-ups at camera x 100 (under the bed) and 200 (the
/// drawer), the ending and pledge objects, and the prefabs (menu, help overlay, dream cloud, dust,
/// inventory item).
/// </summary>
public class Room1Scene : Scene
{
	/// <summary>
	/// Fixed world points used both to place hotspots and as click targets in the tests; the
	/// close-ups sit far off at x 100, 200, 300 and 400.
	/// </summary>
	public static readonly Vector3 BulbBoyStart = new Vector3(0, -4, -2);
	public static readonly Vector3 Bed = new Vector3(-6, -3, 0);
	public static readonly Vector3 Komoda = new Vector3(8, -2, 0);
	public static readonly Vector3 Klamka = new Vector3(-9, 0, 0);
	public static readonly Vector3 Krolik = new Vector3(-3, -1, 0);
	public static readonly Vector3 Szafa = new Vector3(5, 2, 0);
	public static readonly Vector3 Broom = new Vector3(10, -4, 0);
	public static readonly Vector3 Cable = new Vector3(3, -1, 0);
	public static readonly Vector3 Fly = new Vector3(1, 3, 0);
	public static readonly Vector3 Spider = new Vector3(-6, -5, 0);

	public Room1Scene()
	{
		Build();
	}

	/// <summary>
	/// Looked up through Globals on each access, so they always follow the scene the current test
	/// built.
	/// </summary>
	public static BulbBoy Boy { get { return Globals.GetBulbBoy(); } }
	public static InputManager Pointer { get { return Globals.GetInputManager(); } }
	public static string Pose { get { return Boy.aManager.GetActualAnimation(); } }

	/// <summary>
	/// The pan, then the first hint cloud: play begins when the cursor shows.
	/// </summary>
	public static void ReadyToPlay()
	{
		// Allows up to 10 s of play time.
		Assert.True(RunUntil(() => Room1.GetState() == Room1.State.Main && Pointer.IsCursorVisible(), 10));
	}

	/// <summary>
	/// Clicks, then waits up to 10 s for the walk manager to report no walk in use, and asserts if
	/// it never does.
	/// </summary>
	public static void WalkTo(Vector3 p)
	{
		Click(p);
		Assert.True(RunUntil(() => !Globals.GetWalkManager().IsActWalkInUse(), 10));
	}

	/// <summary>
	/// Points near the top so the bar comes down, then clicks the item at bar x.
	/// </summary>
	public static void TakeFromBar(float x)
	{
		// y 6.25 is where the lowered bar sits; the 0.3 s gives it time to come down before the
		// click.
		Point(new Vector3(x, 6.25f, 0));
		Run(0.3f);
		Click(new Vector3(x, 6.25f, 0));
	}

	/// <summary>
	/// Creates a named object with count audio sources whose clips last length seconds.
	/// </summary>
	static GameObject Sound(string name, int count, float length = 1)
	{
		GameObject go = Obj(name);
		Sounds(go, count, length);
		return go;
	}

	/// <summary>
	/// Adds hotspot script T to a new object at p, keeping p's z.
	/// </summary>
	static GameObject Hotspot<T>(string name, Vector3 p) where T : MonoBehaviour, new()
	{
		GameObject go = Obj(name, p.x, p.y, p.z);
		go.AddComponent<T>();
		return go;
	}

	/// <summary>
	/// A menu or bar button is a sprite with a 1.5 x 0.6 box at z -0.5 under its parent, and it
	/// sends its messages to receiver.
	/// </summary>
	static GameObject Button(string name, float x, float y, GameObject parent, GameObject receiver)
	{
		GameObject go = Obj(name, x, y, -0.5f, parent);
		Sprite(go);
		Box(go, 1.5f, 0.6f);
		go.AddComponent<SpriteButton>().sendMessageObject = receiver;
		return go;
	}

	/// <summary>
	/// Each entry is a distinct new sprite.
	/// </summary>
	static Sprite[] Sprites(int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
			sprites[i] = new Sprite();
		return sprites;
	}

	public static void Build()
	{
		// Every cursor kind gets its own sprite object, so the tests can tell them apart by
		// reference.
		GameObject camera = MainCamera();
		InputManager input = camera.AddComponent<InputManager>();
		input.hoversEnabled = true;
		input.cursorStandard = new Sprite();
		input.cursorOver = new Sprite();
		input.cursorTake = new Sprite();
		input.cursorReturn = new Sprite();
		input.cursorTouch = new Sprite();
		input.cursorUseFly = new Sprite();
		input.cursorUseBroom = new Sprite();
		input.cursorUseBeetle = new Sprite();
		input.cursorUseCentipede = new Sprite();
		camera.AddComponent<DustManager>().dustPrefab = DustPrefab();
		camera.AddComponent<CameraFade>();
		camera.AddComponent<GlowEffect>();
		camera.AddComponent<Globals>().menuPrefab = MenuPrefab();
		Sprite(Obj("Cursor"));
		// One hover sprite for each name the scripts look up.
		foreach (string hover in new string[] { "HoverBed", "HoverDoor", "HoverKrolik", "HoverSpider", "HoverSzafa", "HoverCentipede", "HoverKabel", "HoverMiotla", "HoverDrawer", "HoverFly", "hoverBeetle", "hoverHole", "hoverZapalki1", "hoverZapalki2", "hoverScissors1", "hoverScissors2", "hoverMeter", "hoverGum" })
			Sprite(Obj(hover));
		Sound("AudioListener", 1, 3);
		Sounds(Obj("Music"), 1, 60)[0].loop = true;
		// The camera starts at y 5, which the opening pan check relies on.
		Obj("CameraStartPoint", 0, 5, -10);
		// Ground carries the Ground tag and a 24 x 5 box centred at y -5.
		GameObject ground = Obj("Ground", 0, -5, 1);
		ground.tag = "Ground";
		Box(ground, 24, 5);

		GameObject room = Obj("Room");
		room.AddComponent<Room1>();
		Obj("plansza01HD_tlo", 0, 0, 5).AddComponent<MeshRenderer>();
		GameObject dhs = Obj("DreamHints");
		DreamHintSystemManager hints = dhs.AddComponent<DreamHintSystemManager>();
		hints.grandparafineHint = new Sprite();
		hints.doorfirstHint = new Sprite();
		hints.broomHint = new Sprite();
		hints.underbedHint = new Sprite();
		hints.broomcentipedeHint = new Sprite();
		hints.cableFlyHint = new Sprite();
		hints.drawerHint = new Sprite();
		hints.beetlegumHint = new Sprite();
		hints.feedspiderHint = new Sprite();
		hints.doorendHint = new Sprite();

		// Spider and BulbBoy come before the hotspots and the lamp, which Find BulbBoyLight and
		// BulbBoyShadow. Under-bed comes before the Room1 wiring below, which finds the hand.
		BuildSpider();
		BuildBulbBoy();
		BuildHotspots();
		BuildFlyAndLamp();
		BuildUnderBed();
		BuildDrawer();
		BuildEnding();
		BuildInventory();

		// The clock hands are children of the clock; the tests read their local rotation.
		GameObject clock = Obj("Clock", -2, 5);
		clock.AddComponent<Room1CattyClock>();
		Obj("wskazowka_m", 0, 0, 0, clock);
		Obj("wskazowka_h", 0, 0, 0, clock);

		// A 2 s interval, a 0.5 s fall clip and 5 drop frames set the cycle timing the water-drop
		// test checks.
		GameObject drop = Obj("WaterDrop", -1, 6);
		Frames(drop, "drop", 5);
		Clip(drop, "fall", 0.5f);
		WaterDrop water = drop.AddComponent<WaterDrop>();
		water.intervale = 2;
		water.startFrame = new Sprite();

		// Room1's close-up lights and shadows start at their close-up x, and the last-scene light
		// at x 400 gets radius 5.
		Room1 room1 = room.GetComponent<Room1>();
		room1.spiderExplosionWithHole = new Sprite();
		room1.drawerLight = Obj("DrawerLight", 200, 0);
		room1.drawerShadow = Obj("DrawerShadow", 200, 0);
		room1.underBedLight = Obj("UnderBedLight", 100, 0);
		room1.underBedShadow = Obj("UnderBedShadow", 100, 0);
		room1.underBedHand = Find("plansza01_podlozkiem_dlon");
		room1.lastSceneGameObject = Obj("LastSceneLight", 400, 0);
		Light(room1.lastSceneGameObject, 5);
	}

	static void BuildBulbBoy()
	{
		// BulbBoy starts at (0, -4, -2) with five audio sources, the first two of which the walk
		// test uses as step sounds.
		GameObject bulbBoy = Obj("BulbBoy", BulbBoyStart.x, BulbBoyStart.y, BulbBoyStart.z);
		BulbBoy bb = bulbBoy.AddComponent<BulbBoy>();
		bulbBoy.AddComponent<WalkingManager>();
		Sounds(bulbBoy, 5);
		bb.firstBodyFrame = new Sprite();
		bb.dreamCloudPrefab = DreamCloudPrefab();
		// The head light has radius 7, the value the tests expect it to return to after dimming.
		bb.lightFromHead = Obj("BulbBoyLight");
		bb.bbLight = Light(bb.lightFromHead, 7);
		bb.shadowFromHead = Obj("BulbBoyShadow");
		Light(bb.shadowFromHead, 5);

		GameObject body = Obj("Body", 0, 0, 0, bulbBoy);
		// Names and counts pair by index and must stay the same length; for example IdleSleep's 35
		// frames make 34 its last frame.
		string[] names = { "Walking", "IdleSleep", "IdleSleepStart", "NopeFirst", "Nope", "ZagladnijDoSzafy", "TakeKrolik", "TakeBroom", "OpenDoorHesitate", "OpenDoorHesitateBlink", "TakeFly", "FearFirstSpider", "FearSpider", "Electro", "TakeNothingFly", "Smile", "OpenDrawer", "LookUnderBed", "TakeElectro", "ElectroReturn", "Blink", "UseFly" };
		int[] counts = { 20, 35, 22, 18, 10, 30, 20, 40, 30, 10, 10, 10, 10, 3, 12, 10, 15, 30, 12, 20, 5, 26 };
		for (int i = 0; i < names.Length; i++)
			Frames(body, names[i], counts[i]);

		// The aura sits 1.5 above the body at z -0.1.
		GameObject aura = Obj("HeadAura", 0, 1.5f, -0.1f, bulbBoy);
		Sprite(aura);
		Clip(aura, "UseFly", 1);
		aura.AddComponent<AuraAnimation>();

		Sprite(Obj("cienorz_drzwi", -9, 0));
		Sound("BulbBoySoundsEffort", 3);
		Sound("BulbBoySoundsAngry", 4);
		Sound("BulbBoySoundsNope", 3);
		Sound("BulbBoySoundsFear", 2);
		Sound("ChrapanieSounds", 2);
		Sound("BulbBoySoundsSuccess", 1);
		Sound("BulbBoySoundsDelight", 1);
		Sound("BulbBoyHurtSound", 1);
		// The run-away points lie right of the door, at x 2 and 3.
		Obj("RunAwayFirstHelper", 2, -4);
		Obj("RunAwayHelper", 3, -4);
	}

	static void BuildHotspots()
	{
		// Each hotspot sits at its shared position. The helper objects below mark where he stands
		// for actions, and the tests compare his x with some of them.
		Hotspot<Room1Bed>("BedHelper", Bed);
		Hotspot<Room1Drawer>("Komoda", Komoda);
		Hotspot<Room1Klamka>("Klamka", Klamka);
		GameObject krolik = Hotspot<Room1Krolik>("Krolik", Krolik);
		Sprite(krolik);
		// Krolik's collider is a separate 0.6 x 0.6 box, which the take sequence disables.
		Box(Obj("KrolikCollider", Krolik.x, Krolik.y, 0.5f), 0.6f, 0.6f);
		// The shadow is cast from BulbBoyLight, so this needs BuildBulbBoy to have run first.
		ao2d shadow = krolik.AddComponent<ao2d>();
		shadow.lightSource = Find("BulbBoyLight");
		shadow.shadowObject = Obj("KrolikShadow");
		shadow.shadowObject.AddComponent<MeshRenderer>();
		Hotspot<Room1Szafa>("Szafa", Szafa);
		Obj("SzafaDrzwi", Szafa.x, Szafa.y, 4);
		GameObject broom = Hotspot<Room1Broom>("Miotla", Broom);
		Sprite(broom);
		Sounds(broom, 1);
		Box(Obj("MiotlaCollider", Broom.x, Broom.y, 0.5f), 1, 1);

		Obj("FlyTakingHelper", 1, -3);
		Obj("KomodaHelper", 7, -3.5f);
		Obj("KlamkaHelper", -8.5f, -3);
		Obj("KrolikHelper", -3.5f, -3.5f);
		Obj("SzafaHelper", 4.5f, -3);
		Obj("LozkoHelper", -6, -3.5f);
		Obj("MiotlaHelper", 9, -3.5f);
		Obj("HelperTakeElectroPoint", 3, -3.5f);
		Obj("SpiderHelper", -1, -4);
		Obj("HelperLastDoor", -10, -3);
	}

	static void BuildFlyAndLamp()
	{
		GameObject lamp = Obj("Lamp", 1, 5);
		Room1Lamp lamp1 = lamp.AddComponent<Room1Lamp>();
		lamp.AddComponent<Room1LampShort>();
		lamp1.lampObject = Obj("LampSprite", 1, 5);
		lamp1.lightObject1 = Obj("LampLight1", 1, 4);
		lamp1.lightObject2 = Obj("LampLight2", 1, 4);
		lamp1.elipseOnTheFloor = Obj("LampElipse", 1, -4);
		// All the lamp lights start disabled; touching the cable enables the first.
		Light(lamp1.lightObject1, 3).enabled = false;
		Light(lamp1.lightObject2, 3).enabled = false;
		Light(lamp1.elipseOnTheFloor, 4).enabled = false;

		GameObject shortOnLamp = Obj("kabel_prad01OnTheLamp", 1, 4.5f);
		Sprite(shortOnLamp);
		Room1ElectrocityOnTheLamp spark = shortOnLamp.AddComponent<Room1ElectrocityOnTheLamp>();
		spark.frames = Sprites(3);
		// The lamp spark and the cable spark each get three frames and a radius 1 light.
		spark.light = Light(Obj("LampSparkLight", 1, 4.5f), 1);

		GameObject cable = Obj("kabel_prad01", Cable.x, Cable.y);
		Sprite(cable);
		Sounds(cable, 2, 0.3f);
		Room1Electrocity electro = cable.AddComponent<Room1Electrocity>();
		electro.frames = Sprites(3);
		electro.light = Light(Obj("CableLight", Cable.x, Cable.y), 1);
		electro.bbLightObject = Find("BulbBoyLight");
		electro.bbShadowObject = Find("BulbBoyShadow");

		GameObject smoke = Obj("mucha_spalona_dymek_1", Fly.x, Fly.y + 0.5f);
		Frames(smoke, "smoke", 5);
		smoke.AddComponent<AlphaAnimation>();

		// The fly starts with lamp checking on and a link to the lamp. It has lata and electric
		// frames, flying and falling clips, and three sounds, the second of which the burn test
		// checks.
		GameObject fly = Obj("mucha_lata_00001", Fly.x, Fly.y, -0.5f);
		Frames(fly, "lata", 5);
		Frames(fly, "electric", 5);
		fly.AddComponent<SpriteVLS>();
		Clip(fly, "flyfly", 1);
		Clip(fly, "flyfall", 0.5f);
		Sounds(fly, 3);
		Room1Fly flyScript = fly.AddComponent<Room1Fly>();
		flyScript.checkLamp = true;
		flyScript.lamp = lamp;
		flyScript.flyDead = new Sprite();
		flyScript.lightBurnObject = Obj("FlyBurnLight", Fly.x, Fly.y);
		Light(flyScript.lightBurnObject, 0);
	}

	static void BuildSpider()
	{
		GameObject parent = Obj("Spider", Spider.x, Spider.y);
		GameObject body = Obj("pajak_default_00000", 0, 0, 0, parent);
		string[] names = { "idle", "eat", "attack", "running", "bulgocze", "bulgoczeend", "angry" };
		int[] counts = { 10, 5, 25, 5, 10, 10, 16 };
		for (int i = 0; i < names.Length; i++)
			Frames(body, names[i], counts[i]);
		Room1Spider spider = body.AddComponent<Room1Spider>();
		spider.dropFlySprite = new Sprite();
		spider.dropBeetleSprite = new Sprite();
		spider.dropCentipedeSprite = new Sprite();

		GameObject eyes = Obj("pajak_default2_oczy_00000", 0, 0.5f, -0.1f, parent);
		Frames(eyes, "blink", 5);
		Clip(eyes, "spider_eyes", 0.5f);
		Frames(Obj("pajak_zly_oczy_00000", 0, 0.5f, -0.1f, parent), "angry_eyes", 5);
		Frames(Obj("pajak_eksplozja_01", 0, 0, -0.2f, parent), "Explosion", 10);
		Frames(Obj("pajak_dymek_00015", 1, 2, 0, parent), "dymek", 16);
		Sound("SpiderSounds", 4);
		foreach (string robal in new string[] { "robal1", "robal2", "robal3" })
		{
			GameObject r = Obj(robal, 0, 2, 0, parent);
			Sprite(r);
			r.AddComponent<AlphaAnimation>();
		}
		// HelperRunStart sits at x -14, where the test finds the spider once the door first opens.
		Obj("HelperRunStart", -14, -5);
		Obj("HelperRunBreaking", -8, -5);

		GameObject drop = Obj("RobalToDrop", -1, -1);
		Sprite(drop);
		drop.AddComponent<Room1RobalDrop>();
		// The dropfly curve keeps Room1RobalDrop.endDrop at 0 until 0.99 s and sets it to 1 at 1
		// s, so it flips only at the clip's end.
		Clip(drop, "dropfly", 1).SetCurve("", typeof(Room1RobalDrop), "endDrop", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.99f, 0), new Keyframe(1, 1)));
		Obj("RobalToDropSak", -1, -1);
	}

	static void BuildUnderBed()
	{
		GameObject centipede = Obj("plansza01_podlozkiem_robal", 100, 1);
		Sounds(centipede, 1);
		centipede.AddComponent<Room1UnderBedCentipede>().colliderObject = Obj("RobalCollider", 100, 1);
		Box(Find("RobalCollider"), 1, 1);
		Sprite(Obj("Robal", 100, 1));
		// The hand starts at y -4; the broom test expects it below -7 after the broom is used.
		Frames(Obj("plansza01_podlozkiem_dlon", 100, -4), "trytake", 10);
		GameObject broomHand = Obj("podLozkiem_poRobala_00000", 100, -1);
		Frames(broomHand, "broomtake", 55);
		// The broom hand's sprite starts disabled.
		Sprite(broomHand).enabled = false;
		Obj("UnderBedReturn").AddComponent<Room1UnderBedReturn>();
	}

	static void BuildDrawer()
	{
		GameObject drawer = Obj("Drawer", 200, 0);
		drawer.AddComponent<Room1DrawerFades>().light = Light(Obj("DrawerFadeLight", 200, 0), 4);
		Sounds(Obj("DrawerGlobalSounds"), 2);
		// Eight waypoints named 0 to 7 at x 201 to 208, tagged DrawerWaypoint; x 208 is also where
		// CukierekHelper sits.
		for (int i = 0; i < 8; i++)
			Obj(i.ToString(), 201 + i, 0).tag = "DrawerWaypoint";
		Obj("CukierekHelper", 208, 0);

		GameObject beetle = Obj("zuczek_idzie1", 201, 0);
		Frames(beetle, "BeetleWalk", 5);
		Frames(beetle, "BeetleGum", 5);
		Box(beetle, 1, 1);
		Sounds(beetle, 4);
		Room1DrawerBeetle walker = beetle.AddComponent<Room1DrawerBeetle>();
		walker.blinkBeetle = Obj("BeetleBlink", 201, 0);
		Frames(walker.blinkBeetle, "blink", 5);

		GameObject bubble = Obj("BeetleDymek", 202, 2);
		Room1DrawerDymekZuka dymek = bubble.AddComponent<Room1DrawerDymekZuka>();
		dymek.dymek = Obj("BeetleDymekCloud", 202, 2);
		Frames(dymek.dymek, "cloud", 16);
		dymek.hint = Obj("BeetleDymekHint", 202, 2);
		Sprite(dymek.hint);

		// Each drawer gate gets its sounds, plus the end helper and collider objects its script
		// reads.
		GameObject matches = Obj("Zapalki1", 201, 4);
		Sounds(matches, 1);
		Room1DrawerZapalki zapalki = matches.AddComponent<Room1DrawerZapalki>();
		zapalki.helperEnd = Obj("ZapalkiEnd", 201, 5);
		zapalki.objectCollider = Obj("ZapalkiCollider", 201, 4);

		GameObject scissors = Obj("Nozyczki1", 208, 4);
		Sounds(scissors, 2);
		scissors.AddComponent<Room1DrawerScissors>();
		Obj("Nozyczki2", 208, 4);

		GameObject meter = Obj("MeterRoll", 204.5f, -4.5f);
		Sounds(meter, 2);
		Room1DrawerMeter roll = meter.AddComponent<Room1DrawerMeter>();
		roll.helperEnd = Obj("MeterEnd", 205.5f, -4.5f);
		roll.objectCollider = Obj("MeterCollider", 204.5f, -4.5f);
	}

	static void BuildEnding()
	{
		// The door mask starts hidden; the ending enables it.
		Obj("DrzwiMaska", -10, 0).AddComponent<MeshRenderer>().enabled = false;
		GameObject door = Obj("DrzwiAnimowanePlane", -10, 0);
		door.AddComponent<MeshRenderer>();
		Sounds(door, 1);
		// Ten door textures, 000 to 009, are registered under the folder that FramesAnimationPlane
		// is given.
		for (int i = 0; i < 10; i++)
			Host.AddResource("DrzwiAnimowanePlane/door/" + i.ToString("000"), new Texture2D());
		door.AddComponent<FramesAnimationPlane>().framesFolder = "DrzwiAnimowanePlane/door";
		Frames(Obj("KrolikMonster", 400, 0), "monster", 90);
		Obj("PledgeStar", 302, 2).AddComponent<PledgeStars>();
		Obj("PledgeEye", 300, 0).AddComponent<PledgeStarsEye>();
	}

	static void BuildInventory()
	{
		// The bar rests at y 8.8, the hidden height the inventory tests check.
		GameObject bar = Obj("Inventory", 0, 8.8f, -1);
		Inventory inventory = bar.AddComponent<Inventory>();
		inventory.inventoryBackground = Obj("InventoryBackground", 0, 0, 0, bar);
		Sprite(inventory.inventoryBackground);
		inventory.inventoryButton = Obj("InventoryButton", 0, -1, 0, bar);
		Sprite(inventory.inventoryButton);
		inventory.iconFly = new Sprite();
		inventory.iconBroom = new Sprite();
		inventory.iconBeetle = new Sprite();
		inventory.iconCentipede = new Sprite();
		// Menu button at bar x -8 and hint button at x 8, both messaging the bar.
		Button("menu_button", -8, 0, bar, bar);
		Button("hint_button", 8, 0, bar, bar);

		// The item template becomes a prefab that Inventory is given for its items. Its icon child
		// is what scales on hover.
		GameObject item = Obj("InventoryItem");
		Sprite(item);
		InventoryItem slot = item.AddComponent<InventoryItem>();
		slot.iconObject = Obj("icon", 0, 0, -0.1f, item);
		Sprite(slot.iconObject);
		Host.MakePrefab(item);
		inventory.inventoryItemPrefab = item;
	}

	static GameObject DustPrefab()
	{
		GameObject dust = Obj("Dust");
		Sprite(dust);
		dust.AddComponent<DustOne>();
		Host.MakePrefab(dust);
		return dust;
	}

	static GameObject DreamCloudPrefab()
	{
		GameObject root = Obj("DreamCloud");
		GameObject cloud = Obj("cloud", 0, 0, 0, root);
		// The cloud has 45 frames. DHScloud holds the root as parentObject and a hint sprite
		// beside the cloud.
		Frames(cloud, "cloud", 45);
		DHScloud dhs = cloud.AddComponent<DHScloud>();
		dhs.parentObject = root;
		dhs.hintObject = Obj("cloudHint", 0, 0, -0.1f, root);
		Sprite(dhs.hintObject);
		Host.MakePrefab(root);
		return root;
	}

	static GameObject MenuPrefab()
	{
		GameObject root = Obj("Menu", 0, -100);
		Menu menu = root.AddComponent<Menu>();
		menu.background = Obj("MenuBackground", 0, 0, 1, root);
		Sprite(menu.background);
		foreach (string name in new string[] { "pointVol", "pointBright", "bb_menu_logo", "bb_menu_brightness_popup", "bb_menu_volume", "bb_brightnesss_scroll" })
			Sprite(Obj(name, 0, 0, 0, root));
		Button("bb_menu_01return", 0, 4, root, root);
		Button("bb_menu_02restart", 0, 3, root, root);
		Button("bb_menu_03help", 0, 2, root, root);
		Button("bb_menu_04quit", 0, 1, root, root);
		Obj("helperTopLeftVol", -3, -1, 0, root);
		Obj("helperBottomRightVol", 3, -2, 0, root);
		Obj("helperTopLeftBright", -3, -3, 0, root);
		Obj("helperBottomRightBright", 3, -4, 0, root);

		// The help overlay is made a prefab before the menu root and reaches the menu through
		// dhsPrefab.
		GameObject help = Obj("Help");
		DreamHintSystem dhs = help.AddComponent<DreamHintSystem>();
		dhs.background = Obj("HelpBackground", 0, 0, 1, help);
		dhs.hint = Obj("HelpHint", 0, 0, 0, help);
		Sprite(dhs.background);
		Sprite(dhs.hint);
		dhs.button = Button("HelpButton", 0, -5, help, help);
		Host.MakePrefab(help);
		menu.dhsPrefab = help;
		Host.MakePrefab(root);
		return root;
	}
}
