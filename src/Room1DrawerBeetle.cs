/*
 * Runs the beetle in the drawer view. It starts as a separate blinking sprite, and a click near
 * that sprite or near CukierekHelper swaps in the walking sprite and its collider. In Walk, Update
 * moves the beetle in straight segments between DrawerWaypoint objects ordered by their numeric
 * names. At each arrival NextWaypoint does one of four things: advances, turns back at a gate that
 * IsWayBlocked reports closed, returns to Blink at waypoint 0, or stops at the last waypoint in
 * StopInGum. Only in StopInGum can the player take the beetle, which leads to a fade back to the
 * main room.
 */
using System;
using UnityEngine;

public class Room1DrawerBeetle : MonoBehaviour
{
	public enum State
	{
		Blink,
		Walk,
		StopInGum,
		WaitAndReturn
	}

	/// <summary>
	/// Set while the cursor hovers the stuck beetle in this frame. It is read by
	/// CursorUpdateReturn, which runs after CursorUpdateBeetle, so the return cursor does not
	/// replace the take cursor.
	/// </summary>
	private bool overBeetle;

	private Room1DrawerZapalki objectZapalki;

	private Room1DrawerScissors objectScissors;

	private Room1DrawerMeter objectMeter;

	private GameObject cukierekObject;

	public GameObject blinkBeetle;

	private FramesAnimation blinkAnimation;

	/// <summary>
	/// Idle time since the last blink roll; one roll is made per accumulated second.
	/// </summary>
	private float timeBlink;

	public GameObject[] pathObjects;

	private FramesAnimation sWalkAnimation;

	private FramesAnimation sInGumAnimation;

	private Vector3 startPosition;

	private Vector3 endPosition;

	/// <summary>
	/// Angles are in degrees. angle eases toward angleTarget each frame rather than snapping.
	/// </summary>
	private float angleTarget;

	private float angle;

	private int startIdx;

	private int endIdx;

	/// <summary>
	/// Length of the current segment. It keeps the walking speed the same on short and long
	/// segments.
	/// </summary>
	private float length;

	private float walkProgress;

	private Room1DrawerBeetle.State state;

	private float waitTime;

	/// <summary>
	/// Seconds the drawer view has been open. It is reset whenever Room1 leaves Drawer, and the
	/// hint bubble needs more than 7 of them.
	/// </summary>
	private float openTime;

	private Room1DrawerDymekZuka dymek;

	/// <summary>
	/// 1 walks toward higher waypoint indices, -1 back toward index 0.
	/// </summary>
	private int direction = 1;

	/// <summary>
	/// Indexed 0 to 3, so the object needs at least four AudioSource components: 0 loops while
	/// walking, 1 loops in StopInGum, 2 plays when taken, 3 plays on reaching the last waypoint.
	/// </summary>
	private AudioSource[] asources;

	private void Start()
	{
		// CursorUpdateBeetle allows taking the beetle only while this flag is "0".
		StateManager.SetState("inventory:beetle", "0");
		this.pathObjects = GameObject.FindGameObjectsWithTag("DrawerWaypoint");
		// Sorts by the parsed numeric value, not by text, so names "2", "2.5" and "10" end up in
		// that order. Every waypoint name must parse as a float.
		Array.Sort<GameObject>(this.pathObjects, (GameObject x, GameObject y) => (float.Parse(x.name) != float.Parse(y.name)) ? ((float.Parse(x.name) <= float.Parse(y.name)) ? -1 : 1) : 0);
		this.startIdx = 0;
		this.endIdx = 1;
		// Needs at least two waypoints.
		this.startPosition = this.pathObjects[this.startIdx].transform.localPosition;
		this.endPosition = this.pathObjects[this.endIdx].transform.localPosition;
		this.RecalculateLength();
		// Atan2 gives the segment's heading in radians; it is turned into degrees and 90 is added.
		// A segment pointing straight up (dx 0, dy > 0) gives 90 + 90 = 180.
		this.angle = 90f + 180f * Mathf.Atan2(this.endPosition.y - this.startPosition.y, this.endPosition.x - this.startPosition.x) / Mathf.PI;
		this.angleTarget = this.angle;
		this.sWalkAnimation = FramesAnimation.GetByName(base.gameObject, "BeetleWalk");
		this.sWalkAnimation.StartAnimating(FramesAnimation.Direction.Forward, true);
		this.sInGumAnimation = FramesAnimation.GetByName(base.gameObject, "BeetleGum");
		this.cukierekObject = GameObject.Find("CukierekHelper");
		this.objectZapalki = GameObject.Find("Zapalki1").GetComponent<Room1DrawerZapalki>();
		this.objectScissors = GameObject.Find("Nozyczki1").GetComponent<Room1DrawerScissors>();
		this.objectMeter = GameObject.Find("MeterRoll").GetComponent<Room1DrawerMeter>();
		// The beetle begins in Blink: only the blink sprite shows, and the walking sprite and its
		// collider stay off until a click.
		this.blinkBeetle.GetComponent<SpriteRenderer>().enabled = true;
		base.GetComponent<SpriteRenderer>().enabled = false;
		base.GetComponent<PolygonCollider2D>().enabled = false;
		this.blinkAnimation = this.blinkBeetle.GetComponent<FramesAnimation>();
		this.blinkAnimation.StartAnimating(FramesAnimation.Direction.Forward, true);
		this.dymek = GameObject.Find("BeetleDymek").GetComponent<Room1DrawerDymekZuka>();
		this.asources = base.GetComponents<AudioSource>();
	}

