/*
 * Swings the ceiling lamp and its lights, and lights the lamp while BulbBoy plays the electro
 * animation. Each frame one sine phase rotates the lamp and both lights, shifts the lights and
 * floor ellipse, and moves the lamp spark. On the first electro frame it shows both sparks and
 * restarts the swing boost; on the first frame after, it hides them. Room1Fly polls GetState to
 * learn when the lamp is lit.
 */
using UnityEngine;

public class Room1Lamp : MonoBehaviour {
	public GameObject elipseOnTheFloor;
	public GameObject lightObject1;
	public GameObject lightObject2;
	public GameObject lampObject;
	private Light2D light1, light2, lightElipse;
	private Color colorLight, colorLightElipse, orginalColorLight, orginalColorLightElipse;
	private float flashTime = 0;
	private float time = 0;
	private float startProgress = 0;
	private Vector3 myOffset = Vector3.zero;

	private BulbBoy bb;

	// Use this for initialization
	void Start () {
		bb = GameObject.Find("BulbBoy").GetComponent<BulbBoy>();
		light1 = lightObject1.GetComponent<Light2D>();
		light2 = lightObject2.GetComponent<Light2D>();
		lightElipse = elipseOnTheFloor.GetComponent<Light2D>();
		orginalColorLight = lightObject1.GetComponent<Light2D>().LightColor;
		colorLight = orginalColorLight;
		orginalColorLightElipse = elipseOnTheFloor.GetComponent<Light2D>().LightColor;
		colorLightElipse = orginalColorLightElipse;
		shortOnTheLamp = GameObject.Find("kabel_prad01OnTheLamp").GetComponent<Room1ElectrocityOnTheLamp>();
	}

	private bool lampState = false;
	private Room1ElectrocityOnTheLamp shortOnTheLamp;

	public bool GetState() {
		return lampState;
	}

	/// <summary>
	/// Every 0.25 s it scales the saved original colours by one random factor from 0.4 to 1, so
	/// both lights and the ellipse dim together. Alpha keeps its current value.
	/// </summary>
	private void Flashing() {
		flashTime += Time.deltaTime;
		if(flashTime > 0.25f) {
			flashTime -= 0.25f;
			float dif = Random.Range(0.4f, 1f);
			colorLight.r = dif * orginalColorLight.r;
			colorLight.g = dif * orginalColorLight.g;
			colorLight.b = dif * orginalColorLight.b;
			light1.LightColor = colorLight;
			light2.LightColor = colorLight;
			colorLightElipse.r = dif * orginalColorLightElipse.r;
			colorLightElipse.g = dif * orginalColorLightElipse.g;
			colorLightElipse.b = dif * orginalColorLightElipse.b;
			lightElipse.LightColor = colorLightElipse;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// time grows 8 per second and is divided by 5 below, so the phase advances 1.6 radians per
		// second, one full swing about every 3.9 s.
		time += Time.deltaTime / 0.125f;
		Vector3 eulerAngles = new Vector3(0f, 0f, 0f);
		// easeInCubic over 0..1 makes the term 60 while startProgress is 0. Setting startProgress
		// to 1 drops it to 0, a 12 radian step back, and the phase catches up as startProgress
		// falls over 1.6 s, so the lamp swings faster for that time.
		float realTime = (time + 60f*(1f - iTween.easeInCubic(0f, 1f, startProgress))) / 5f;
		// The swing is ±8 degrees. The lights move ±0.24 along x from the lamp, and the floor
		// ellipse moves a further ±1.4 from the light.
		eulerAngles.z = 8 * Mathf.Sin(realTime);
		lampObject.transform.rotation = Quaternion.Euler(eulerAngles);
		lightObject1.transform.rotation = Quaternion.Euler(eulerAngles);
		lightObject2.transform.rotation = Quaternion.Euler(eulerAngles);
		shortOnTheLamp.SetShortPosition(eulerAngles.z);
		myOffset = lightObject1.transform.position;
		myOffset.x = lampObject.transform.position.x + 0.24f*Mathf.Sin(realTime);
		lightObject1.transform.position = myOffset;
		lightObject2.transform.position = myOffset;
		myOffset = elipseOnTheFloor.transform.position;
		myOffset.x = lightObject1.transform.position.x + 1.4f*Mathf.Sin(realTime);
		elipseOnTheFloor.transform.position = myOffset;
		Flashing ();

		// lampState marks the edge: the first electro frame shows both sparks and resets
		// startProgress, and later frames only keep the lights enabled.
		if (bb.aManager.GetActualAnimation() == "electro") {
				if (!lampState) {
					Debug.Log("startprog restart");
					startProgress = 1;
						GameObject.Find ("kabel_prad01").GetComponent<Room1Electrocity> ().ShowElectric ();
						GameObject.Find ("kabel_prad01OnTheLamp").GetComponent<Room1ElectrocityOnTheLamp> ().ShowElectric ();
					Globals.GetInputManager().ShowCursor();
				}
				lampState = true;
				elipseOnTheFloor.GetComponent<Light2D>().enabled = true;
				lightObject1.GetComponent<Light2D>().enabled = true;
				lightObject2.GetComponent<Light2D>().enabled = true;
				startProgress -= Time.deltaTime / 1.6f;
				startProgress = Mathf.Clamp01 (startProgress);
		} else {
				// Runs once when electro ends, hiding both sparks.
				if (lampState) {
						GameObject.Find ("kabel_prad01").GetComponent<Room1Electrocity> ().HideElectric ();
						GameObject.Find ("kabel_prad01OnTheLamp").GetComponent<Room1ElectrocityOnTheLamp> ().HideElectric ();
				}
				lampState = false;
				elipseOnTheFloor.GetComponent<Light2D>().enabled = false;
				lightObject1.GetComponent<Light2D>().enabled = false;
				lightObject2.GetComponent<Light2D>().enabled = false;
		}
	}

}
