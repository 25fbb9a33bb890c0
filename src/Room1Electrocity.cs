/*
 * Animates sparks on a cable. While on, it swaps random sprite frames and light radii every 0.05 s
 * and pulses BulbBoy's light and shadow radii. While off, it sometimes flashes a short spark with
 * a sound, and a click near the cable sends BulbBoy to it. ShowElectric saves the BulbBoy radii
 * that HideElectric restores. The on state ends itself once BulbBoy's animation is neither
 * "electro" nor "takeelectro".
 */
using UnityEngine;

public class Room1Electrocity : MonoBehaviour {
	
	public Sprite []frames;
	public Light2D light;
	public GameObject bbLightObject;
	public GameObject bbShadowObject;
	private Light2D bbLight;
	private Light2D bbShadow;
	/// <summary>
	/// Base radii captured by ShowElectric; the on state adds a random offset to them each frame,
	/// and HideElectric writes them back.
	/// </summary>
	private float orginalLightRadius;
	private float orginalShadowRadius;
	private SpriteRenderer sp;
	private float time;
	private float timeElectric;
	/// <summary>
	/// Seconds left in an idle spark flash; while above zero it replaces the once-per-second roll.
	/// </summary>
	private float timeElectricShow;
	public enum State { TurnOn, TurnOff };
	private State state = State.TurnOff;
	public bool active = true;
	private AudioSource[] asShorts;
	private AudioSource asElectricShock;

	// Use this for initialization
	void Start () {
		sp = GetComponent<SpriteRenderer>();
		light.LightRadius = 0;
		gameObject.GetComponent<SpriteRenderer>().enabled = false;
		bbLight = bbLightObject.GetComponent<Light2D>();
		bbShadow = bbShadowObject.GetComponent<Light2D>();
		asShorts = GetComponents<AudioSource>();
		asElectricShock = GameObject.Find("BulbBoyHurtSound").GetComponent<AudioSource>();
	}

	public void ShowElectric() {
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		orginalLightRadius = bbLight.LightRadius;
		orginalShadowRadius = bbShadow.LightRadius;
		state = State.TurnOn;
		asElectricShock.Play();
	}

	public void HideElectric() {
		gameObject.GetComponent<SpriteRenderer>().enabled = false;
		bbLight.LightRadius = orginalLightRadius;
		bbShadow.LightRadius = orginalShadowRadius;
		state = State.TurnOff;
		light.LightRadius = 0;
		asElectricShock.Stop();
	}

	void playShort() {
		int i = Random.Range (0, 1);
		asShorts [i].pitch = Random.Range (0.8f, 1.2f);
		asShorts [i].Play ();
	}

	// Update is called once per frame
	void Update () {
		if (Room1.GetState () != Room1.State.Main) return;
		Vector3 p = transform.position;
		p.z = 0;
		Vector3 c = Globals.GetInputManager().GetCursorPosition();
		c.z = 0;

		switch (state) {
		case State.TurnOn:
				time += Time.deltaTime;
				// Subtracting instead of zeroing keeps the leftover time, so frames change every
				// 0.05 s on average at any frame rate.
				if (time > 0.05f) {
						time -= 0.05f;
						sp.sprite = frames[Random.Range(0, frames.Length)];
						light.LightRadius = Random.Range(1.2f, 1.5f);
				}
				if(GameObject.Find ("BulbBoy").GetComponent<BulbBoy>().aManager.GetActualAnimation () != "electro" 
				   && GameObject.Find ("BulbBoy").GetComponent<BulbBoy>().aManager.GetActualAnimation () != "takeelectro") { HideElectric (); break; }
				// The offset of 0.25 to 5 is added to the saved base and not to the current
				// radius, so the glow flickers without drifting upward.
				float dif = Random.Range (0.25f, 5f);
				bbLight.LightRadius = orginalLightRadius + dif;
				bbShadow.LightRadius = orginalShadowRadius + dif;
				timeElectric = 0;
				if(!asShorts[0].isPlaying && !asShorts[1].isPlaying) {
				}
				break;
			case State.TurnOff:
				if(timeElectricShow > 0) {
					sp.sprite = frames[Random.Range(0, frames.Length)];
					light.LightRadius = Random.Range(0.25f, 1.5f);
					timeElectricShow -= Time.deltaTime;
					if(timeElectricShow <= 0) {
						sp.enabled = false;
						light.LightRadius = 0;
					}
				} else {
					timeElectric += Time.deltaTime;
					// Rolls once per accumulated second; Random.Range(0, 100) < 10 hits 10 of 100
					// integers, so a spark shows about every ten seconds on average.
					if(timeElectric > 1) {
						timeElectric -= 1;
						if(Random.Range(0, 100) < 10) {
							timeElectricShow = Random.Range(0.1f, 0.6f);
							sp.enabled = true;
							playShort();
						}
					}
				}
				// Both positions have z set to 0, so only the screen-plane gap counts. Room1Fly
				// clears active after the fly is electrocuted, which removes this prompt.
				if(active && Vector3.Distance(p,c) < 1.0f) {
					Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Touch, "electric_off");
					if(Globals.GetInputManager().Click()) {
						GameObject.Find ("BulbBoy").GetComponent<BulbBoy>().SetTargetObject(gameObject);
					}
				}
				break;
		}
	}
}
