/*
 * While active and the room is in Main state, hovering within 2.5 units shows the "szafa" cursor,
 * and a click sets this object as BulbBoy's target through SetTargetObject.
 */
using UnityEngine;

public class Room1Szafa : MonoBehaviour
{
	public bool active = true;

	private void Start()
	{
	}

	private void CursorUpdate()
	{
		Vector3 position = base.transform.position;
		position.z = 0f;
		Vector3 cursorPosition = Globals.GetInputManager().GetCursorPosition();
		cursorPosition.z = 0f;
		if (Vector3.Distance(position, cursorPosition) < 2.5f)
		{
			if (Globals.GetInputManager().Click())
			{
				GameObject.Find("BulbBoy").GetComponent<BulbBoy>().SetTargetObject(base.gameObject);
			}
			Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Over, "szafa");
		}
	}

	private void Update()
	{
		if (!this.active)
		{
			return;
		}
		if (Room1.GetState() != Room1.State.Main)
		{
			return;
		}
		this.CursorUpdate();
	}
}
