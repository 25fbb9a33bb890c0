/*
 * Drives the Room1 scene built by Room1Scene and checks its core behaviour: the opening pan and
 * clock, cursor and hover feedback, walking, idle sleep, the pathfinder, hotspot actions, screen
 * and fade handling, dust, aura, shadow and the water drop. xUnit creates a new instance for each
 * test, and the base constructor builds a fresh scene each time. Time advances only through Step,
 * Run and RunUntil, and input arrives through Point, Click and Press. Most tests first wait in
 * ReadyToPlay until the room is in Main with a visible cursor, and finish with NoErrors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 7 to 10 and 20 to 24 in the Room1 scene.
/// </summary>
public class Room1CoreTests : Room1Scene
{
	[Fact]
	public void RoomStartPansTheCameraPlaysTheMusicAndShowsTheTime()
	{
		// One step starts the room in StartMove with the camera still above y 4.5, near its start
		// point at y 5.
		Step();
		Assert.Equal(Room1.State.StartMove, Room1.GetState());
		Assert.True(Camera.main.transform.position.y > 4.5f);
		Assert.True(Find("Music").GetComponent<AudioSource>().isPlaying);
		// After 1.5 s the pan is under way; another 1.6 s (3.1 s in all) must reach Main with the
		// camera exactly at y 0.
		Run(1.5f);
		Assert.InRange(Camera.main.transform.position.y, 0.1f, 2);
		Run(1.6f);
		Assert.Equal(Room1.State.Main, Room1.GetState());
		Assert.Equal(0f, Camera.main.transform.position.y);

		// The expected minute-hand angle is taken on two successive frames, so a minute rollover
		// between reading the clock and stepping still matches one of them.
		List<Quaternion> minuteHands = new List<Quaternion>();
		for (int i = 0; i < 2; i++)
		{
			// Minus 90 degrees per 15 minutes: minute 30 gives -180, a half turn.
			minuteHands.Add(Quaternion.Euler(0, 0, -90 * DateTime.Now.Minute / 15f));
			Step();
		}
		Quaternion hand = Find("wskazowka_m").transform.localRotation;
		// Only z and w are compared, within 1e-4, because a rotation about z alone has x and y at
		// zero.
		Assert.Contains(minuteHands, (Quaternion q) => Math.Abs(q.z - hand.z) < 1e-4 && Math.Abs(q.w - hand.w) < 1e-4);
		// The hour hand uses the hour modulo 12 at minus 90 degrees per 3 hours, so hour 15
		// becomes 3 and gives -90. It is compared on z to three decimals.
		float hour = DateTime.Now.Hour % 12;
		Assert.Equal(Quaternion.Euler(0, 0, -90 * hour / 3).z, Find("wskazowka_h").transform.localRotation.z, 3);
		NoErrors();
	}

	[Fact]
	public void PointerFollowsTheMouseTakesRequestedCursorsFadesHoversAndHoldsUse()
	{
		ReadyToPlay();
		InputManager input = Find("Camera").GetComponent<InputManager>();
		SpriteRenderer cursor = Find("Cursor").GetComponent<SpriteRenderer>();
		// With the pointer at (2, -5), the cursor sprite ends up at (2.18, -5.34), offset by +0.18
		// and -0.34 from the pointer.
		Point(new Vector3(2, -5, 0));
		Step(2);
		Assert.Equal(input.cursorStandard, cursor.sprite);
		Assert.Equal(2.18f, cursor.transform.position.x, 2);
		Assert.Equal(-5.34f, cursor.transform.position.y, 2);

		SpriteRenderer hover = Find("HoverBed").GetComponent<SpriteRenderer>();
		// Pointing at the bed swaps in the hover cursor and tag and starts fading its hover sprite
		// in, reaching alpha 0.2 to 0.35 after 0.12 s.
		Point(Bed);
		Run(0.12f);
		Assert.Equal(input.cursorOver, cursor.sprite);
		Assert.Equal("bed", Pointer.GetCursorTag());
		Assert.InRange(hover.color.a, 0.2f, 0.35f);
		// Moving off restores the standard cursor, and the hover alpha is back to exactly 0 within
		// 0.6 s.
		Point(new Vector3(2, -5, 0));
		Run(0.6f);
		Assert.Equal(input.cursorStandard, cursor.sprite);
		Assert.Equal(0f, hover.color.a);

		// A new item needs about 2.5 s of its show before it can be taken; a lone item sits
		// centred, so TakeFromBar(0) clicks it.
		Inventory.Add("inventory:fly");
		Run(2.5f);
		TakeFromBar(0);
		Assert.Equal(input.cursorUseFly, cursor.sprite);
		// A held item keeps its use cursor even over a hotspot, and the tag becomes the use tag
		// instead of the hotspot's.
		Point(Bed);
		Run(0.5f);
		Assert.Equal(input.cursorUseFly, cursor.sprite);
		Assert.Equal("usefly", Pointer.GetCursorTag());
		// Walking somewhere drops the held item and brings back the standard cursor.
		WalkTo(new Vector3(2, -5, 0));
		Step(2);
		Assert.Equal(input.cursorStandard, cursor.sprite);
		NoErrors();
	}

	[Fact]
	public void AClickOnTheGroundWalksHimThereWithStepsFacingAndParallax()
	{
		ReadyToPlay();
		Vector3 room = Find("Room").transform.position;
		// Walking right from x 0 to x 4 gives an x scale of -1 and plays the second step sound,
		// not the first.
		Click(new Vector3(4, -5, 0));
		Run(0.3f);
		Assert.Equal("walk", Pose);
		Assert.True(FramesAnimation.GetByName(Find("Body"), "Walking").IsAnimating());
		Assert.Equal(-1f, Boy.transform.localScale.x);
		AudioSource[] steps = Boy.GetComponents<AudioSource>();
		Assert.True(steps[1].isPlaying);
		Assert.False(steps[0].isPlaying);
		// He stops on the ground line: a target at y -5 ends at y -4.75.
		Assert.True(RunUntil(() => !Globals.GetWalkManager().IsActWalkInUse(), 3));
		Assert.Equal(4f, Boy.transform.position.x, 2);
		Assert.Equal(-4.75f, Boy.transform.position.y, 2);
		Step();
		Assert.Equal("idle", Pose);
		Assert.False(steps[1].isPlaying);
		// A second after a walk to the right, the Room layer has moved left by more than 0.1.
		Run(1);
		Assert.True(Find("Room").transform.position.x < room.x - 0.1f);

		// Walking left sets the scale back to +1 and swaps to the first step sound.
		Click(new Vector3(-8, -3, 0));
		Run(0.2f);
		Assert.Equal(1f, Boy.transform.localScale.x);
		Assert.True(RunUntil(() => Boy.transform.position.x < -6, 5));
		Assert.True(steps[0].isPlaying);
		Assert.False(steps[1].isPlaying);
		NoErrors();
	}

	[Fact]
	public void AClickAboveTheFloorWalksToTheGroundBelowThePointer()
	{
		ReadyToPlay();
		// A click at y 4 lies above the floor, yet the walk ends on the ground below x -1, between
		// y -2.75 and -2.25.
		WalkTo(new Vector3(-1, 4, 0));
		Assert.Equal(-1f, Boy.transform.position.x, 2);
		Assert.InRange(Boy.transform.position.y, -2.75f, -2.25f);
		NoErrors();
	}

	[Fact]
	public void IdleHeBlinksFallsAsleepAfter25SecondsAndAClickWakesHim()
	{
		ReadyToPlay();
		bool blinked = false;
		// At most 1500 frames are stepped while waiting for the sleep start, and a blink pose must
		// appear along the way.
		for (int i = 0; i < 1500 && Pose != "idlesleepstart"; i++)
		{
			Step();
			blinked |= Pose == "blink";
		}
		Assert.True(blinked);
		// Once asleep, at least one snore source plays and the head light drops below radius 5.
		Assert.True(RunUntil(() => Pose == "idlesleep1", 2));
		Step();
		Assert.Contains(Find("ChrapanieSounds").GetComponents<AudioSource>(), (AudioSource s) => s.isPlaying);
		Assert.True(Boy.bbLight.LightRadius < 5);

		// A click wakes him at once into idlesleepstart2 and stops every snore. The walk still
		// follows, and the light returns to about radius 7.
		Click(new Vector3(-3, -5, 0));
		Assert.Equal("idlesleepstart2", Pose);
		Assert.DoesNotContain(Find("ChrapanieSounds").GetComponents<AudioSource>(), (AudioSource s) => s.isPlaying);
		Assert.True(RunUntil(() => !Globals.GetWalkManager().IsActWalkInUse(), 5));
		Assert.Equal(-3f, Boy.transform.position.x, 2);
		Assert.InRange(Boy.bbLight.LightRadius, 6.5f, 7.5f);
		NoErrors();
	}

	/// <summary>
	/// Wraps SetList so the test can queue a path directly, without a walk.
	/// </summary>
	class QueuedPath : PathfinderManager
	{
		public void Queue(List<Vector3> points)
		{
			SetList(points);
		}
	}

	[Fact]
	public void PathfinderPlacesAnObjectAlongItsQueuedPath()
	{
		// The mover sits at z -2 while the queued points have z 5. The placements below keep the
		// mover's own z.
		GameObject mover = Obj("mover", 0, 0, -2);
		QueuedPath path = mover.AddComponent<QueuedPath>();
		Step();
		path.Queue(new List<Vector3> { new Vector3(0, 4, 5), new Vector3(3, 4, 5) });
		path.SetNewPath(mover.transform);
		Assert.True(path.IsActPathUsing());
		// The length runs from the mover at (0, 0) through (0, 4) to (3, 4): 4 + 3 = 7.
		Assert.Equal(7f, path.GetPathLength(), 3);

		// Half of 7 is 3.5 along the first leg, giving (0, 3.5); a fraction of 1 gives the end
		// point (3, 4). Positions are compared through ToString.
		path.PlaceObjectOnPath(mover, 0.5f);
		Assert.Equal(new Vector3(0, 3.5f, -2).ToString(), mover.transform.position.ToString());
		path.PlaceObjectOnPath(mover, 1);
		Assert.Equal(new Vector3(3, 4, -2).ToString(), mover.transform.position.ToString());
		path.CancelMove();
		Assert.False(path.IsActPathUsing());
	}

	[Fact]
	public void HotspotsSetTheirCursorsAndActOnArrival()
	{
		ReadyToPlay();
		// Tags and places pair by index, one hotspot each.
		string[] tags = { "bed", "drawer", "klamka1", "krolik", "szafa", "broom" };
		Vector3[] places = { Bed, Komoda, Klamka, Krolik, Szafa, Broom };
		for (int i = 0; i < tags.Length; i++)
		{
			Point(places[i]);
			Step(2);
			Assert.Equal(tags[i], Pointer.GetCursorTag());
		}

		// Arriving at Krolik plays takekrolik1, hides its sprite within a second and disables its
		// separate collider.
		WalkTo(Krolik);
		Assert.Equal("takekrolik1", Pose);
		Assert.True(RunUntil(() => !Find("Krolik").GetComponent<SpriteRenderer>().enabled, 1));
		Assert.False(Find("KrolikCollider").GetComponent<PolygonCollider2D>().enabled);
		Assert.True(RunUntil(() => Pose == "idle", 5));

		// The Szafa action dims the head light to 0 and brings it back to 7 by idle, then leaves
		// the hotspot inactive.
		WalkTo(Szafa);
		Assert.Equal("zagladnijdoszafy", Pose);
		Assert.True(RunUntil(() => Boy.bbLight.LightRadius == 0, 3));
		Assert.True(RunUntil(() => Pose == "idle", 10));
		Assert.Equal(7f, Boy.bbLight.LightRadius);
		Assert.False(Find("Szafa").GetComponent<Room1Szafa>().active);

		// Taking the broom sets its inventory state to 1, marks its hint n and hides the broom
		// sprite.
		WalkTo(Broom);
		Assert.Equal("takebroom", Pose);
		Assert.Equal("1", StateManager.GetState("inventory:broom"));
		Assert.Equal("n", StateManager.GetState("dhs:broom"));
		Assert.False(Find("Miotla").GetComponent<SpriteRenderer>().enabled);
		Run(1);
		// The bar always has four children (background, button, and the menu and hint buttons), so
		// one extra child is the new item.
		Assert.Equal(1, Find("Inventory").transform.childCount - 4);
		NoErrors();
	}

	[Fact]
	public void HotspotsAreRefusedWhileTheRoomForbidsActions()
	{
		ReadyToPlay();
		// With room1:candothings set to no, arriving at a hotspot plays nopefirst, and two seconds
		// later Krolik is still shown.
		StateManager.SetState("room1:candothings", "no");
		WalkTo(Krolik);
		Assert.Equal("nopefirst", Pose);
		Run(2);
		Assert.True(Find("Krolik").GetComponent<SpriteRenderer>().enabled);
		NoErrors();
	}

	[Fact]
	public void GlobalsPutTheGammaOnTheCameraBuildTheMenuAndEnterTogglesFullScreen()
	{
		// A gamma set before the first step is found on the camera's gamma effect after it.
		Globals.gamma = 1.3f;
		Step();
		Assert.Equal(1.3f, Find("Camera").GetComponent<CC_BrightnessContrastGamma>().gamma);
		Assert.NotNull(Find("Menu(Clone)").GetComponent<Menu>());

		// Return switches to full screen at width 1920; keypad Enter toggles back to a 960 x 540
		// window.
		Press(KeyCode.Return);
		Assert.True(Screen.fullScreen);
		Assert.Equal(1920, Screen.width);
		Press(KeyCode.KeypadEnter);
		Assert.False(Screen.fullScreen);
		Assert.Equal(960, Screen.width);
		Assert.Equal(540, Screen.height);
	}

	[Fact]
	public void CameraFadesFromBlackWithTheVolumeAndFadesOutToItsMessage()
	{
		// The first step starts a fade from black during which the listener volume rises toward
		// 0.5. At 0.74 s it is 0.2 to 0.3 with alpha about half, and a second later both are
		// final.
		Globals.volume = 0.5f;
		SpriteRenderer fade = null;
		Step();
		fade = Find("iTween Camera Fade").GetComponent<SpriteRenderer>();
		Assert.True(fade.color.a > 0.9f);
		Run(0.74f);
		Assert.InRange(AudioListener.volume, 0.2f, 0.3f);
		Assert.InRange(fade.color.a, 0.4f, 0.6f);
		Run(1);
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Equal(0f, fade.color.a);

		ReadyToPlay();
		// Forcing the under-bed close-up with the camera at x 100 isolates StartFadeToMain. The
		// cursor hides at once, Main arrives between 0.2 and 0.35 s with the camera back at x 0,
		// and the cursor shows again once the fade clears.
		Room1.SetState(Room1.State.UnderBed);
		Camera.main.transform.position = new Vector3(100, 0, -10);
		Find("Room").GetComponent<Room1>().StartFadeToMain();
		Assert.False(Pointer.IsCursorVisible());
		Run(0.2f);
		Assert.Equal(Room1.State.UnderBed, Room1.GetState());
		Run(0.15f);
		Assert.Equal(Room1.State.Main, Room1.GetState());
		Assert.Equal(0f, Camera.main.transform.position.x);
		Assert.True(RunUntil(() => fade.color.a == 0, 0.7f));
		Assert.True(Pointer.IsCursorVisible());
		NoErrors();
	}

	[Fact]
	public void DustMotesBobAndHisWalkPushesTheNearOnes()
	{
		Transform room = Find("Room").transform;
		Step();
		List<Transform> motes = new List<Transform>();
		// After the first step, every child of Room is a dust mote, and there must be exactly 75.
		for (int i = 0; i < room.childCount; i++)
			motes.Add(room.GetChild(i));
		Assert.Equal(75, motes.Count);
		ReadyToPlay();
		float[] x = new float[75];
		float[] y = new float[75];
		for (int i = 0; i < 75; i++)
		{
			x[i] = motes[i].position.x;
			y[i] = motes[i].position.y;
		}
		// Idle motes move vertically only: every x stays exact while at least one y changes.
		Run(1);
		for (int i = 0; i < 75; i++)
			Assert.Equal(x[i], motes[i].position.x);
		Assert.Contains(motes, (Transform t) => t.position.y != y[motes.IndexOf(t)]);

		// Walking across the room and back pushes at least one mote sideways.
		WalkTo(new Vector3(9, -4, 0));
		WalkTo(new Vector3(-9, -3, 0));
		Assert.Contains(motes, (Transform t) => t.position.x != x[motes.IndexOf(t)]);
		NoErrors();
	}

	[Fact]
	public void AuraFollowsTheBodyFramesAndTheShadowLeansAwayFromTheLight()
	{
		ReadyToPlay();
		Transform aura = Find("HeadAura").transform;
		Transform shadow = Find("KrolikShadow").transform;
		// The aura starts at its local origin, and Krolik's shadow starts left of Krolik.
		Assert.Equal(Vector3.zero.ToString(), aura.localPosition.ToString());
		Assert.True(shadow.position.x < Krolik.x);
		Vector3 light = Find("BulbBoyLight").transform.position;
		// The shadow's offset from Krolik has a slope 0.4 times that of the line from the head
		// light to Krolik.
		Assert.Equal(0.4f * (Krolik.y - light.y) / (Krolik.x - light.x), (shadow.position.y - Krolik.y) / (shadow.position.x - Krolik.x), 3);

		Click(new Vector3(-9, -4, 0));
		bool low = false;
		// While walking, even Walking frames put the aura at y -0.02 and odd frames at 0.
		while (Globals.GetWalkManager().IsActWalkInUse())
		{
			Step();
			FramesAnimation walking = FramesAnimation.GetByName(Find("Body"), "Walking");
			if (Pose == "walk")
				Assert.Equal((int)walking.GetFrame() % 2 == 0 ? -0.02f : 0f, aura.localPosition.y, 4);
			low |= aura.localPosition.y < 0;
		}
		Assert.True(low);
		// Once he is at x -9, left of Krolik at x -3, the shadow falls to Krolik's right.
		Assert.True(shadow.position.x > Krolik.x);

		// Asleep, the aura x eases from 0.3 at frame 0 to 0 at frame 34, the last of IdleSleep's
		// 35 frames; frame 17 gives 0.15.
		Boy.StartDreamHint(false);
		Assert.True(RunUntil(() => Pose == "idlesleep1", 3));
		Step();
		float frame = FramesAnimation.GetByName(Find("Body"), "IdleSleep").GetFrame();
		Assert.Equal(0.3f * (1 - frame / 34), aura.localPosition.x, 3);
		NoErrors();
	}

	[Fact]
	public void WaterDropPlaysItsClipThenItsFramesThenHidesAndWaits()
	{
		SpriteRenderer drop = Find("WaterDrop").GetComponent<SpriteRenderer>();
		WaterDrop water = drop.GetComponent<WaterDrop>();
		Step();
		// Each of two cycles: hidden for about 2 s (its interval), then shown with the fall clip,
		// then its frames, then hidden again on its start frame.
		for (int cycle = 0; cycle < 2; cycle++)
		{
			Assert.False(RunUntil(() => drop.enabled, 1.9f));
			Assert.True(RunUntil(() => drop.enabled, 0.2f));
			Assert.True(drop.GetComponent<Animation>().isPlaying);
			Assert.True(RunUntil(() => drop.GetComponent<FramesAnimation>().IsAnimating(), 0.6f));
			Assert.True(RunUntil(() => !drop.enabled, 0.4f));
			Assert.Equal(water.startFrame, drop.sprite);
		}
		NoErrors();
	}
}
