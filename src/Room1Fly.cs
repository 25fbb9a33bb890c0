/*
 * Drives a fly that the lamp electrocutes, which then falls, smokes and can be picked up. Start
 * registers an AManager transition set over idle, electric, fall, dead and take, and Update ticks
 * it each frame after the cursor and lamp checks. When checkLamp is set and the lamp reports on,
 * the fly switches to electric, the cable spark is hidden and disabled, and BulbBoy is sent to
 * electroreturn. The burn glow follows the electric frames and then fades over 0.6 s.
 */
using UnityEngine;

public class Room1Fly : MonoBehaviour {
	public AManager aManager = new AManager();

	public bool checkLamp = false;
	public GameObject lamp;
	private Room1Lamp sLamp;
	private FramesAnimation sAnimFly;
	private FramesAnimation sAnimElectric;
	private Vector3 pos;
	private float time = 0;
	private SpriteRenderer spriteRenderer;
	public Sprite flyDead;
	private float fallProgress = -1;
	public GameObject lightBurnObject;
	private Light2D lightBurn;
	private FramesAnimation burnAnimaton;
	private float burnTime = 0;
	private BulbBoy bb;
	private Color color;
	private SpriteVLS spriteVLS;
	private AudioSource asDie, asDrop;
	private bool dropPlayed = false;

	// Use this for initialization
	void Start () {
		lightBurn = lightBurnObject.GetComponent<Light2D>();
		lightBurn.LightRadius = 0;
		spriteVLS = GetComponent<SpriteVLS>();
		// Same frames animation as sAnimElectric; its animating flag drives the burn glow in
		// Update.
		burnAnimaton = FramesAnimation.GetByName(gameObject, "electric");
		CreateAnimationTransients();
		aManager.StartAnimation("idle");
		sLamp = lamp.GetComponent<Room1Lamp>();
		sAnimFly = FramesAnimation.GetByName (gameObject, "lata");
		sAnimElectric = FramesAnimation.GetByName(gameObject, "electric");
		spriteRenderer = GetComponent<SpriteRenderer>();
		bb = GameObject.Find("BulbBoy").GetComponent<BulbBoy>();
		AudioSource[] a = GetComponents<AudioSource>();
		Debug.Log("PLAY " + a.Length);
		// Needs at least three AudioSource components: index 1 is the death sound and index 2 the
		// drop sound, while the one GetComponent returns is disabled on death.
		asDie = a[1];
		asDrop = a[2];
	}

