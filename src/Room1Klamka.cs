/*
 * Makes the door handle a hotspot. With the cursor within 2.4 and right of x = -9.5, it shows a
 * take cursor tagged by state, and a click sends BulbBoy to the handle. In CantOpen the cursor is
 * ignored. State starts as OpenFirst and is changed only through SetState.
 */
using UnityEngine;

public class Room1Klamka : MonoBehaviour {
	public enum State { OpenFirst, CantOpen, OpenSecond };
	private State state;

	public void SetState(State s) {
		state = s;
	}

	// Use this for initialization
	void Start () {
		state = State.OpenFirst;
	}

	private void CursorUpdate() {

		if (state == State.CantOpen) return;

		Vector3 p = transform.position;
		p.z = 0;
		Vector3 c = Globals.GetInputManager().GetCursorPosition();
		c.z = 0;

		if (Vector3.Distance (p, c) < 2.4f && c.x > -9.5f) {
			if (Globals.GetInputManager().Click()) {
				GameObject.Find ("BulbBoy").GetComponent<BulbBoy>().SetTargetObject(gameObject);
			}
			if(state == State.OpenFirst) Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Take, "klamka1");
			else Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Take, "klamka2");
		}
	}
		
	
	// Update is called once per frame
	void Update () {
		if (Room1.GetState() != Room1.State.Main) return;
		CursorUpdate ();
	}
}
