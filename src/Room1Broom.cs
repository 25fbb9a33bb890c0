/*
 * Lets the broom be picked up in Main: within 1.5 units and left of x 10.27, the cursor turns to
 * Take with tag broom, and a click makes the broom BulbBoy's target.
 */
using UnityEngine;

public class Room1Broom : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
// Marks the broom as not yet taken; the hover check works only while this value is 0.
StateManager.SetState("inventory:broom", "0");
    }

    private void CursorUpdate()
    {
        Vector3 broomPos = transform.position;
        broomPos.z = 0;

        Vector3 mPos = Globals.GetInputManager().GetCursorPosition();
        mPos.z = 0;
        if (StateManager.GetState("inventory:broom") == "0" && Vector3.Distance(broomPos, mPos) < 1.5f && mPos.x < 10.27f)
        {
            if (Globals.GetInputManager().Click())
            {
                GameObject.Find("BulbBoy").GetComponent<BulbBoy>().SetTargetObject(this.gameObject);
            }
            Globals.GetInputManager().
                SetCursorTypeAndTag(InputManager.CursorType.Take, "broom");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Room1.GetState() != Room1.State.Main)
            return;

        CursorUpdate();
    }
}
