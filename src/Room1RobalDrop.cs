/*
 * Plays the dropfly animation, which drops a given sprite from a sack placed at a fixed offset
 * from BulbBoy, and passes the finish on to the spider. StartDrop ignores calls while dropfly is
 * already playing. The public endDrop flag becomes one EndDrop call on Room1Spider the next frame
 * it is seen set.
 */
using UnityEngine;

public class Room1RobalDrop : MonoBehaviour {

	private GameObject robalToDropSak;
	private SpriteRenderer robalToDropSpriteRenderer;
	// Use this for initialization
	void Start () {
		robalToDropSak = GameObject.Find ("RobalToDropSak");
		robalToDropSpriteRenderer = GetComponent<SpriteRenderer>();
		// Offset taken from the scene layout at start, flattened to z = 0 and moved 2.5 right, so
		// later drops follow BulbBoy wherever he stands.
		offset = robalToDropSak.transform.localPosition - GameObject.Find ("BulbBoy").transform.localPosition;
		offset.z = 0;
		offset.x += 2.5f;
	}

	private Vector3 orginalBBPosition;
	private Vector3 offset;

	public bool endDrop = false;

	public void StartDrop(Sprite s) {
		if (animation.IsPlaying ("dropfly"))
			return;
		robalToDropSpriteRenderer.sprite = s;
		robalToDropSak.transform.localPosition = GameObject.Find ("BulbBoy").transform.localPosition + offset;
		animation.Play ();
		endDrop = false;
	}

	
	// Update is called once per frame
	void Update () {
		// Clearing the flag before the call makes each setting produce a single EndDrop.
		if(endDrop) {
			endDrop = false;
			GameObject.Find ("pajak_default_00000").GetComponent<Room1Spider>().EndDrop();
		}
	}
}