	private void CreateAnimationTransients() {
		// Commands added between BeginTransient and the EndTransient calls are tied to every
		// from/to pair passed, so this idle block serves both string.Empty and idle as the source.
		aManager.BeginTransient();
			aManager.AddCommand(new AManager.ACommand("hide", GameObject.Find("mucha_spalona_dymek_1")));
			aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(gameObject, "lata"), 1, true, 1f));
			aManager.AddCommand(new AManager.ACommand("startA", gameObject.GetComponent<Animation>(), "flyfly", true));
			aManager.AddCommand(new AManager.ACommand("afterA", "idle"));
		aManager.EndTransient(string.Empty, "idle");
		aManager.EndTransient("idle", "idle");
		
		aManager.BeginTransient();
			aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(gameObject, "lata"), false));
			aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(gameObject, "electric"), 0, 3, 10, 1, false));
			// The afterF and afterA entries name a follow-on animation, linking the blocks as
			// idle, electric, fall, dead.
			aManager.AddCommand(new AManager.ACommand("afterF", "fall"));
		aManager.EndTransient("idle", "electric");
		aManager.EndTransient("electric", "electric");
		
		aManager.BeginTransient();
			aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(gameObject, "electric"), false));
			aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(gameObject, "electric"), flyDead));
			aManager.AddCommand(new AManager.ACommand("startA", gameObject.GetComponent<Animation>(), "flyfall", false));
			aManager.AddCommand(new AManager.ACommand("afterF", "dead"));
		aManager.EndTransient("electric", "fall");
		
		aManager.BeginTransient();
			aManager.AddCommand(new AManager.ACommand("show", GameObject.Find("mucha_spalona_dymek_1")));
			aManager.AddCommand(new AManager.ACommand("alphaIn", GameObject.Find("mucha_spalona_dymek_1").GetComponent<AlphaAnimation>(), 1f, 1f));
			aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("mucha_spalona_dymek_1"), "smoke"), 1, true, 1f));
		aManager.EndTransient("fall", "dead");
		
		aManager.BeginTransient();
			aManager.AddCommand(new AManager.ACommand("hide", GameObject.Find("mucha_spalona_dymek_1")));
			aManager.AddCommand(new AManager.ACommand("hide", gameObject));
		aManager.EndTransient("dead", "take");
	}
	
	private void CursorUpdate() {
		Vector3 p = transform.position;
		p.z = 0;
		Vector3 c = Globals.GetInputManager().GetCursorPosition();
		c.z = 0;

		// Only while the fly is not in the inventory. A dead fly within 0.75 shows a take cursor,
		// and a click sends BulbBoy to it. A live idle fly within 2.0 shows the take cursor, and a
		// click makes BulbBoy Take("nothing") only when the spider state is normal and BulbBoy is
		// resting, sleeping or walking.
		if (StateManager.GetState("inventory:fly") == "0") {
			if (aManager.GetActualAnimation() == "dead") {
				if (Vector3.Distance(p, c) < 0.75f) {
					Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Take, "flydead");
					if (Globals.GetInputManager().Click()) {
						GameObject.Find ("BulbBoy").GetComponent<BulbBoy>().SetTargetObject(gameObject);
					}
				}
			} else if (aManager.GetActualAnimation() == "idle") {
				if (Vector3.Distance(p,c) < 2.0f) {
					if (bb.aManager.GetActualAnimation () != "electro") {
						if (Globals.GetInputManager().Click() && StateManager.GetState("bulbboy:spider") == "normal") {
							if (bb.aManager.GetActualAnimation () == "idle" || bb.aManager.GetActualAnimation () == "blink" ||bb.aManager.GetActualAnimation () == "walk"
							    || bb.aManager.GetActualAnimation () == "idlesleepstart" || bb.aManager.GetActualAnimation() == "idlesleep1" ||  bb.aManager.GetActualAnimation() == "idlesleep2") {
								GameObject.Find ("BulbBoy").GetComponent<BulbBoy>().Take("nothing");
							}
						}
						Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Take, "flyfly");
					}
					
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Returning here also skips aManager.Update, so the fly's animations pause in the
		// under-bed, drawer and title views.
		if (Room1.GetState() == Room1.State.UnderBed || Room1.GetState() == Room1.State.Drawer || Room1.GetState() == Room1.State.Title) return;
		CursorUpdate ();
		// checkLamp is cleared on the first frame the lamp is on, so this electrocution block runs
		// once.
		if(checkLamp) {
			if(sLamp.GetState()) {
				checkLamp = false;
				aManager.StartAnimation("electric");
				spriteRenderer.color = Color.white;
				GetComponent<AudioSource>().enabled = false;
				asDie.Play();
				DreamHintSystemManager.CloseHint("dhs:cablefly");
				GameObject.Find ("kabel_prad01").GetComponent<Room1Electrocity>().HideElectric();
				GameObject.Find ("kabel_prad01").GetComponent<Room1Electrocity>().active = false;
				bb.aManager.StartAnimation("electroreturn");
			}
		}
		// While burning, the radius flickers from 0.3 to 0.9, and the sprite is tinted by radius
		// times light colour at full alpha, with SpriteVLS off. Afterwards fallProgress fades from
		// 1 to 0 over 0.6 s; halfway through, the radius is 0.6. Then SpriteVLS takes over again.
		color = Color.black;
		if(burnAnimaton.animating) {
			burnTime += Time.deltaTime;
			lightBurn.LightRadius = Random.Range(0.3f, 0.9f);
			spriteVLS.enabled = false;
			color = lightBurn.LightRadius * lightBurn.LightColor;
			color.a = 1;
			spriteRenderer.color = color;
			fallProgress = 1;
		} else if(fallProgress > 0) {
			fallProgress -= Time.deltaTime / 0.6f;
			fallProgress = Mathf.Clamp01(fallProgress);
			lightBurn.LightRadius = 1.2f * fallProgress;
			color = lightBurn.LightRadius * lightBurn.LightColor;
			color.a = 1;
			spriteRenderer.color = color;
		} else {
			spriteVLS.ClearAvgColor();
			spriteVLS.enabled = true;
			lightBurn.LightRadius = 0;
		}
		// fallProgress starts at -1 and reaches exactly 0 only through the clamp after a burn, so
		// the drop sound plays once, at the end of the fade.
		if(!dropPlayed && fallProgress == 0) {
			asDrop.Play();
			dropPlayed = true;
		}
		aManager.Update();
	}

}
