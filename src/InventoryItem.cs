/*
 * Animates one inventory slot through a state machine. The background and icon fade in, the icon
 * pops in with an elastic scale, and it then grows and shrinks while the cursor hovers within one
 * unit. A separate horizontal tween slides the slot whenever Inventory respreads items. Inventory
 * drives it through SetName, SetIcon, ChangeState and OffsetState. The state steps share
 * animProgress, and ChangeState resets it to 0.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
	public GameObject iconObject = null;

	private SpriteRenderer inventoryBg;
	private SpriteRenderer inventoryIcon;
	/// <summary>
	/// This field hides the inherited Object.name inside this class, so the uses here read the item
	/// key and not the object's name.
	/// </summary>
	private string name;

	private float animProgress;
	private float offsetProgress;
	public enum State {FadedOut, FadeIn, ItemShow, Normal, NormalOverIn, NormalOverOut, FadeOut};
	private State state;

	private Vector3 scale;
	private Vector3 position;

	/// <summary>
	/// The slide runs while these two differ, and Update sets startX to targetX when it finishes.
	/// </summary>
	private float startX;
	private float targetX;

	private Color color;

	void Start()
	{
		// The icon starts at zero scale and zero alpha, so it stays unseen until FadeIn and
		// ItemShow run.
		iconObject.transform.localScale = Vector3.zero;
		inventoryIcon = iconObject.GetComponent<SpriteRenderer>();
		inventoryBg   = gameObject.GetComponent<SpriteRenderer>();

		color = inventoryIcon.color;

		color.a = 0;
		inventoryBg.color = color;
		inventoryIcon.color = color;
		scale = Vector3.zero;

		animProgress = 0.0f;
	}

	public void SetName(string n)
	{
		name = n;
	}

	public string GetName()
	{
		return name;
	}

	/// <summary>
	/// Advances animProgress so it reaches 1 after time seconds; for example, 0.5 gives 1 after
	/// half a second at any frame rate.
	/// </summary>
	void Anim(float time)
	{
		animProgress += Time.deltaTime / time;
		animProgress = Mathf.Clamp01(animProgress);
	}

	/// <summary>
	/// Hover ignores z and uses a one-unit radius. A click during hover puts the cursor in use mode
	/// with a tag for the item name, and Inventory.Update checks that tag. Unknown names still
	/// count as hover but set no tag.
	/// </summary>
	bool MouseOver()
	{
		Vector3 itemPos = transform.position;
		itemPos.z = 0.0f;

		Vector3 cursorPos = Globals.GetInputManager().GetCursorPosition();
		cursorPos.z = 0.0f;

		if (Vector3.Distance(itemPos, cursorPos) < 1.0f)
		{
			if (Globals.GetInputManager().Click())
			{
				Debug.Log("Name: " + name);
				if (name == "inventory:fly")
				{
					Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Use, "usefly");
				}
				else if (name == "inventory:beetle")
				{
					Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Use, "usebeetle");
				}
				else if (name == "inventory:centipede")
				{
					Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Use, "usecentipede");
				}
				else if(name == "inventory:broom")
				{
					Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Use, "usebroom");
				}
			}
			return true;
		}
		return false;
	}

	bool OverInOn()
	{
		scale.x = scale.y = scale.z = iTween.easeOutSine(1.0f, 1.2f, animProgress);
		iconObject.transform.localScale = scale;

		return animProgress >= 1.0f;
	}

	bool OverOutOn()
	{
		scale.x = scale.y = scale.z = iTween.easeOutSine(1.2f, 1.0f, animProgress);
		iconObject.transform.localScale = scale;

		return animProgress >= 1.0f;
	}

	/// <summary>
	/// A dir of -1 fades out, and any other value fades in. The background and icon share one
	/// colour.
	/// </summary>
	bool FadeOn(int dir)
	{
		if (dir == -1)
		{
			color.a = 1 - animProgress;
		}
		else
		{
			color.a = animProgress;
		}
		inventoryBg.color = color;
		inventoryIcon.color = color;

		return animProgress >= 1.0f;
	}

	bool ItemShowOn()
	{
		// The elastic ease overshoots 1 before it settles.
		scale.x = scale.y = scale.z = iTween.easeOutElastic(0.0f, 1.0f, animProgress);
		iconObject.transform.localScale = scale;

		return animProgress >= 1.0f;
	}

	bool OffsetOn()
	{
		position.x = iTween.easeInOutSine(startX, targetX, offsetProgress);
		transform.localPosition = position;

		return offsetProgress >= 1.0f;
	}

	public void ChangeState(State newstate)
	{
		animProgress = 0.0f;
		state = newstate;
	}

	public void SetIcon(Sprite s)
	{
		iconObject.GetComponent<SpriteRenderer>().sprite = s;
	}

	/// <summary>
	/// Snaps the slot to sx with y 0, then Update slides x to tx over 0.7 seconds. Equal values
	/// start no slide.
	/// </summary>
	public void OffsetState(float sx, float tx)
	{
		offsetProgress = 0.0f;

		Vector3 temp = transform.localPosition;
		temp.x = sx;
		temp.y = 0.0f;

		transform.localPosition = temp;

		Debug.Log ("SX:" + sx + "      TX:" + tx);

		targetX = tx;
		startX  = sx;
	}

	void Update()
	{
		// MouseOver is skipped only while fading out or faded out, so clicks also register during
		// FadeIn and ItemShow.
		bool isOverIn = state != State.FadedOut && state != State.FadeOut && MouseOver();

		switch (state)
		{
			case State.FadedOut:
			{
				break;
			}
			case State.FadeIn:
			{
				Anim(0.5f);
				if (FadeOn(1))
				{
					ChangeState(State.ItemShow);
				}
				break;
			}
			case State.ItemShow:
			{
				Anim(1.25f);
				if (ItemShowOn())
				{
					ChangeState(State.Normal);
				}
				break;
			}
			case State.FadeOut:
			{
				Anim(0.5f);
				if (FadeOn(-1))
				{
					Destroy(gameObject);
				}
				break;
			}
			case State.Normal:
			{
				if (isOverIn)
				{
					state = State.NormalOverIn;
				}
				break;
			}
			case State.NormalOverIn:
			{
				Anim(0.2f);
				// The shrink waits until the grow has finished, so a quick pass still shows the
				// full 0.2-second grow.
				if (OverInOn() && !isOverIn)
				{
					state = State.NormalOverOut;
					animProgress = 0.0f;
				}
				break;
			}
			case State.NormalOverOut:
			{
				Anim(0.2f);
				if (OverOutOn())
				{
					state = State.Normal;
					animProgress = 0.0f;
				}
				break;
			}
			default:
			{
				break;
			}
		}

		// The slide runs alongside every state and stops once offsetProgress reaches 1.
		if (startX != targetX)
		{
			offsetProgress += Time.deltaTime / 0.7f;
			offsetProgress = Mathf.Clamp01(offsetProgress);
			if (OffsetOn())
			{
				startX = targetX;
			}
		}
	}
}
