/*
 * Checks the shared animation, fade, state and sound parts by building objects with the Scene
 * helpers, advancing time in 0.02 s steps and asserting on sprites, alpha values and manager
 * states. Each test gets a freshly reset host from the Scene constructor, so resources and globals
 * from one test do not reach another.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules every job rests on: FramesAnimation, AlphaAnimation, AManager, StateManager and
/// SoundInAnimation.
/// </summary>
public class SharedPartsTests : Scene
{
	[Fact]
	public void FramesPlayToTheLastFrameHoldOnPausesRunBackAndKeepARunningClip()
	{
		// Registers ten sprites under "anim/walk", so the LoadAll below sees the same frames the
		// animation uses.
		FramesAnimation fa = Frames(Obj("anim"), "walk", 10);
		SpriteRenderer sr = fa.GetComponent<SpriteRenderer>();
		Sprite[] frames = Resources.LoadAll<Sprite>("anim/walk");
		Step();
		Assert.True(fa.IsAnimatingFinished());

		// Run(0.3f) is 15 steps; the test expects frame 4 to be reached in that time and held by
		// this half-second pause.
		fa.AddPause(4, 0.5f);
		fa.StartAnimating(FramesAnimation.Direction.Forward, true);
		Assert.Equal(frames[0], sr.sprite);
		Run(0.3f);
		Assert.Equal(frames[4], sr.sprite);
		// A second start while the clip runs is expected to be ignored, so the pause still holds
		// and play ends forward on frame 9.
		fa.StartAnimating(FramesAnimation.Direction.Reverse, true);
		Run(0.3f);
		Assert.Equal(frames[4], sr.sprite);
		Assert.True(RunUntil(() => fa.IsAnimatingFinished(), 1));
		Assert.Equal(frames[9], sr.sprite);
		Assert.Equal(9f, fa.GetFrame());

		fa.StartAnimating(FramesAnimation.Direction.Reverse, true);
		Assert.Equal(frames[9], sr.sprite);
		Assert.True(RunUntil(() => fa.IsAnimatingFinished(), 1));
		Assert.Equal(frames[0], sr.sprite);
		fa.Devaluate();
		Assert.False(fa.IsAnimatingFinished());

		GameObject door = Obj("door");
		Texture2D[] textures = { new Texture2D(), new Texture2D(), new Texture2D() };
		for (int i = 0; i < textures.Length; i++)
			Host.AddResource("door/" + i, textures[i]);
		door.AddComponent<MeshRenderer>();
		FramesAnimationPlane plane = door.AddComponent<FramesAnimationPlane>();
		plane.framesFolder = "door";
		// With returnToStartOnFinish, the test expects a reverse run to end near its starting
		// frame (about 9 for the sprites) rather than on frame 0.
		fa.returnToStartOnFinish = plane.returnToStartOnFinish = true;
		Step();
		fa.StartAnimating(FramesAnimation.Direction.Reverse, true);
		plane.StartAnimating(FramesAnimationPlane.Direction.Reverse, true);
		Assert.True(RunUntil(() => fa.IsAnimatingFinished(), 1));
		Assert.InRange(fa.GetFrame(), 8, 10);
		Assert.True(plane.IsAnimatingFinished());
		Assert.InRange(plane.GetFrame(), 1, 3);
		Assert.NotEqual(textures[0], door.renderer.material.mainTexture);

		fa.SetSpeedMultiplier(2);
		// At double speed, two 0.02 s steps are expected to reach the end frame 8 of this range.
		fa.StartAnimating(6, 8);
		Run(0.04f);
		Assert.Equal(frames[8], sr.sprite);
		Assert.True(RunUntil(() => fa.IsAnimatingFinished(), 0.1f));
	}

	[Fact]
	public void AlphaFadesWaitOutTheirDelayAndAreScaledByMaxAlpha()
	{
		SpriteRenderer sr = Sprite(Obj("glow"));
		AlphaAnimation alpha = sr.gameObject.AddComponent<AlphaAnimation>();
		alpha.maxAlpha = 0.5f;
		Step();
		// The test reads this as a one-second fade after a half-second delay: alpha stays 0 at 0.4
		// s, and at 1.0 s it is halfway, 0.5 × maxAlpha 0.5 = 0.25.
		alpha.StartFadeIn(1, 0.5f);
		Run(0.4f);
		Assert.Equal(0f, sr.color.a);
		Run(0.6f);
		Assert.Equal(0.25f, sr.color.a, 2);
		Assert.True(RunUntil(() => alpha.IsAnimatingFinished(), 0.6f));
		Assert.Equal(0.5f, sr.color.a);

		// Fading in when already at maxAlpha is expected to start nothing.
		alpha.StartFadeIn(1);
		Assert.False(alpha.IsAnimating());
		alpha.StartFadeOut(0.5f);
		// A 0.5 s fade from 0.5 is expected at about 0.26 after 0.24 s, since 0.5 × (1 − 0.48) =
		// 0.26.
		Run(0.24f);
		Assert.InRange(sr.color.a, 0.24f, 0.28f);
		Assert.True(RunUntil(() => alpha.IsAnimatingFinished(), 0.4f));
		Assert.Equal(0f, sr.color.a);
	}

	[Fact]
	public void AnimationManagerFollowsOnlyTransientsFromItsStateAndChainsThem()
	{
		GameObject go = Obj("actor");
		FramesAnimation fa = Frames(go, "loop", 5);
		AudioSource sound = Sounds(go, 1)[0];
		Step();
		AManager manager = new AManager();
		// Each Begin/AddCommand/EndTransient group is run only when moving from the first named
		// state to the second.
		manager.BeginTransient();
		manager.AddCommand(new AManager.ACommand("hide", go));
		manager.EndTransient("", "idle");
		manager.BeginTransient();
		manager.AddCommand(new AManager.ACommand("show", go));
		manager.AddCommand(new AManager.ACommand("startF", fa, 0, 4, 2, 1, false));
		manager.AddCommand(new AManager.ACommand("startS", sound, fa, 3));
		manager.AddCommand(new AManager.ACommand("afterF", "rest"));
		manager.EndTransient("idle", "play");
		manager.EndTransient("play", "play");
		manager.BeginTransient();
		manager.AddCommand(new AManager.ACommand("afterT", 0.5f, "idle"));
		manager.EndTransient("play", "rest");
		manager.EndTransient("rest", "idle");

		// No transient leads from the empty start state to "rest", so the state stays empty.
		manager.StartAnimation("rest");
		Assert.Equal("", manager.GetActualAnimation());
		manager.StartAnimation("idle");
		Assert.False(go.GetComponent<SpriteRenderer>().enabled);
		manager.StartAnimation("play");
		Assert.True(go.GetComponent<SpriteRenderer>().enabled);

		int restarts = 0;
		bool played = false;
		// The loop stops as soon as the "afterF" command has switched the state to "rest"; 100
		// steps is only a bound.
		for (int i = 0; i < 100 && manager.GetActualAnimation() != "rest"; i++)
		{
			Step();
			if (fa.IsAnimatingFinished())
				restarts++;
			manager.Update();
			played |= sound.isPlaying;
		}
		Assert.Equal("rest", manager.GetActualAnimation());
		Assert.Equal(3, restarts);
		Assert.True(played);
		// The "afterT" delay of 0.5 s is 25 steps: after 24 the state is still "rest", and the
		// 25th switches it to "idle".
		for (int i = 0; i < 24; i++)
		{
			Step();
			manager.Update();
		}
		Assert.Equal("rest", manager.GetActualAnimation());
		Step();
		manager.Update();
		Assert.Equal("idle", manager.GetActualAnimation());

		Clip(go, "swing", 0.5f);
		manager.BeginTransient();
		manager.AddCommand(new AManager.ACommand("stopS", sound));
		manager.AddCommand(new AManager.ACommand("startF", fa, -1, true));
		manager.AddCommand(new AManager.ACommand("startA", go.GetComponent<Animation>(), "swing", false));
		manager.AddCommand(new AManager.ACommand("afterA", "idle"));
		manager.EndTransient("idle", "swing");
		manager.BeginTransient();
		// An empty transient is registered so that "afterA" may move from "swing" to "idle".
		manager.EndTransient("swing", "idle");
		sound.Play();
		manager.StartAnimation("swing");
		// Twenty steps are 0.4 s, short of the 0.5 s clip, so "swing" must still hold.
		for (int i = 0; i < 20; i++)
		{
			Step();
			manager.Update();
			Assert.False(sound.isPlaying);
			Assert.Equal(FramesAnimation.Direction.Reverse, fa.GetDirection());
		}
		Assert.Equal("swing", manager.GetActualAnimation());
		Assert.True(RunUntil(() => { manager.Update(); return manager.GetActualAnimation() == "idle"; }, 0.2f));
	}

	[Fact]
	public void StatesAreEmptyUntilSetAndSoundsAreTakenInTheOrderAdded()
	{
		// A key never set reads back as the empty string.
		Assert.Equal(string.Empty, StateManager.GetState("test:never"));
		StateManager.SetState("test:set", "yes");
		Assert.Equal("yes", StateManager.GetState("test:set"));

		AudioSource[] sounds = Sounds(Obj("sounds"), 3);
		// Index 2 is expected to give the third AudioSource added to the object.
		Assert.Same(sounds[2], SoundInAnimation.GetByIndex(Find("sounds"), 2));
	}
}