	private void RecalculateLength()
	{
		this.length = Vector3.Distance(this.startPosition, this.endPosition);
	}

	/// <summary>
	/// Only waypoints with whole-number names act as gates: the fractional part must be below 0.1.
	/// When walking back (d == -1), 1 is subtracted first. Reaching "5" backward therefore checks
	/// gate 4, and "4.5" never checks anything. Gate 2 blocks while the matches object is Open.
	/// Gate 4 blocks in every scissors state except Open, including both animation states. Gate 6
	/// blocks while the meter is Open. Any other number never blocks.
	/// </summary>
	private bool IsWayBlocked(int d, GameObject point)
	{
		double waypointNumber = Convert.ToDouble(point.name);
		if (d == -1)
		{
			waypointNumber -= 1.0;
		}
		if (waypointNumber - (int)waypointNumber < 0.1)
		{
			switch ((int)waypointNumber)
			{
			case 2:
				if (this.objectZapalki.GetState() == Room1DrawerZapalki.State.Open)
				{
					return true;
				}
				break;
			case 4:
				if (this.objectScissors.GetState() != Room1DrawerScissors.State.Open)
				{
					return true;
				}
				break;
			case 6:
				if (this.objectMeter.GetState() == Room1DrawerMeter.State.Open)
				{
					return true;
				}
				break;
			}
		}
		return false;
	}

	/// <summary>
	/// Called from Update when walkProgress reaches 1, with endIdx being the waypoint just reached.
	/// It picks the next segment and resets the progress.
	/// </summary>
	private void NextWaypoint()
	{
		this.walkProgress = 0f;
		if (this.direction == 1)
		{
			// Reaching the last waypoint ends walking for good. The method returns before any new
			// segment is set, so the beetle stays where it is.
			if (this.endIdx == this.pathObjects.Length - 1)
			{
				this.state = Room1DrawerBeetle.State.StopInGum;
				this.sWalkAnimation.FinishAnimating();
				this.sInGumAnimation.StartAnimating(FramesAnimation.Direction.Forward, true);
				this.asources[3].Play();
				return;
			}
			// A closed gate at the reached waypoint turns the beetle around. For example, reaching
			// "2" while the matches object is Open sends it back toward index 1.
			if (this.endIdx == this.pathObjects.Length - 1 || this.IsWayBlocked(this.direction, this.pathObjects[this.endIdx]))
			{
				this.direction = -1;
				this.startIdx = this.endIdx;
				this.endIdx = this.startIdx - 1;
			}
			else
			{
				this.startIdx++;
				this.endIdx++;
			}
		}
		else if (this.endIdx == 0)
		{
			// Back at waypoint 0 the beetle hides and blinks again. The indices and the first
			// segment are restored without jitter so the next click restarts the walk from the
			// start.
			this.blinkBeetle.GetComponent<SpriteRenderer>().enabled = true;
			base.GetComponent<SpriteRenderer>().enabled = false;
			base.GetComponent<PolygonCollider2D>().enabled = false;
			this.blinkAnimation.StartAnimating(FramesAnimation.Direction.Forward, true);
			this.state = Room1DrawerBeetle.State.Blink;
			this.direction = 1;
			this.startIdx = 0;
			this.endIdx = 1;
			this.startPosition = this.pathObjects[this.startIdx].transform.localPosition;
			this.endPosition = this.pathObjects[this.endIdx].transform.localPosition;
			this.angleTarget = 90f + 180f * Mathf.Atan2(this.endPosition.y - this.startPosition.y, this.endPosition.x - this.startPosition.x) / Mathf.PI;
			return;
		}
		else if (this.IsWayBlocked(this.direction, this.pathObjects[this.endIdx]))
		{
			this.direction = 1;
			int oldStartIdx = this.startIdx;
			this.startIdx = this.endIdx;
			this.endIdx = oldStartIdx;
		}
		else
		{
			this.startIdx--;
			this.endIdx--;
		}
		float jitter = 0.8f;
		// The new segment starts at the previous end, jitter included, so the path stays
		// continuous.
		this.startPosition = this.endPosition;
		this.endPosition = this.pathObjects[this.endIdx].transform.localPosition;
		// Every target except the last waypoint is shifted randomly by up to 0.8 in x and y. The
		// final stop lands exactly on its waypoint.
		if (this.endIdx != this.pathObjects.Length - 1)
		{
			this.endPosition += new Vector3(UnityEngine.Random.Range(-1f * jitter, jitter), UnityEngine.Random.Range(-1f * jitter, jitter), 0f);
		}
		this.RecalculateLength();
		this.angleTarget = 90f + 180f * Mathf.Atan2(this.endPosition.y - this.startPosition.y, this.endPosition.x - this.startPosition.x) / Mathf.PI;
	}

