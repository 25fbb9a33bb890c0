/*
 * Makes the drawer clickable in Main while active, like the bed: within 1.5 units the cursor shows
 * Over with tag drawer, and a click makes the drawer BulbBoy's target.
 */
using UnityEngine;

public class Room1Drawer : MonoBehaviour
{
    public bool active = true;
    // Use this for initialization
    void Start()
    {

    }

    private void CursorUpdate()
    {
        Vector3 drawerPos = transform.position;
        drawerPos.z = 0;

        Vector3 mPos = Globals.GetInputManager().GetCursorPosition();
        mPos.z = 0;
        if (Vector3.Distance(drawerPos, mPos) < 1.5f)
        {
            if (Globals.GetInputManager().Click())
            {
                GameObject.Find("BulbBoy").GetComponent<BulbBoy>().SetTargetObject(this.gameObject);
            }
            Globals.GetInputManager()
                .SetCursorTypeAndTag(InputManager.CursorType.Over, "drawer");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // TakeBeetle clears active once the beetle is taken.
        if (!active)
            return;

        if (Room1.GetState() != Room1.State.Main)
            return;

        CursorUpdate();
    }
}
