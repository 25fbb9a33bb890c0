/*
 * Runs the under-bed scene where the centipede is fetched with a broom, as a state machine that
 * Update ticks only while Room1 is in its UnderBed state. In Free, CursorUpdate reads the shared
 * input manager. A broom click near the centipede starts the sequence, and any other click there
 * plays a failed grab. The hand then slides down and a broom frame animation plays. The centipede
 * and its collider follow a path computed from the current frame, the centipede is handed to
 * BulbBoy once, and after a short wait the room fades out. Start must run first, as it finds the
 * hand objects and resets the inventory flag.
 */
using UnityEngine;

public class Room1UnderBedCentipede : MonoBehaviour {
    public enum State {
        Free,
        HideHand,
        BroomAnim,
        ShowHand,
        WaitAndReturn
    }

    public GameObject colliderObject;

    private GameObject broomHand;
    private SpriteRenderer broomHandSpriteRenderer;
    private FramesAnimation broomTakeAnimation;
    private GameObject hand;
    private State state = State.Free;

    private float animProgress = 0.0f;
    private Vector3 handPosition = Vector3.zero;
    /// <summary>
    /// Resting height of the hand, used as the baseline by both HideHand and ShowHand.
    /// </summary>
    private float handOrginalY;

    private bool taken = false;
    private FramesAnimation handAnimation;
    private Vector3 centipedePosition;
    private float waitTime;

    void Start() {
        hand = GameObject.Find("plansza01_podlozkiem_dlon");
        handAnimation = FramesAnimation.GetByName(hand, "trytake");

        broomHand = GameObject.Find("podLozkiem_poRobala_00000");
        broomHandSpriteRenderer = broomHand.GetComponent<SpriteRenderer>();
        broomTakeAnimation = FramesAnimation.GetByName(broomHand, "broomtake");
        // CursorUpdate only reacts while this flag is "0".
        StateManager.SetState("inventory:centipede", "0");

        handOrginalY = hand.transform.position.y;

        // Starting point of the centipede's flight path in BroomAnim.
        centipedePosition = transform.position;
    }

    public State GetState() {
        return state;
    }

