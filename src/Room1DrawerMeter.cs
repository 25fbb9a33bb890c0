/*
 * Toggles the meter roll between Open and Closed when clicked within 2 units. It slides the roll
 * between its scene position and helperEnd's local position over speedAnim seconds and moves a
 * separate collider object by the same offset. It starts Open at full progress, which means it
 * sits at helperEnd. The beetle's path is blocked at gate 6 while the meter is Open.
 */
using UnityEngine;

public class Room1DrawerMeter : MonoBehaviour
{
	public enum State
	{
		Closed,
		Open
	}

	public GameObject helperEnd;

	public GameObject objectCollider;

	private Vector3 orginalPosition;

	private Vector3 orginalColliderPosition;

	private Room1DrawerMeter.State state = Room1DrawerMeter.State.Open;

	private float animProgress = 1f;

	public float speedAnim = 0.9f;

	private AudioSource[] asources;

	private void Start()
	{
		this.orginalPosition = base.transform.localPosition;
		this.orginalColliderPosition = this.objectCollider.transform.localPosition;
		this.asources = base.GetComponents<AudioSource>();
	}

	public Room1DrawerMeter.State GetState()
	{
		return this.state;
	}

	private void Update()
	{
		// Outside the drawer view it keeps sliding until it settles at 0 or 1, then stops
		// updating.
		if (Room1.GetState() != Room1.State.Drawer && (this.animProgress == 0f || this.animProgress == 1f))
		{
			return;
		}
		Vector3 position = base.transform.position;
		position.z = 0f;
		Vector3 cursorPosition = Globals.GetInputManager().GetCursorPosition();
		cursorPosition.z = 0f;
		float touchDistance = 2f;
		switch (this.state)
		{
		case Room1DrawerMeter.State.Closed:
			if (Vector3.Distance(position, cursorPosition) < touchDistance)
			{
				Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Touch, "meter");
				if (Globals.GetInputManager().Click())
				{
					this.state = Room1DrawerMeter.State.Open;
					// Opening plays source 1 and closing plays source 0.
					this.asources[1].Play();
				}
			}
			this.animProgress -= Time.deltaTime / this.speedAnim;
			break;
		case Room1DrawerMeter.State.Open:
			if (Vector3.Distance(position, cursorPosition) < touchDistance)
			{
				Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Touch, "meter");
				if (Globals.GetInputManager().Click())
				{
					this.state = Room1DrawerMeter.State.Closed;
					this.asources[0].Play();
				}
			}
			this.animProgress += Time.deltaTime / this.speedAnim;
			break;
		}
		this.animProgress = Mathf.Clamp01(this.animProgress);
		// easeInOutSine at progress 0.5 gives 0.5, so with helperEnd 2 units to the right the roll
		// and collider move 1 unit right.
		Vector3 slide = (this.helperEnd.transform.localPosition - this.orginalPosition) * iTween.easeInOutSine(0f, 1f, this.animProgress);
		base.transform.localPosition = this.orginalPosition + slide;
		this.objectCollider.transform.localPosition = this.orginalColliderPosition + slide;
	}
}
