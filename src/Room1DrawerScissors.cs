/*
 * Opens and closes a pair of scissors. A click within 3 units in Closed or Open starts OpenAnim or
 * ClosedAnim. These rotate the Nozyczki1 and Nozyczki2 objects in opposite directions between 0
 * and 50 degrees over speedAnim seconds. Clicks are ignored during an animation, and animProgress
 * returns to 0 after each one. The beetle treats every state except Open as blocking its path at
 * gate 4. Opening plays source 0 and closing plays source 1.
 */
using UnityEngine;

public class Room1DrawerScissors : MonoBehaviour
{
	public enum State
	{
		Closed,
		ClosedAnim,
		Open,
		OpenAnim
	}

	private Room1DrawerScissors.State state;

	private float animProgress;

	private GameObject scissors1;

	private GameObject scissors2;

	public float speedAnim = 0.3f;

	private AudioSource[] asources;

	private void Start()
	{
		this.scissors1 = GameObject.Find("Nozyczki1");
		this.scissors2 = GameObject.Find("Nozyczki2");
		this.asources = base.GetComponents<AudioSource>();
	}

	public Room1DrawerScissors.State GetState()
	{
		return this.state;
	}

	private void Update()
	{
		// animProgress is 0 whenever no animation runs, so outside the drawer view only a running
		// animation continues.
		if (Room1.GetState() != Room1.State.Drawer && (this.animProgress == 0f || this.animProgress == 1f))
		{
			return;
		}
		Vector3 position = base.transform.position;
		position.z = 0f;
		Vector3 cursorPosition = Globals.GetInputManager().GetCursorPosition();
		cursorPosition.z = 0f;
		float bladeAngle = 50f;
		float touchDistance = 3f;
		switch (this.state)
		{
		case Room1DrawerScissors.State.Closed:
			if (Vector3.Distance(position, cursorPosition) < touchDistance)
			{
				Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Touch, "scissors");
				if (Globals.GetInputManager().Click())
				{
					this.state = Room1DrawerScissors.State.OpenAnim;
					this.asources[0].Play();
				}
			}
			break;
		case Room1DrawerScissors.State.ClosedAnim:
		{
			this.animProgress += Time.deltaTime / this.speedAnim;
			this.animProgress = Mathf.Clamp01(this.animProgress);
			// The easing runs from 1 to 0, so the blades swing back from ±50 degrees to 0. At
			// progress 0.5 they stand at 25 and -25.
			float d = iTween.easeInOutSine(1f, 0f, this.animProgress);
			this.scissors1.transform.localRotation = Quaternion.AngleAxis(bladeAngle * d, Vector3.forward);
			this.scissors2.transform.localRotation = Quaternion.AngleAxis(-bladeAngle * d, Vector3.forward);
			if (this.animProgress >= 1f)
			{
				// Reset so the next animation starts from the beginning.
				this.animProgress = 0f;
				this.state = Room1DrawerScissors.State.Closed;
			}
			break;
		}
		case Room1DrawerScissors.State.Open:
			if (Vector3.Distance(position, cursorPosition) < touchDistance)
			{
				Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Touch, "scissors");
				if (Globals.GetInputManager().Click())
				{
					this.state = Room1DrawerScissors.State.ClosedAnim;
					this.asources[1].Play();
				}
			}
			break;
		case Room1DrawerScissors.State.OpenAnim:
		{
			this.animProgress += Time.deltaTime / this.speedAnim;
			this.animProgress = Mathf.Clamp01(this.animProgress);
			float d = iTween.easeInOutSine(0f, 1f, this.animProgress);
			this.scissors1.transform.localRotation = Quaternion.AngleAxis(bladeAngle * d, Vector3.forward);
			this.scissors2.transform.localRotation = Quaternion.AngleAxis(-bladeAngle * d, Vector3.forward);
			if (this.animProgress >= 1f)
			{
				this.animProgress = 0f;
				this.state = Room1DrawerScissors.State.Open;
			}
			break;
		}
		}
	}
}
