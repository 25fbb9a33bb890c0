/*
 * While Room1 is in its UnderBed state, shows a Return cursor with the pointer below y -5.5, where
 * a click fades the room out.
 */
using UnityEngine;

public class Room1UnderBedReturn : MonoBehaviour {
    void Start () {
	}

    void CursorUpdate() {
        if(Globals.GetInputManager().GetCursorPosition().y < -5.5f) {
            // Skipped while the broom is selected, so its cursor is kept.
            if(Globals.GetInputManager().GetCursorTag() != "usebroom") {
                Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Return, "underbed_return");
                if(Globals.GetInputManager().Click()) {
                    GameObject room = GameObject.Find("Room");
                    Room1 room1 = room.GetComponent<Room1>();
                    room1.StartFadeToMain();
                }
            }
        }
    }

    void Update () {
        if(Room1.GetState() == Room1.State.UnderBed) {
            CursorUpdate();
        }
	}
}
