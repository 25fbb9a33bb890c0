/*
 * Toggles the matches object between Open and Closed with a click within 3 units, playing source 0
 * either way. It slides the object between its scene position and helperEnd's local position over
 * speedAnim seconds and moves a separate collider object by the same offset. It starts Open at
 * full progress. While a broom is held, the touch cursor shows at any distance, and a click with
 * the inventory hidden only clears the click block instead of toggling. The beetle's path is
 * blocked at gate 2 while this object is Open.
 */
using UnityEngine;

public class Room1DrawerZapalki : MonoBehaviour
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

	private Room1DrawerZapalki.State state = Room1DrawerZapalki.State.Open;

	private float animProgress = 1f;

	public float speedAnim = 0.9f;

	private AudioSource[] asources;

	private void Start()
	{
		this.orginalPosition = base.transform.localPosition;
		this.orginalColliderPosition = this.objectCollider.transform.localPosition;
		this.asources = base.GetComponents<AudioSource>();
	}

	public Room1DrawerZapalki.State GetState()
	{
		return this.state;
	}

	private void Update()
	{
		// Outside the drawer view it only finishes a slide already in progress.
		if (Room1.GetState() != Room1.State.Drawer && (this.animProgress == 0f || this.animProgress == 1f))
		{
			return;
		}
		Vector3 position = base.transform.position;
		position.z = 0f;
		Vector3 cursorPosition = Globals.GetInputManager().GetCursorPosition();
		cursorPosition.z = 0f;
		float touchDistance = 3f;
		switch (this.state)
		{
		case Room1DrawerZapalki.State.Closed:
			// The broom check comes before the distance check, so holding the broom always
			// suppresses toggling.
			if (Globals.GetInputManager().GetCursorTag() == "usebroom")
			{
				Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Touch, "zapalki");
				if (Globals.GetInputManager().Click() && !Inventory.GetVisible())
				{
					Globals.GetInputManager().SetBlockTillClick(false);
				}
			}
			else if (Vector3.Distance(position, cursorPosition) < touchDistance)
			{
				Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Touch, "zapalki");
				if (Globals.GetInputManager().Click())
				{
					this.state = Room1DrawerZapalki.State.Open;
					this.asources[0].Play();
				}
			}
			// The slide moves every frame toward the current state's end, whether or not the
			// cursor is near.
			this.animProgress -= Time.deltaTime / this.speedAnim;
			break;
		case Room1DrawerZapalki.State.Open:
			if (Globals.GetInputManager().GetCursorTag() == "usebroom")
			{
				Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Touch, "zapalki");
				if (Globals.GetInputManager().Click() && !Inventory.GetVisible())
				{
					Globals.GetInputManager().SetBlockTillClick(false);
				}
			}
			else if (Vector3.Distance(position, cursorPosition) < touchDistance)
			{
				Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Touch, "zapalki");
				if (Globals.GetInputManager().Click())
				{
					this.state = Room1DrawerZapalki.State.Closed;
					this.asources[0].Play();
				}
			}
			this.animProgress += Time.deltaTime / this.speedAnim;
			break;
		}
		this.animProgress = Mathf.Clamp01(this.animProgress);
		// Same easing as the meter: progress 0 is the scene position and progress 1 is helperEnd.
		Vector3 slide = (this.helperEnd.transform.localPosition - this.orginalPosition) * iTween.easeInOutSine(0f, 1f, this.animProgress);
		base.transform.localPosition = this.orginalPosition + slide;
		this.objectCollider.transform.localPosition = this.orginalColliderPosition + slide;
	}
}
