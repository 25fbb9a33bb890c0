using UnityEngine;

/// <summary>
/// Caches the lamp spark; Update does nothing yet.
/// </summary>
public class Room1LampShort : MonoBehaviour {

	private Room1ElectrocityOnTheLamp shortOnTheLamp;
	// Use this for initialization
	void Start () {
		shortOnTheLamp = GameObject.Find ("kabel_prad01OnTheLamp").GetComponent<Room1ElectrocityOnTheLamp>();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
