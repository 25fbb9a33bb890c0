/*
 * Runs the spider in one room. `runSpider` starts a run-in that slides the spider's parent object
 * from a start marker to a brake marker, then eases it to its original scene position. Once the
 * break animation ends, the spider reacts each frame to the player character coming near, to
 * cursor hover and to dropped items. The third eaten item leads to an explosion and a door-handle
 * state change. Animation is table-driven: `CreateAnimationTransients` fills `aManagerSpider` with
 * named command lists that are chained by name, and `Update` polls the current animation name to
 * advance its own `state`. It shares the keys "room1:spider" and "bulbboy:spider" with other code
 * through `StateManager`.
 */
using UnityEngine;

public class Room1Spider : MonoBehaviour
{
	/// <summary>
	/// Phases of `Update`: the run-in goes WaitRunning, Running, Breaking, AngryFirst and then
	/// Alive. Alive and Bulgot alternate for each eaten item until the third, which goes to
	/// BulgotEnd and then Exploded.
	/// </summary>
	public enum State
	{
		Wait,
		WaitRunning,
		Running,
		Breaking,
		AngryFirst,
		Alive,
		Bulgot,
		BulgotEnd,
		Exploded
	}

	/// <summary>
	/// Sprites passed to `Room1RobalDrop.StartDrop` by `StartDroppin`, one per item name.
	/// </summary>
	public Sprite dropFlySprite;
	public Sprite dropCentipedeSprite;
	public Sprite dropBeetleSprite;

	/// <summary>
	/// Holds every named animation built in `CreateAnimationTransients` and is ticked once per
	/// frame at the end of `Update`.
	/// </summary>
	AManager aManagerSpider=new AManager();

	GameObject spiderParentObject;

	/// <summary>
	/// Seconds accumulated in `SpiderLogic` for the once-per-second blink roll; zeroed when the
	/// angry reaction ends.
	/// </summary>
	float time;
	/// <summary>
	/// The value -1 marks that no smile sequence is running. `smiletime` counts down the sequence
	/// and `smileblinktime` wraps every second for the repeat-smile roll.
	/// </summary>
	float smileblinktime=-1f;
	float smiletime=-1f;

	GameObject spiderExplosion;
	/// <summary>
	/// Set by `EndDrop` and cleared in the Alive phase once the eat animation has moved on. While
	/// set, further `EndDrop` calls are ignored.
	/// </summary>
	public bool endOfEat;
	State state;
	/// <summary>
	/// Counts completed eats. Its value before each eat picks "eat" (0 or 1) or "eat1" (2), it
	/// reaches 3 after the last one, and it sets the smile length.
	/// </summary>
	int eatenRobalsCounter;

	FramesAnimation faBulgotEnd;
	FramesAnimation faBulgot;

	/// <summary>
	/// The run-in's three points. `positionStop` is wherever the parent sits in the scene when
	/// `Start` runs.
	/// </summary>
	Vector3 positionStart;
	Vector3 positionBreaking;
	Vector3 positionStop;
	/// <summary>
	/// Fraction from 0 to 1 of the current movement leg; reset to 0 at each leg change.
	/// </summary>
	float actionProgress;
	float waitRunningTimer;

	AudioSource[] asources;
	/// <summary>
	/// The first `angrySpider` call stays silent; later calls play `asources[0]`.
	/// </summary>
	bool angryfired;
	bool smilefired;

	/// <summary>
	/// `CreateAnimationTransients` must run before the first `StartAnimation("idle")` so the idle
	/// entries exist.
	/// </summary>
	void Start()
	{
		CreateAnimationTransients();
		aManagerSpider.StartAnimation("idle");
		StateManager.SetState("room1:spider","idle");
		FramesAnimation.GetByName(gameObject,"idle").animationSpeed=25f;
		spiderExplosion=GameObject.Find("pajak_eksplozja_01");
		faBulgotEnd=FramesAnimation.GetByName(gameObject,"bulgoczeend");
		faBulgot=FramesAnimation.GetByName(gameObject,"bulgocze");
		spiderParentObject=GameObject.Find("Spider");
		positionStart=GameObject.Find("HelperRunStart").transform.position;
		positionBreaking=GameObject.Find("HelperRunBreaking").transform.position;
		// Read before the next line moves the parent, so the scene placement becomes the end point
		// of the braking leg.
		positionStop=spiderParentObject.transform.position;
		spiderParentObject.transform.position=positionStart;
		asources=GameObject.Find("SpiderSounds").GetComponents<AudioSource>();
	}

