/*
 * Makes the object a hover hotspot in the main room view: within 0.4 of the cursor it shows an
 * over cursor, and a click sends BulbBoy to it. Clearing active turns it off.
 */
using UnityEngine;

public class Room1Krolik : MonoBehaviour {
	public bool active = true;

	// Use this for initialization
	void Start () {
		
	}

	private void CursorUpdate() {
		Vector3 p = transform.position;
		p.z = 0;
		Vector3 c = Globals.GetInputManager().GetCursorPosition();
		c.z = 0;
		if (Vector3.Distance (p, c) < 0.4f) {
			if (Globals.GetInputManager().Click()) {
				GameObject.Find ("BulbBoy").GetComponent<BulbBoy>().SetTargetObject(gameObject);
			}
			Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Over, "krolik");
		}
	}

	// Update is called once per frame
	void Update () {
		if (!active) return;
		if (Room1.GetState() != Room1.State.Main) return;
		CursorUpdate ();
	}
}
