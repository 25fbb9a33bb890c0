/*
 * Runs a bar of item icons whose y position eases between 8.8 and 6.25 as visibleProgress moves
 * between 0 and 1. It shows when the cursor is visible above y 5, for 2.25 seconds after Add, or
 * while a removal is pending. Every instance shares the static fields, and Start resets them.
 * Start must run before the static calls can recolour the sprite renderers. Add and Remove record
 * item states in StateManager and then respread the items' x slots. The button and background
 * alpha is 1 minus visibleProgress, so both fade out as the bar shows.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour
{
	public GameObject inventoryBackground = null;
	public GameObject inventoryButton = null;

	/// <summary>
	/// These renderers are static so that the static ForceHide can recolour them without an
	/// instance.
	/// </summary>
	private static SpriteRenderer inventoryButtonSpriteRenderer = null;
	private static SpriteRenderer inventoryBackgroundSpriteRenderer = null;

	public Sprite iconFly = null;
	public Sprite iconBroom = null;
	public Sprite iconCentipede = null;
	public Sprite iconBeetle = null;

	/// <summary>
	/// Start copies the inspector sprites into these static fields so that the static GetIcon can
	/// return them.
	/// </summary>
	public static Sprite iconFly2 = null;
	public static Sprite iconBroom2 = null;
	public static Sprite iconCentipede2 = null;
	public static Sprite iconBeetle2 = null;

	static Color inventoryButtonColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	static Color inventoryBackgroundColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);

	public GameObject inventoryItemPrefab = null;
	/// <summary>
	/// The order of this list sets the left-to-right slots in recalculateItemsPosition.
	/// </summary>
	static public List<GameObject> inventoryObjects = new List<GameObject>();

	static public int centralize = 0;

	// normalized progress of visibility below the scrren
	static private float visibleProgress = 0.0f;

	// "0.0 .. _showTime > 0.0 .. -1.0"
	static private float visibleTime = 0.0f;
	/// <summary>
	/// This is the fraction of the 1.25-second delay before the item named by removeName is
	/// destroyed.
	/// </summary>
	static private float removeProgress = 0.0f;

	/// <summary>
	/// An empty value means no removal is pending, and Update tests against string.Empty.
	/// </summary>
	static private string removeName = string.Empty;

	void Start()
	{
		// Static fields outlive a scene load, so they are reset here rather than keeping objects
		// from an earlier scene.
		inventoryObjects.Clear();
		centralize = 0;

		visibleProgress  = 0.0f;
		visibleTime      = 0.0f;
		removeProgress   = 0.0f;
		removeName       = string.Empty;

		inventoryButtonColor     = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		inventoryBackgroundColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);

		StateManager.SetState("inventory:fly", "0");
		StateManager.SetState("inventory:broom", "0");

		iconFly2      = iconFly;
		iconBroom2    = iconBroom;
		iconCentipede2 = iconCentipede;
		iconBeetle2   = iconBeetle;

		// A y of 8.8 is the end of the easing range that matches visibleProgress 0.
		position = transform.localPosition;
		position.y = 8.8f;

		inventoryBackground.GetComponent<SpriteRenderer>().enabled = true;
		inventoryButtonSpriteRenderer = inventoryButton.GetComponent<SpriteRenderer>();
		inventoryButtonSpriteRenderer.enabled = true;
		inventoryBackgroundSpriteRenderer = inventoryBackground.GetComponent<SpriteRenderer>();
		inventoryBackgroundSpriteRenderer.enabled = true;
	}

	static private Vector3 position;

	public static void SetPositionX(float x)
	{
		position.x = x;
	}

	static private Dictionary <string, int> be;

	/// <summary>
	/// Dispatches on the clicked object's name, and other names do nothing. The hint passes true
	/// whenever Room1 is not in its Main state, then hides the bar at once.
	/// </summary>
	public void SpriteButtonClicked(GameObject go)
	{
		if(go.name == "menu_button")
		{
			Globals.StartMenu();
		}
		else if(go.name == "hint_button")
		{
			Globals.GetBulbBoy().StartDreamHint(!(Room1.GetState() == Room1.State.Main));

			ForceHide();
		}
	}

	/// <summary>
	/// Maps an item state key to its sprite. Unknown keys give null, which Add passes straight to
	/// the item.
	/// </summary>
	public static Sprite GetIcon(string name)
	{
		switch(name)
		{
			case "inventory:fly":
			{
				return iconFly2;
			}
			case "inventory:beetle":
			{
				return iconBeetle2;
			}
			case "inventory:broom":
			{
				return iconBroom2;
			}
			case "inventory:centipede":
			{
				return iconCentipede2;
			}
			default:
			{
				return null;
			}
		}
	}

	/// <summary>
	/// Only one removal can be pending at a time. A second call replaces the name and restarts the
	/// 1.25-second delay.
	/// </summary>
	public static void StartRemove(string name)
	{
		removeName     = name;
		removeProgress = 0.0f;
	}

	/// <summary>
	/// Destroys the first item whose name matches, marks it "used" and respreads the rest. The
	/// return stops the loop right after the list has shrunk.
	/// </summary>
	void Remove()
	{
		for (int i = 0; i < inventoryObjects.Count; i++)
		{
			if (inventoryObjects[i].GetComponent<InventoryItem>().GetName() == removeName)
			{
				Destroy(inventoryObjects[i]);
				inventoryObjects.Remove(inventoryObjects[i]);

				StateManager.SetState(removeName, "used");
				removeName = string.Empty;
				recalculateItemsPosition();

				return;
			}
		}
	}

	/// <summary>
	/// Returns true only when the bar is almost fully shown and the cursor is above y 5.
	/// </summary>
	public static bool IsClickTakenOver()
	{
		return visibleProgress > 0.99f && Globals.GetInputManager().GetCursorPosition().y > 5.0f;
	}

	/// <summary>
	/// Spreads items 2 units apart and centred on x 0, with slot i at 2i − (n − 1); for 3 items
	/// that gives −2, 0 and 2. Each item then slides from its current x to its new x through
	/// OffsetState.
	/// </summary>
	public static void recalculateItemsPosition()
	{
        Vector3 temp = Vector3.zero;

		for (int i = 0; i < inventoryObjects.Count; i++)
		{
			temp = inventoryObjects[i].transform.localPosition;
			temp.x = (i * 2.0f) - (inventoryObjects.Count - 1);

			Debug.Log("[" + i + "]   =   " + temp.x);

			inventoryObjects[i].GetComponent<InventoryItem>().OffsetState(inventoryObjects[i].transform.localPosition.x, temp.x);
		}
	}

	/// <summary>
	/// The new item starts 2 units right of the last one, or at 0 when the list is empty, then the
	/// recalculation slides every item into its centred slot. This needs an object named
	/// "Inventory" that carries this component.
	/// </summary>
	public static void Add(string name)
	{
		StateManager.SetState(name, "1");
		visibleTime = 2.25f;

		GameObject itemPrefab = GameObject.Find("Inventory").GetComponent<Inventory>().inventoryItemPrefab;
		GameObject inventoryItem = (GameObject) GameObject.Instantiate(itemPrefab);
		inventoryItem.transform.parent = GameObject.Find("Inventory").transform;

		Vector3 temp = Vector3.zero;
		if (inventoryObjects.Count > 0)
		{
			temp.x = inventoryObjects[inventoryObjects.Count-1].transform.localPosition.x + 2.0f;
		}
		inventoryItem.transform.localPosition = temp;
		inventoryItem.GetComponent<InventoryItem>().SetName(name);
		inventoryItem.GetComponent<InventoryItem>().SetIcon(GetIcon(name));
		inventoryItem.GetComponent<InventoryItem>().ChangeState(InventoryItem.State.FadeIn);

		inventoryObjects.Add(inventoryItem);

		recalculateItemsPosition();
	}

	/// <summary>
	/// The small threshold means a bar that is still fading out counts as visible until it is
	/// almost gone.
	/// </summary>
	public static bool GetVisible()
	{
		return visibleProgress > 0.01f;
	}

	/// <summary>
	/// Does nothing when there are no items. Otherwise it jumps straight to the y-8.8 end with full
	/// button and background alpha. Setting visibleTime to -1 cancels a timed show started by Add.
	/// </summary>
	public static void ForceHide()
	{
		if (inventoryObjects.Count == 0)
		{
			return;
		}

		// apply transparency to background image of this object
		visibleProgress  = 0.0f;
		position.y       = iTween.easeOutSine(8.8f, 6.25f, visibleProgress);
		inventoryButtonColor.a = 1 - visibleProgress;
		inventoryButtonSpriteRenderer.color = inventoryButtonColor;
		inventoryBackgroundColor.a = 1 - visibleProgress;
		inventoryBackgroundSpriteRenderer.color = inventoryBackgroundColor;
		visibleTime = -1.0f;
	}

	void Update()
	{
		// A positive visibleTime keeps the bar shown while it counts down.
		visibleTime -= Time.deltaTime;

		if (removeName != string.Empty)
		{
			removeProgress += Time.deltaTime / 1.25f;
			if (removeProgress >= 1.0f)
			{
				Remove();
			}
		}

		// The bar stays hidden during the sleep animations and while the cursor carries one of the
		// item-use tags that InventoryItem sets.
		if (((Globals.GetInputManager().GetCursorPosition().y > 5.0f && 
		    Globals.GetInputManager().IsCursorVisible()) 
		    || 
		    visibleTime > 0.0f || removeName != string.Empty) &&
		    Globals.GetBulbBoy().aManager.GetActualAnimation() != "idlesleepstart" &&
		    Globals.GetBulbBoy().aManager.GetActualAnimation() != "idlesleep1" &&
		    Globals.GetBulbBoy().aManager.GetActualAnimation() != "idlesleep2" &&
		    Globals.GetInputManager().GetCursorTag() != "usebroom" &&
		    Globals.GetInputManager().GetCursorTag() != "usefly" &&
		    Globals.GetInputManager().GetCursorTag() != "usebeetle" &&
		    Globals.GetInputManager().GetCursorTag() != "usecentipede")
		{
			if (visibleTime < 0.0f)
			{
				visibleTime = -1.0f;
			}
			// The bar shows in 0.16 seconds but hides in 0.4 seconds.
			visibleProgress += Time.deltaTime / 0.16f;
			visibleProgress = Mathf.Clamp01(visibleProgress);
			position.y = iTween.easeOutSine(8.8f, 6.25f, visibleProgress);
		}
		else
        {
			visibleProgress -= Time.deltaTime / 0.4f;
			visibleProgress = Mathf.Clamp01(visibleProgress);
			position.y = iTween.easeOutSine(8.8f, 6.25f, visibleProgress);
		}

        // With no items the button keeps its last alpha, which Start sets to 0.
        if (inventoryObjects.Count > 0)
            inventoryButtonColor.a = 1 - visibleProgress;
        inventoryBackgroundColor.a = 1 - visibleProgress;
		inventoryButtonSpriteRenderer.color = inventoryButtonColor;
		inventoryBackgroundSpriteRenderer.color = inventoryBackgroundColor;

		// The shared position, including the x set through SetPositionX, is applied every frame.
		transform.position = position;
	}
}