	/// <summary>
	/// Returns true only on the frame the player clicks within 2.5 units of the beetle while
	/// "inventory:beetle" is "0". A click while holding a centipede, beetle or fly use-tag only
	/// clears the click block, and only when the inventory is hidden; it never takes the beetle.
	/// </summary>
	private bool CursorUpdateBeetle()
	{
		Vector3 position = base.transform.position;
		position.z = 0f;
		Vector3 cursorPosition = Globals.GetInputManager().GetCursorPosition();
		cursorPosition.z = 0f;
		if (Globals.GetInputManager().GetCursorTag() == "usecentipede" || Globals.GetInputManager().GetCursorTag() == "usebeetle" || Globals.GetInputManager().GetCursorTag() == "usefly")
		{
			if (Globals.GetInputManager().Click() && !Inventory.GetVisible())
			{
				Globals.GetInputManager().SetBlockTillClick(false);
			}
		}
		else if (StateManager.GetState("inventory:beetle") == "0" && Vector3.Distance(position, cursorPosition) < 2.5f)
		{
			this.overBeetle = true;
			if (Globals.GetInputManager().Click())
			{
				Globals.GetInputManager().SetBlockTillClick(false);
				return true;
			}
			// The take cursor is set only on frames without a click.
			Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Take, "beetle");
		}
		return false;
	}

	/// <summary>
	/// Offers leaving the drawer when the cursor is below y = -6.4, no broom is held and the beetle
	/// is not hovered, and returns true on a click there. A use-item click with the inventory
	/// hidden is consumed first and returns false.
	/// </summary>
	private bool CursorUpdateReturn()
	{
		Vector3 cursorPosition = Globals.GetInputManager().GetCursorPosition();
		if (Globals.GetInputManager().GetCursorTag() == "usecentipede" || Globals.GetInputManager().GetCursorTag() == "usebeetle" || Globals.GetInputManager().GetCursorTag() == "usefly")
		{
			if (Globals.GetInputManager().Click() && !Inventory.GetVisible())
			{
				Globals.GetInputManager().SetBlockTillClick(false);
				return false;
			}
		}
		if (cursorPosition.y < -6.4f && Globals.GetInputManager().GetCursorTag() != "usebroom" && !this.overBeetle)
		{
			Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Return, "drawer_return");
			if (Globals.GetInputManager().Click())
			{
				return true;
			}
		}
		return false;
	}

	private void Update()
	{
		// Outside the drawer view only the open timer is reset, so the beetle's state and position
		// persist.
		if (Room1.GetState() != Room1.State.Drawer)
		{
			this.openTime = 0f;
			return;
		}
		this.openTime += Time.deltaTime;
		// Cleared every frame so a hover from an earlier frame cannot suppress the return cursor.
		this.overBeetle = false;
		bool takeBeetle = false;
		switch (this.state)
		{
		case Room1DrawerBeetle.State.Blink:
			if (this.asources[0].isPlaying)
			{
				this.asources[0].Stop();
			}
			if (!this.blinkAnimation.IsAnimating())
			{
				// Subtracting 1 instead of zeroing keeps the remainder, so 1.03 s leaves 0.03 s
				// toward the next roll.
				this.timeBlink += Time.deltaTime;
				if (this.timeBlink > 1f)
				{
					// Range(0, 100) with integers yields 0 to 99, so the values 0 to 19 give a 20%
					// chance per second.
					if (UnityEngine.Random.Range(0, 100) < 20)
					{
						this.blinkAnimation.AddPause(0.9f, UnityEngine.Random.Range(0, 3), FramesAnimation.Direction.Forward);
						this.blinkAnimation.StartAnimating(FramesAnimation.Direction.Forward, true);
						if (this.openTime > 7f)
						{
							this.dymek.FadeIn();
						}
					}
					this.timeBlink -= 1f;
				}
			}
			{
				Vector3 position = this.blinkBeetle.transform.position;
				position.z = 0f;
				Vector3 cursorPosition = Globals.GetInputManager().GetCursorPosition();
				cursorPosition.z = 0f;
				bool overHole = false;
				bool overGum = false;
				Vector3 gumPosition = this.cukierekObject.transform.position;
				gumPosition.z = 0f;
				// The blink sprite and the CukierekHelper object both start the walk when clicked
				// within 1 unit. When both are in reach, the cursor tag names the blink sprite.
				if (Vector3.Distance(position, cursorPosition) < 1f)
				{
					overHole = true;
				}
				if (Vector3.Distance(gumPosition, cursorPosition) < 1f)
				{
					overGum = true;
				}
				if (overHole || overGum)
				{
					if (overHole)
					{
						Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Over, "beetleblink_hole");
					}
					else
					{
						Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Over, "beetleblink_gum");
					}
					if (Globals.GetInputManager().Click())
					{
						this.blinkBeetle.GetComponent<SpriteRenderer>().enabled = false;
						base.GetComponent<SpriteRenderer>().enabled = true;
						base.GetComponent<PolygonCollider2D>().enabled = true;
						this.blinkAnimation.FinishAnimating();
						this.dymek.FadeOut();
						this.state = Room1DrawerBeetle.State.Walk;
					}
				}
			}
			break;
		case Room1DrawerBeetle.State.Walk:
			if (!this.asources[0].isPlaying)
			{
				this.asources[0].Play();
			}
			// Progress is scaled by segment length, so a segment takes length × 0.11 seconds
			// (speed about 9.1 units/s). A 3-unit segment takes 0.33 s.
			this.walkProgress += Time.deltaTime / this.length / 0.11f;
			this.walkProgress = Mathf.Clamp01(this.walkProgress);
			base.transform.localPosition = this.startPosition + (this.endPosition - this.startPosition) * this.walkProgress;
			// Closes deltaTime × 7 of the remaining angle gap each frame. At 60 fps that is about
			// 11.7% per frame, which gives a smooth turn.
			this.angle += (this.angleTarget - this.angle) * Time.deltaTime * 7f;
			base.transform.localRotation = Quaternion.AngleAxis(this.angle, Vector3.forward);
			if (this.sWalkAnimation.IsAnimatingFinished())
			{
				this.sWalkAnimation.StartAnimating(FramesAnimation.Direction.Forward, true);
			}
			if (this.walkProgress >= 1f)
			{
				this.NextWaypoint();
			}
			break;
		case Room1DrawerBeetle.State.StopInGum:
			if (this.asources[0].isPlaying)
			{
				this.asources[0].Stop();
			}
			if (!this.asources[1].isPlaying)
			{
				this.asources[1].Play();
			}
			// Stopped again every frame so the walking frames never resume while stuck.
			this.sWalkAnimation.FinishAnimating();
			if (this.sInGumAnimation.IsAnimatingFinished())
			{
				this.sInGumAnimation.StartAnimating(FramesAnimation.Direction.Forward, true);
			}
			takeBeetle = this.CursorUpdateBeetle();
			break;
		case Room1DrawerBeetle.State.WaitAndReturn:
			// waitTime starts at 0 and is set to -1 once the fade begins, so StartFadeToMain runs
			// only once. The fade waits until the inventory is hidden.
			if (this.waitTime >= 0f)
			{
				this.waitTime += Time.deltaTime;
				if (this.waitTime > 1.5f && !Inventory.GetVisible())
				{
					GameObject.Find("Room").GetComponent<Room1>().StartFadeToMain();
					this.waitTime = -1f;
				}
			}
			break;
		}
		// Handled after the switch and followed by a return, so the click that takes the beetle
		// cannot also trigger leaving the drawer.
		if (takeBeetle)
		{
			Room1.TakeBeetle(GameObject.Find("BulbBoy").GetComponent<BulbBoy>());
			this.state = Room1DrawerBeetle.State.WaitAndReturn;
			Globals.GetInputManager().HideCursor();
			this.asources[0].Stop();
			this.asources[1].Stop();
			this.asources[2].Play();
			return;
		}
		// Leaving the drawer is possible in every beetle state except right after taking it.
		if (this.CursorUpdateReturn())
		{
			GameObject.Find("Room").GetComponent<Room1>().StartFadeToMain();
		}
	}
}
