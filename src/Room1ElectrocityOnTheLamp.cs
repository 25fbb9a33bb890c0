/*
 * Draws the spark on the swinging lamp. Room1Lamp calls SetShortPosition every frame to move the
 * spark and its light with the lamp angle. It also calls ShowElectric and HideElectric as
 * BulbBoy's electro animation starts and ends. While on, frames and light radius change every 0.05
 * s, and the state turns itself off when BulbBoy leaves the electro animations.
 */
using UnityEngine;

public class Room1ElectrocityOnTheLamp : MonoBehaviour {
	
	public Sprite []frames;
	public Light2D light;
	private SpriteRenderer sp;
	private float time;
	private GameObject lampObject;
	private Vector3 offset = Vector3.zero;
	/// <summary>
	/// Positions captured in Start; SetShortPosition always offsets from these, so repeated calls
	/// do not add up.
	/// </summary>
	private Vector3 startPosition;
	private Vector3 startPositionLight;
	private float timeElectric;
	private float timeElectricShow;
	private float displayTime;
	private Renderer renderer;

	public enum State { TurnOn, TurnOff };
	private State state = State.TurnOff;

	// Use this for initialization
	void Start () {
		sp = GetComponent<SpriteRenderer>();
		light.LightRadius = 0;
		sp.enabled = false;
		lampObject = GameObject.Find ("LampSprite");
		startPosition = transform.position;
		startPositionLight = light.gameObject.transform.position;
	}
	
	public void ShowElectric() {
		sp.enabled = true;
		light.enabled = true;
		state = State.TurnOn;
		displayTime = 0;
	}
	
	public void HideElectric() {
		sp.enabled = false;
		light.enabled = false;
		state = State.TurnOff;
		light.LightRadius = 0;
	}

	/// <summary>
	/// Angles above 300 are read as negative; for example, 352 becomes -8. The x offset is 0.23 per
	/// 8 degrees, so -8 gives -0.23 and 4 gives 0.115.
	/// </summary>
	public void SetShortPosition(float rz) {
		if (rz > 300)
			rz -= 360;
		offset.x = 0.23f*(rz/8f);
		transform.position = startPosition + offset;
		light.gameObject.transform.position = startPositionLight + offset;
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

			// displayTime counts up while the sprite is shown and down while it is hidden; once it
			// drops below zero, sprite and light are shown again.
			if(sp.enabled)
				displayTime += Time.deltaTime;
			else {
				displayTime -= Time.deltaTime;
				if(displayTime < 0) {
					displayTime = 0;
					sp.enabled = true;
					light.enabled = true;
				}
			}

			// As in the cable spark, the leftover time is kept so the 0.05 s frame rate stays
			// even, here with a wider radius of 1 to 3.5.
			if (time > 0.05f) {
				time -= 0.05f;
				sp.sprite = frames[Random.Range(0, frames.Length)];
				light.LightRadius = Random.Range(1f, 3.5f);
			}
			if(GameObject.Find ("BulbBoy").GetComponent<BulbBoy>().aManager.GetActualAnimation () != "electro"
			   && GameObject.Find ("BulbBoy").GetComponent<BulbBoy>().aManager.GetActualAnimation () != "takeelectro") HideElectric ();
				timeElectric = 0;

			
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
			} 
			
			break;
		}
	}
}