	/// <summary>
	/// Each block opens with `BeginTransient` and queues commands. It then closes with one or more
	/// `EndTransient(from, to)` calls that register the same list for entering `to` after `from`.
	/// "afterF" names the animation chained when the frames finish, and "afterT" chains after the
	/// given seconds. A transition that no call registers has no list here.
	/// </summary>
	void CreateAnimationTransients()
	{
		GameObject body=GameObject.Find("pajak_default_00000");
		GameObject eyes=GameObject.Find("pajak_default2_oczy_00000");
		GameObject angryEyes=GameObject.Find("pajak_zly_oczy_00000");
		GameObject explosion=GameObject.Find("pajak_eksplozja_01");
		GameObject bubble=GameObject.Find("pajak_dymek_00015");
		GameObject sounds=GameObject.Find("SpiderSounds");
		AlphaAnimation robal1=GameObject.Find("robal1").GetComponent<AlphaAnimation>();
		AlphaAnimation robal2=GameObject.Find("robal2").GetComponent<AlphaAnimation>();
		AlphaAnimation robal3=GameObject.Find("robal3").GetComponent<AlphaAnimation>();

		// idle
		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("hide",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("show",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"eat"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"attack"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"idle"),1,true,1f));
		aManagerSpider.AddCommand(new AManager.ACommand("startA",eyes.GetComponent<Animation>(),"spider_eyes",false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","idle"));
		aManagerSpider.EndTransient("","idle");
		aManagerSpider.EndTransient("angry_return","idle");
		aManagerSpider.EndTransient("idle","idle");
		aManagerSpider.EndTransient("eat1","idle");
		aManagerSpider.EndTransient("eat","idle");
		aManagerSpider.EndTransient("bulgoczereturn","idle");
		aManagerSpider.EndTransient("breakingend","idle");

		// idle blink
		aManagerSpider.BeginTransient();
		// Only reachable from idle. The way back uses the short idle_blink-to-idle block near the
		// end, not the full idle reset above.
		aManagerSpider.AddCommand(new AManager.ACommand("startF",eyes.GetComponent<FramesAnimation>(),false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"idle"),true));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","idle"));
		aManagerSpider.EndTransient("idle","idle_blink");

		// running
		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("hide",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("hide",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"idle"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"running"),true));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","running"));
		aManagerSpider.EndTransient("idle","running");