    void CursorUpdate() {
        Vector3 pos = transform.position;
        // Z is zeroed on both points so the 2-unit distance check below is measured in the XY
        // plane only.
        pos.z = 0.0f;
        Vector3 cursorPos = Globals.GetInputManager().GetCursorPosition();
        cursorPos.z = 0.0f;
        if(StateManager.GetState("inventory:centipede") == "0") {
            if(Globals.GetInputManager().GetCursorTag() == "usecentipede" || Globals.GetInputManager().GetCursorTag() == "usebeetle" || Globals.GetInputManager().GetCursorTag() == "usefly") {
                if(Globals.GetInputManager().Click() && !Inventory.GetVisible()) {
                    Globals.GetInputManager().SetBlockTillClick(false);
                }
            }

            if(Vector3.Distance(cursorPos, pos) < 2.0f) {
                Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Take, "centipede");
                if(Globals.GetInputManager().GetCursorTag() == "usebroom") {
                    if(Globals.GetInputManager().Click()) {
                        state = State.HideHand;
                        Globals.GetInputManager().HideCursor();
                        Globals.GetInputManager().SetBlockTillClick(false);
                        animProgress = 0.0f;
                        // Captured so x and z stay fixed while HideHand animates only y.
                        handPosition = hand.transform.position;
                    }
                } else {
                    if(Globals.GetInputManager().Click()) {
                        // While this plays, the Free state hides the cursor.
                        handAnimation.StartAnimating(FramesAnimation.Direction.Forward, true);
                        Globals.GetBulbBoy().EffortAnimation(false);
                    }
                }
            } else {
                if(Globals.GetInputManager().GetCursorTag() == "usebroom" && Globals.GetInputManager().Click() && !Inventory.GetVisible()) {
                    Globals.GetInputManager().SetBlockTillClick(false);
                }
            }
        }
    }

    void Update () {
        if(Room1.GetState() == Room1.State.UnderBed) {
            switch(state) {
                case State.Free:
                {
                    if(handAnimation.IsAnimating()) {
                        Globals.GetInputManager().HideCursor();
                    } else {
                        Globals.GetInputManager().ShowCursor();
                    }

                    CursorUpdate();
                }
                break;
                case State.HideHand:
                {
                    // Dividing by 0.45 makes the move last about 0.45 s, and the ease-out curve
                    // lowers the hand by up to 4.2 units below its resting height.
                    animProgress += Time.deltaTime / 0.45f;
                    animProgress = Mathf.Clamp01(animProgress);
                    handPosition.y = handOrginalY - 4.2f * iTween.easeOutCubic(0.0f, 1.0f, animProgress);
                    hand.transform.position = handPosition;

                    if(animProgress >= 1.0f) {
                        state = State.BroomAnim;
                        broomHand.renderer.enabled = true;
                        broomTakeAnimation.StartAnimating(FramesAnimation.Direction.Forward, true);
                    }
                }
                break;
                case State.WaitAndReturn:
                {
                    waitTime += Time.deltaTime;

                    // After more than a second, and while the inventory is hidden, this asks the
                    // Room component to start its fade.
                    if(waitTime > 1.0f && !Inventory.GetVisible()) {
                        GameObject room = GameObject.Find("Room");
                        Room1 room1 = room.GetComponent<Room1>();
                        room1.StartFadeToMain();
                    }
                }
                break;
                case State.ShowHand:
                {
                    animProgress += Time.deltaTime / 0.45f;
                    animProgress = Mathf.Clamp01(animProgress);
                    // Same curve with its ends swapped, raising the hand from 4.2 units down back
                    // to its resting height.
                    handPosition.y = handOrginalY - 4.2f * iTween.easeOutCubic(1.0f, 0.0f, animProgress);
                    hand.transform.position = handPosition;

                    if(animProgress >= 1.0f) {
                        state = State.Free;
                        Globals.GetInputManager().ShowCursor(); 
                    }
                }
                break;
                case State.BroomAnim:
                {
                    // Frames below 8 draw the broom hand at sorting order 2; later frames drop it
                    // to 0.
                    if(broomTakeAnimation.GetFrame() < 8.0f) {
                        broomHandSpriteRenderer.sortingOrder = 2;
                    } else {
                        broomHandSpriteRenderer.sortingOrder = 0;
                    }

                    // fly
                    if(broomTakeAnimation.GetFrame() > 23.0f) {
                        // s runs from 0 at frame 23 to 1 at frame 52. At frame 37.5, s = 0.5, so
                        // the centipede moves about 2.83 right and 3.5 down from its start.
                        float s = (broomTakeAnimation.GetFrame() - 23.0f) / (52.0f - 23.0f);
                        Vector3 p = centipedePosition;
                        p.x += 4.0f * Mathf.Sin(Mathf.PI * 0.5f * s);
                        p.y -= s * 7.0f;

                        if(broomTakeAnimation.GetFrame() < 10.0f) {
                            p.y += s * 4.0f;
                        }

                        // Adds a further drop past frame 38. At frame 45.5 that is 7.5/15*7 = 3.5
                        // more units down.
                        if(broomTakeAnimation.GetFrame() > 38.0f) {
                            p.y -= (broomTakeAnimation.GetFrame() - 38.0f) / (53.0f - 38.0f) * 7.0f;
                        }

                        transform.position = p;
                        colliderObject.transform.position = p;
                    }

                    // The taken flag makes TakeCentipede run only once, although every later frame
                    // above 23 passes the frame test.
                    if(taken == false && broomTakeAnimation.GetFrame() > 23.0f) {
                        taken = true;
                        GameObject bb = GameObject.Find("BulbBoy");
                        BulbBoy bulbBoy = bb.GetComponent<BulbBoy>();
                        Room1.TakeCentipede(bulbBoy);
                    }

                    // Once the broom animation finishes, the broom hand is hidden and the wait
                    // before leaving begins.
                    if(broomTakeAnimation.IsAnimatingFinished()) {
                        broomHand.renderer.enabled = false;
                        state = State.WaitAndReturn;
                        animProgress = 0.0f;
                    }
                }
                break;
            }
        }
	}
}
