/*
 * Makes the bed clickable in Main while active: a cursor within 1.5 units in x and y shows the
 * Over cursor tagged bed, and a click makes the bed BulbBoy's target, so OnBulbBoyGetTarget later
 * runs the bed action.
 */
using UnityEngine;

public class Room1Bed : MonoBehaviour
{
    public bool active = true;
    // Use this for initialization
    void Start()
    {

    }

    private void CursorUpdate()
    {
        Vector3 bedPos = transform.position;
        bedPos.z = 0;

        Vector3 mPos = Globals.GetInputManager().GetCursorPosition();
        mPos.z = 0;
        if (Vector3.Distance(bedPos, mPos) < 1.5f)
        {
            if (Globals.GetInputManager().Click())
            {
                GameObject.Find("BulbBoy").GetComponent<BulbBoy>().SetTargetObject(this.gameObject);
            }
            Globals.GetInputManager()
                .SetCursorTypeAndTag(InputManager.CursorType.Over, "bed");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // TakeCentipede clears active, which turns the bed off for good.
        if (!active)
            return;

        if (Room1.GetState() != Room1.State.Main)
            return;

        CursorUpdate();
    }
}