		// breaking
		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("hide",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("hide",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"running"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"attack"),0,12,1,1,false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","breaking2"));
		aManagerSpider.EndTransient("running","breaking");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"attack"),12,18,1,1,false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","breaking3"));
		aManagerSpider.EndTransient("breaking","breaking2");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"attack"),18,12,1,1,false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","breaking4"));
		aManagerSpider.EndTransient("breaking2","breaking3");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"attack"),12,18,1,1,false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","breaking5"));
		aManagerSpider.EndTransient("breaking3","breaking4");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"attack"),18,12,1,1,false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","breaking6"));
		aManagerSpider.EndTransient("breaking4","breaking5");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"attack"),12,18,1,1,false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","breaking7"));
		aManagerSpider.EndTransient("breaking5","breaking6");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"attack"),18,12,1,1,false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","breakingend"));
		aManagerSpider.EndTransient("breaking6","breaking7");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"attack"),18,24,1,1,false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","idle"));
		aManagerSpider.EndTransient("breaking7","breakingend");

		// explosion
		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("hide",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("hide",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("hide",body));
		aManagerSpider.AddCommand(new AManager.ACommand("show",explosion));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(explosion,"Explosion"),false));
		aManagerSpider.EndTransient("idle","explosion");
		aManagerSpider.EndTransient("bulgoczeend","explosion");

		// eat
		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"idle"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"angry"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("hide",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"eat"),0,2,12,1,true));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","eatwait"));
		aManagerSpider.EndTransient("idle","eat");
		aManagerSpider.EndTransient("idle_blink","eat");
		aManagerSpider.EndTransient("eat","eat");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("hide",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("show",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"eat"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"bulgocze"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"idle"),1,true,1f));
		aManagerSpider.AddCommand(new AManager.ACommand("startA",eyes.GetComponent<Animation>(),"spider_eyes",false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterT",1f,"bulgocze"));
		aManagerSpider.EndTransient("eat","eatwait");

		// eat1 (last bug)
		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"idle"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"angry"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"bulgocze"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("hide",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"eat"),0,2,12,1,true));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","eat1wait"));
		aManagerSpider.EndTransient("idle","eat1");
		aManagerSpider.EndTransient("idle_blink","eat1");
		aManagerSpider.EndTransient("eat","eat1");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("hide",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("show",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"eat"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"bulgocze"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"idle"),1,true,1f));
		aManagerSpider.AddCommand(new AManager.ACommand("startA",eyes.GetComponent<Animation>(),"spider_eyes",false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterT",1f,"lastbulgocze"));
		aManagerSpider.EndTransient("eat1","eat1wait");

		// bulgocze
		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("hide",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("hide",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"idle"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"eat"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"bulgocze"),1,false,1f));
		// Ties sound index 3 of "SpiderSounds" to the bulgocze frames at offset 0.
		aManagerSpider.AddCommand(new AManager.ACommand("startS",SoundInAnimation.GetByIndex(sounds,3),FramesAnimation.GetByName(body,"bulgocze"),0f));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","bulgoczereturn"));
		aManagerSpider.EndTransient("eatwait","bulgocze");
		aManagerSpider.EndTransient("idle","bulgocze");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("hide",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("hide",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"bulgocze"),-1,false,1f));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","idle"));
		aManagerSpider.EndTransient("bulgocze","bulgoczereturn");

		// last bulgocze
		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("hide",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("hide",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"idle"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"eat"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"bulgocze"),1,false,1f));
		aManagerSpider.AddCommand(new AManager.ACommand("startS",SoundInAnimation.GetByIndex(sounds,3),FramesAnimation.GetByName(body,"bulgocze"),0f));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","lastbulgoczereturn"));
		aManagerSpider.EndTransient("eat1wait","lastbulgocze");
		aManagerSpider.EndTransient("bulgoczereturn","lastbulgocze");
		aManagerSpider.EndTransient("idle","lastbulgocze");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("hide",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("hide",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"bulgocze"),-1,false,1f));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","lastbulgoczereturnwait"));
		aManagerSpider.EndTransient("lastbulgocze","lastbulgoczereturn");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("hide",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("show",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"eat"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"bulgocze"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"idle"),1,true,1f));
		aManagerSpider.AddCommand(new AManager.ACommand("startA",eyes.GetComponent<Animation>(),"spider_eyes",false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterT",1f,"bulgoczeend"));
		aManagerSpider.EndTransient("lastbulgoczereturn","lastbulgoczereturnwait");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("hide",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("hide",eyes));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"bulgocze"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"idle"),false));
		// Sound index 2 goes with bulgoczeend.
		aManagerSpider.AddCommand(new AManager.ACommand("startS",SoundInAnimation.GetByIndex(sounds,2),FramesAnimation.GetByName(body,"bulgoczeend"),0f));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"bulgoczeend"),1,false,1f));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","explosion"));
		aManagerSpider.EndTransient("lastbulgoczereturnwait","bulgoczeend");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("startF",body.GetComponent<FramesAnimation>(),true));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","idle"));
		aManagerSpider.EndTransient("idle_blink","idle");

		// angry
		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("show",angryEyes));
		aManagerSpider.AddCommand(new AManager.ACommand("hide",eyes));
		// `StartDroppin` lowers `maxAlpha` on these same `AlphaAnimation` components once an item
		// is dropped.
		aManagerSpider.AddCommand(new AManager.ACommand("alphaIn",robal1,0.2f,1.2f));
		aManagerSpider.AddCommand(new AManager.ACommand("alphaIn",robal2,0.2f,1.2f));
		aManagerSpider.AddCommand(new AManager.ACommand("alphaIn",robal3,0.2f,1.2f));
		aManagerSpider.AddCommand(new AManager.ACommand("stopF",FramesAnimation.GetByName(body,"idle"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"angry"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(angryEyes,"angry_eyes"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(bubble,"dymek"),false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","angry_thrill"));
		aManagerSpider.EndTransient("idle","angry");
		aManagerSpider.EndTransient("idle_blink","angry");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"angry"),7,9,18,1,false));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(bubble,"dymek"),10,15,9,1,false));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","angry_return"));
		aManagerSpider.EndTransient("angry","angry_thrill");
		aManagerSpider.EndTransient("angry_thrill","angry_thrill");

		aManagerSpider.BeginTransient();
		aManagerSpider.AddCommand(new AManager.ACommand("alphaOut",robal1,0.2f,0.5f));
		aManagerSpider.AddCommand(new AManager.ACommand("alphaOut",robal2,0.2f,0.5f));
		aManagerSpider.AddCommand(new AManager.ACommand("alphaOut",robal3,0.2f,0.5f));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(body,"angry"),-1,false,1f));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(angryEyes,"angry_eyes"),-1,false,1f));
		aManagerSpider.AddCommand(new AManager.ACommand("startF",FramesAnimation.GetByName(bubble,"dymek"),-1,false,1f));
		aManagerSpider.AddCommand(new AManager.ACommand("afterF","idle"));
		aManagerSpider.EndTransient("angry_thrill","angry_return");
	}

	public void angrySpider()
	{
		aManagerSpider.StartAnimation("angry");
		if(angryfired)
		{
			asources[0].volume=0.45f;
			asources[0].Play();
		}
		angryfired=true;
	}

	/// <summary>
	/// Starts the run-in. `Update` waits 0.5 s in WaitRunning before moving, and it only advances
	/// while `Room1` is in its Main state.
	/// </summary>
	public void runSpider()
	{
		actionProgress=0f;
		state=State.WaitRunning;
		aManagerSpider.StartAnimation("running");
	}

	/// <summary>
	/// Called only in the Alive phase. The first check triggers the angry reaction. The second
	/// rolls idle blinks. The third releases "room1:spider" back to idle once the angry chain has
	/// returned to idle.
	/// </summary>
	void SpiderLogic()
	{
		time+=Time.deltaTime;

		string spiderState=StateManager.GetState("room1:spider");
		string bulbboyState=StateManager.GetState("bulbboy:spider");
		Vector2 bulbboyPosition=Globals.GetBulbBoy().GetPosition2D();

		// Needs spider "idle", player "normal", a player animation other than fearfirst, and a 2D
		// distance under 4.5. Setting both keys stops a retrigger next frame. This code never
		// resets "bulbboy:spider" to "normal".
		if(spiderState=="idle" && bulbboyState=="normal" && Globals.GetBulbBoy().aManager.GetActualAnimation()!="fearfirst" && Vector2.Distance(bulbboyPosition,transform.position)<4.5f)
		{
			angrySpider();
			StateManager.SetState("bulbboy:spider","fear");
			StateManager.SetState("room1:spider","angry");
			Globals.GetBulbBoy().SetTargetObject(null);
			Debug.Log("play 0 !!!");
			Globals.GetBulbBoy().asFear[0].Play();
		}

		InputManager input=Globals.GetInputManager();
		// Subtracting 1 keeps the remainder: 1.3 becomes 0.3. Time keeps growing during other
		// animations, so a return to idle with time 3.2 rolls on three consecutive frames. The
		// roll is suppressed while an item or broom cursor is held.
		if(aManagerSpider.GetActualAnimation()=="idle" && input.GetCursorTag()!="usefly" && input.GetCursorTag()!="usecentipede" && input.GetCursorTag()!="usebeetle" && input.GetCursorTag()!="usebroom" && time>1f && aManagerSpider.GetActualAnimation()!="idle_blink")
		{
			time-=1f;
			// Range(0,100) gives 0 to 99, so values below 12 give a 12% chance per roll.
			if(UnityEngine.Random.Range(0,100)<12)
				aManagerSpider.StartAnimation("idle_blink");
		}

		if(spiderState=="angry" && aManagerSpider.GetActualAnimation()=="idle")
		{
			time=0f;
			StateManager.SetState("room1:spider","idle");
		}
	}

	/// <summary>
	/// Compares cursor and spider with z dropped and a radius of 1.25. A click while hovering sets
	/// the spider as the player's target, and the cursor tag is set every hovered frame.
	/// </summary>
	void CursorUpdate()
	{
		Vector3 spiderPosition=transform.position;
		spiderPosition.z=0f;
		Vector3 cursorPosition=Globals.GetInputManager().GetCursorPosition();
		cursorPosition.z=0f;

		if(Vector3.Distance(spiderPosition,cursorPosition)<1.25f)
		{
			if(Globals.GetInputManager().Click())
				Globals.GetBulbBoy().SetTargetObject(gameObject);
			Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Over,"spider");
		}
	}

	/// <summary>
	/// The counter values 0 and 1 start "eat" and 2 starts "eat1". Any other value starts nothing
	/// but still sets `endOfEat`. The flag is consumed only in the Alive phase, which increments
	/// the counter.
	/// </summary>
	public void EndDrop()
	{
		if(endOfEat)
			return;

		Debug.Log("eatenRobalsCounter:"+eatenRobalsCounter);
		if(eatenRobalsCounter==0)
		{
			aManagerSpider.StartAnimation("eat");
			asources[1].Play();
		}
		else if(eatenRobalsCounter==1)
		{
			aManagerSpider.StartAnimation("eat");
			asources[1].Play();
		}
		else if(eatenRobalsCounter==2)
		{
			aManagerSpider.StartAnimation("eat1");
			asources[1].Play();
		}
		endOfEat=true;
	}

	/// <summary>
	/// Starts the drop with the matching sprite and caps that item's `robal` alpha at 0.3. An
	/// unknown name does nothing.
	/// </summary>
	public void StartDroppin(string what)
	{
		float maxAlpha=0.3f;
		switch(what)
		{
			case "fly":
				GameObject.Find("RobalToDrop").GetComponent<Room1RobalDrop>().StartDrop(dropFlySprite);
				GameObject.Find("robal1").GetComponent<AlphaAnimation>().maxAlpha=maxAlpha;
				break;
			case "beetle":
				GameObject.Find("RobalToDrop").GetComponent<Room1RobalDrop>().StartDrop(dropBeetleSprite);
				GameObject.Find("robal2").GetComponent<AlphaAnimation>().maxAlpha=maxAlpha;
				break;
			case "centipede":
				GameObject.Find("RobalToDrop").GetComponent<Room1RobalDrop>().StartDrop(dropCentipedeSprite);
				GameObject.Find("robal3").GetComponent<AlphaAnimation>().maxAlpha=maxAlpha;
				break;
		}
	}

	void Update()
	{
		// Returning here also skips `aManagerSpider.Update`, so the spider's animation and all
		// timers pause outside the Main state.
		if(Room1.GetState()!=Room1.State.Main)
			return;

		switch(state)
		{
			case State.Wait:
				waitRunningTimer=0f;
				break;

			case State.WaitRunning:
				waitRunningTimer+=Time.deltaTime;
				if(waitRunningTimer>0.5f)
					state=State.Running;
				break;

			case State.Running:
				// A 0.4 s linear leg. At a deltaTime of 0.02 each frame adds 0.05, so it arrives
				// after 20 frames. Clamping lands the position exactly on `positionBreaking`.
				actionProgress+=Time.deltaTime/0.4f;
				actionProgress=Mathf.Clamp01(actionProgress);
				spiderParentObject.transform.position=positionStart+(positionBreaking-positionStart)*actionProgress;
				if(actionProgress>=1f)
				{
					actionProgress=0f;
					state=State.Breaking;
					aManagerSpider.StartAnimation("breaking");
					Globals.GetBulbBoy().startRunAwayFirst();
					asources[0].Play();
				}
				break;

			case State.Breaking:
				// A 0.16 s leg eased with iTween's easeOutQuad. At a progress of 0.5 the parent
				// has covered 0.75 of the distance to `positionStop`.
				actionProgress+=Time.deltaTime/0.16f;
				actionProgress=Mathf.Clamp01(actionProgress);
				spiderParentObject.transform.position=positionBreaking+(positionStop-positionBreaking)*iTween.easeOutQuad(0f,1f,actionProgress);
				if(actionProgress>=1f)
				{
					actionProgress=0f;
					state=State.AngryFirst;
				}
				break;

			case State.AngryFirst:
				// Waits for the attack frames that the breaking chain drives. The lookup repeats
				// every frame while in this phase.
				if(FramesAnimation.GetByName(GameObject.Find("pajak_default_00000"),"attack").IsAnimatingFinished())
					state=State.Alive;
				break;

			case State.Alive:
				CursorUpdate();
				// Waits until the animation has left eat or eat1 so that the counter changes only
				// once the eat frames are done. The third completion opens the handle and sets
				// "dead", which ends the proximity check in `SpiderLogic`.
				if(endOfEat && aManagerSpider.GetActualAnimation()!="eat1" && aManagerSpider.GetActualAnimation()!="eat")
				{
					endOfEat=false;
					eatenRobalsCounter++;
					if(eatenRobalsCounter>=3)
					{
						state=State.BulgotEnd;
						GameObject.Find("Klamka").GetComponent<Room1Klamka>().SetState(Room1Klamka.State.OpenSecond);
						StateManager.SetState("room1:spider","dead");
					}
					else
						state=State.Bulgot;
				}
				SpiderLogic();
				break;

			case State.Bulgot:
				// Eatwait and bulgocze carry their own names, so this waits for the full chain
				// back to idle.
				if(aManagerSpider.GetActualAnimation()=="idle")
					state=State.Alive;
				break;

			case State.BulgotEnd:
				// Frame numbers above 2 of the explosion end the encounter and close the
				// feed-spider hint.
				if(FramesAnimation.GetByName(spiderExplosion,"Explosion").GetFrame()>2f)
				{
					state=State.Exploded;
					DreamHintSystemManager.CloseHint("dhs:feedspider");
				}
				break;

			case State.Exploded:
				break;
		}

		// Starts a smile sequence whenever bulgocze frames animate and none is running. It lasts
		// 1.2 s for the first two items and 6 s for the last, when the counter is already 3
		// because it rose on leaving eat1.
		if(smiletime==-1f && faBulgot.animating)
		{
			smileblinktime=0f;
			if(eatenRobalsCounter<3)
				smiletime=1.2f;
			else
				smiletime=6f;
			Globals.GetBulbBoy().aManager.StartAnimation("smile");
		}
		if(smiletime>=0f)
		{
			smiletime-=Time.deltaTime;
			smileblinktime+=Time.deltaTime;

			// In the 6 s run this plays the success sound once, 4.5 s in.
			if(eatenRobalsCounter>=3 && smiletime<1.5f && !smilefired)
			{
				Globals.GetBulbBoy().asSuccess[0].Play();
				smilefired=true;
			}

			// Each full second there is a 40% chance of replaying the player's smile.
			if(smileblinktime>=1f)
			{
				smileblinktime-=1f;
				if(UnityEngine.Random.Range(0,100)<40)
					Globals.GetBulbBoy().aManager.StartAnimation("smile");
			}

			if(smiletime<0)
			{
	 			smiletime=-1;
				Globals.GetBulbBoy().aManager.StartAnimation("idle");
			}
		}

		// Ticked after all of this frame's `StartAnimation` calls.
		aManagerSpider.Update();
	}
}
