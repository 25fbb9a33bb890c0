/*
 * Drives a sprite cursor and hover highlights for scene objects, plus mouse helpers for other
 * scripts. Each frame Update samples the left button and mouse position, moves the object named
 * "Cursor" to the mouse point offset by the current hotspot, and swaps its sprite when the type or
 * tag requested since the last Update differs from the one shown. Scripts request a look through
 * SetCursorTypeAndTag; Update resets the request to Standard with an empty tag at its end, so most
 * looks must be requested every frame to stay. updateHover fades highlights for the active tag,
 * and CastRayToGround searches for screen points over "Ground" colliders.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {

    /// <summary>
    /// Requested look of the cursor; Update gives Standard, Over, Take, Return, Touch and Move
    /// their own sprite and hotspot, picks the Use sprite from the tag, and leaves the sprite as it
    /// was for Nothing.
    /// </summary>
    public enum CursorType{
        Nothing,
        Standard,
        Move,
        Over,
        Take,
        Return,
        Touch,
        Use
    };
    //standard cursor
    public Sprite cursorStandard;
    public Sprite cursorOver;
    public Sprite cursorTake;
    public Sprite cursorReturn;
    public Sprite cursorTouch;
    public Sprite cursorMove;
    /// <summary>
    /// These four are picked by the tag, not the type, while the type is Use: "usefly",
    /// "usecentipede", "usebeetle" and "usebroom".
    /// </summary>
    public Sprite cursorUseFly;
    public Sprite cursorUseCentipede;
    public Sprite cursorUseBeetle;
    public Sprite cursorUseBroom;
    //hovers
    float hoverTime;
    /// <summary>
    /// Names of the highlight renderers faded in during the last updateHover call, joined without
    /// separators; HideOneHover tests it with Contains.
    /// </summary>
    string hoverName = string.Empty;
    SpriteRenderer hoverBed;
    SpriteRenderer hoverDoor;
    SpriteRenderer hoverKrolik;
    SpriteRenderer hoverSpider;
    SpriteRenderer hoverSzafa;
    SpriteRenderer hoverCentipede;
    SpriteRenderer hoverKabel;
    SpriteRenderer hoverMiotla;
    SpriteRenderer hoverDrawer;
    SpriteRenderer hoverFly;
    SpriteRenderer hoverBeetle;
    SpriteRenderer hoverHole;
    SpriteRenderer hoverZapalki1;
    SpriteRenderer hoverZapalki2;
    SpriteRenderer hoverScissors1;
    SpriteRenderer hoverScissors2;
    SpriteRenderer hoverMeter;
    SpriteRenderer hoverGum;

    /// <summary>
    /// Each highlight's alpha carried from frame to frame; the fades change these by ref and then
    /// copy them to the renderer, starting from fully transparent.
    /// </summary>
    Color hoverBedColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverDoorColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverKrolikColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverSpiderColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverSzafaColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverCentipedeColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverKabelColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverMiotlaColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverDrawerColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverFlyColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverBeetleColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverHoleColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverZapalki1Color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverZapalki2Color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverScissors1Color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverScissors2Color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverMeterColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    Color hoverGumColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);

    /// <summary>
    /// When false, Start looks up no highlight objects and updateHover returns at once.
    /// </summary>
    public bool hoversEnabled;

    Vector3 cursorRotation = Vector3.zero;
    float backgroundDistance = 20.0f;
    Vector3 castedMousePosition = Vector3.zero;
    Vector2 clickPosition2D = Vector2.zero;

    /// <summary>
    /// type and cursorTag are what Update last applied, newType and newCursorTag hold the pending
    /// request, and typeTmp keeps the last type requested while the cursor is blocked.
    /// </summary>
    CursorType type = CursorType.Standard;
    CursorType typeTmp = CursorType.Standard;
    CursorType newType = CursorType.Standard;

    /// <summary>
    /// Hotspots are divided by 100 and added to the cursor sprite position; SetCursorPosition shows
    /// the resulting offsets.
    /// </summary>
    Vector2 centerUse = new Vector2(17, 3);
    Vector2 centerOver = new Vector2(17, 1);
    Vector2 centerStandard = new Vector2(17 , 3);
    Vector2 centerReturn = new Vector2(0, 57);
    Vector2 centerTake = new Vector2(0, 56);
    Vector2 centerTouch = new Vector2(17, 1);
    Vector2 centerMove = new Vector2(17, 3);

    Vector2 cursorHotSpot = Vector2.zero;

    GameObject bulbBoyObject;
    Vector3 cursorPosition;

    Color color = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// Left-button state from this and the previous Update, used by Click for the press edge.
    /// </summary>
    bool actClick;
    bool oldcClick;

    string cursorTag;
    string newCursorTag;

    public void ShowCursor(){
        if(cusorSpriteObject)
            cusorSpriteRenderer.enabled = true;
    }

    public void HideCursor(){
        if(cusorSpriteObject)
            cusorSpriteRenderer.enabled = false;
    }

    public bool IsCursorVisible(){
        if(!cusorSpriteObject)
            return false;
        return cusorSpriteRenderer.enabled;    
    }

    /// <summary>
    /// Turned on by any Use request and turned off only through SetBlockTillClick; while on, each
    /// request also records its type in typeTmp.
    /// </summary>
    bool blockCursorTillClick;

    SpriteRenderer cusorSpriteRenderer;
    GameObject cusorSpriteObject;

    Color orginalColor;

    void Awake(){
        // Without a "Cursor" object the show, hide and visibility calls do nothing or report
        // hidden, the sprite is never moved or swapped, and hover fade-in never starts because
        // IsCursorVisible returns false.
        cusorSpriteObject = GameObject.Find("Cursor");
        if(cusorSpriteObject){
            cusorSpriteRenderer = cusorSpriteObject.GetComponent<SpriteRenderer>();
        }
    }

    void Start () {
        bulbBoyObject = GameObject.Find("BulbBoy");
        if(cusorSpriteObject){
            SetCursor(cursorStandard, centerStandard);
            orginalColor = cusorSpriteRenderer.color;
            color = orginalColor;
        }
        // Every named highlight object must exist and be active here, since GameObject.Find
        // returns null otherwise and the GetComponent call on it throws.
        if(hoversEnabled){
            hoverBed = GameObject.Find("HoverBed").GetComponent<SpriteRenderer>();
            hoverDoor = GameObject.Find("HoverDoor").GetComponent<SpriteRenderer>();
            hoverKrolik = GameObject.Find("HoverKrolik").GetComponent<SpriteRenderer>();
            hoverSpider = GameObject.Find("HoverSpider").GetComponent<SpriteRenderer>();
            hoverSzafa = GameObject.Find("HoverSzafa").GetComponent<SpriteRenderer>();
            hoverCentipede = GameObject.Find("HoverCentipede").GetComponent<SpriteRenderer>();
            hoverKabel = GameObject.Find("HoverKabel").GetComponent<SpriteRenderer>();
            hoverMiotla = GameObject.Find("HoverMiotla").GetComponent<SpriteRenderer>();
            hoverDrawer = GameObject.Find("HoverDrawer").GetComponent<SpriteRenderer>();
            hoverFly = GameObject.Find("HoverFly").GetComponent<SpriteRenderer>();
            hoverBeetle = GameObject.Find("hoverBeetle").GetComponent<SpriteRenderer>();
            hoverHole = GameObject.Find("hoverHole").GetComponent<SpriteRenderer>();
            hoverZapalki1 = GameObject.Find("hoverZapalki1").GetComponent<SpriteRenderer>();
            hoverZapalki2 = GameObject.Find("hoverZapalki2").GetComponent<SpriteRenderer>();
            hoverScissors1 = GameObject.Find("hoverScissors1").GetComponent<SpriteRenderer>();
            hoverScissors2 = GameObject.Find("hoverScissors2").GetComponent<SpriteRenderer>();
            hoverMeter = GameObject.Find("hoverMeter").GetComponent<SpriteRenderer>();
            hoverGum = GameObject.Find("hoverGum").GetComponent<SpriteRenderer>();


            Color c = new Color(1.0f, 1.0f, 1.0f, 0.25f);
            hoverBed.color = c;
            hoverDoor.color = c;
            hoverKrolik.color = c;
            hoverSpider.color = c;
            hoverSzafa.color = c;
            hoverCentipede.color = c;
            hoverKabel.color = c;
            hoverMiotla.color = c;
            hoverDrawer.color = c;
            hoverFly.color = c;
            c = new Color(1.0f, 1.0f, 1.0f, 0.7f);
            hoverBeetle.color = c;
            hoverZapalki1.color = c;
            hoverZapalki2.color = c;
            hoverScissors1.color = c;
            hoverScissors2.color = c;
            hoverMeter.color = c;
            hoverHole.color = c;
            hoverGum.color = c;
        }
    }

    /// <summary>
    /// Length in seconds of the window in which a newly hovered highlight fades in and is spared by
    /// HideOneHover.
    /// </summary>
    float hoverShowTime = 0.1f;

    /// <summary>
    /// The highlights being faded in are skipped only during the window. Others fade at 2 alpha per
    /// second inside it and 0.5 per second after it, never below 0.
    /// </summary>
    void HideOneHover(SpriteRenderer sp, ref Color C){
        if(hoverTime < hoverShowTime && hoverName.Contains(sp.name))
            return;
        if(hoverTime < hoverShowTime){
            // Dividing by 0.5 makes this 2 per second: about 0.033 per frame at 60 fps, so a
            // highlight at the 0.35 cap clears in about 0.18 s.
            C.a -= Time.deltaTime / 0.5f;
        }else{
            // At 0.5 per second an alpha of 0.35 takes 0.7 s to reach 0.
            C.a -= Time.deltaTime / 2.0f;
        }
        if(C.a < 0)
            C.a = 0;
        sp.color = C;
    }
    
    /// <summary>
    /// hoverName is set even after the window ends, so a steady hover keeps its names and does not
    /// restart hoverTime; an object with two highlights adds both names. The cap is 1.0 in the
    /// Room1 Drawer state and 0.35 otherwise.
    /// </summary>
    void FadeInHover(SpriteRenderer sp, ref Color C){
        hoverName += sp.name;
        if(hoverTime >= hoverShowTime)
            return;
        // At 2.5 per second over the 0.1 s window alpha gains about 0.25; once hoverTime passes
        // the window, fade-in stops and HideOneHover fades even a still-hovered highlight at 0.5
        // per second.
        C.a += Time.deltaTime / 0.4f;
        if(Room1.GetState() == Room1.State.Drawer){
            Debug.Log(C.a);
            if(C.a > 1f)
                C.a = 1.0f;
        } else {
        if(C.a > 0.35f)
            C.a = 0.35f;
            }
        sp.color = C;
    }

    void HideHovers(){
        HideOneHover(hoverBed, ref hoverBedColor);
        HideOneHover(hoverDoor, ref hoverDoorColor);
        HideOneHover(hoverKrolik, ref hoverKrolikColor);
        HideOneHover(hoverSpider, ref hoverSpiderColor);
        HideOneHover(hoverSzafa, ref hoverSzafaColor);
        HideOneHover(hoverCentipede, ref hoverCentipedeColor);
        HideOneHover(hoverKabel, ref hoverKabelColor);
        HideOneHover(hoverMiotla, ref hoverMiotlaColor);
        HideOneHover(hoverDrawer, ref hoverDrawerColor);
        HideOneHover(hoverFly, ref hoverFlyColor);
        HideOneHover(hoverBeetle, ref hoverBeetleColor);
        HideOneHover(hoverZapalki1, ref hoverZapalki1Color);
        HideOneHover(hoverZapalki2, ref hoverZapalki2Color);
        HideOneHover(hoverScissors1, ref hoverScissors1Color);
        HideOneHover(hoverScissors2, ref hoverScissors2Color);
        HideOneHover(hoverMeter, ref hoverMeterColor);
        HideOneHover(hoverHole, ref hoverHoleColor);
        HideOneHover(hoverGum, ref hoverGumColor);
    }

    public void updateHover(string tag){
        if(!hoversEnabled)
            return;
        // HideHovers must run before hoverName is cleared, because it still needs last frame's
        // names to spare the highlights being faded in.
        HideHovers();
        string oldHoverName = hoverName;
        hoverName = string.Empty;
        // With no tag or a hidden cursor nothing is faded in and hoverName stays empty, so on the
        // next call no highlight is spared.
        if(tag == string.Empty || !IsCursorVisible()){
            hoverTime = 0.0f;
            return;
        }
        hoverTime += Time.deltaTime;
        switch(tag){
            case "bed":
                FadeInHover(hoverBed, ref hoverBedColor);
                break;
            case "klamka1":
            // Both tags share one highlight, so moving between them keeps hoverName unchanged and
            // hoverTime keeps running.
            case "klamka2":
                FadeInHover(hoverDoor, ref hoverDoorColor);
                break;
            case "krolik":
                FadeInHover(hoverKrolik, ref hoverKrolikColor);
                break;
            case "spider":
                FadeInHover(hoverSpider, ref hoverSpiderColor);
                break;
            case "szafa":
                FadeInHover(hoverSzafa, ref hoverSzafaColor);
                break;
            case "broom":
                FadeInHover(hoverMiotla, ref hoverMiotlaColor);
                break;
            case "centipede":
                FadeInHover(hoverCentipede, ref hoverCentipedeColor);
                break;
            case "electric_off":
            case "electric_on":
                FadeInHover(hoverKabel, ref hoverKabelColor);
                break;
            case "drawer":
                FadeInHover(hoverDrawer, ref hoverDrawerColor);
                break;
            case "flydead":
            case "flyfly":
                FadeInHover(hoverFly, ref hoverFlyColor);
                break;
            case "beetle":
                FadeInHover(hoverBeetle, ref hoverBeetleColor);
                break;
            case "beetleblink_hole":
                FadeInHover(hoverHole, ref hoverHoleColor);
                break;
            case "zapalki":
                FadeInHover(hoverZapalki1, ref hoverZapalki1Color);
                FadeInHover(hoverZapalki2, ref hoverZapalki2Color);
                break;
            case "scissors":
                FadeInHover(hoverScissors1, ref hoverScissors1Color);
                FadeInHover(hoverScissors2, ref hoverScissors2Color);
                break;
            case "meter":
                FadeInHover(hoverMeter, ref hoverMeterColor);
                break;
            case "beetleblink_gum":
                FadeInHover(hoverGum, ref hoverGumColor);
                break;
        }
        // The window restarts when the set of names changes: moving from "bed" to "spider" turns
        // "HoverBed" into "HoverSpider" and resets hoverTime, while a tag outside the switch
        // leaves hoverName empty.
        if(oldHoverName != hoverName){
            hoverTime = 0;
        }
    }

    public bool GetBlockTillClick(){
        return blockCursorTillClick;
    }

    /// <summary>
    /// Besides setting the flag it forces type to Standard, so Update stops treating the cursor as
    /// Use and applies the next differing request.
    /// </summary>
    public void SetBlockTillClick(bool s){
        Debug.Log("SetBlockTillClick:" + blockCursorTillClick);
        type = CursorType.Standard;
        blockCursorTillClick = s;
    }

    public void SetCursorTypeAndTag(CursorType ct, string tag){
        if(blockCursorTillClick){
            // Update reads typeTmp to dim the use sprite to 60 percent when the latest request is
            // Standard.
            typeTmp = ct;
            // A click seen while blocked is only logged; the block itself stays on.
            if(Click()){
                Debug.Log("undo block:" + ct);
            }
        }
        newCursorTag = tag;
        newType = ct;
        if(ct == CursorType.Use)
            blockCursorTillClick = true; 
    }

    public string GetCursorTag(){
        return cursorTag;
    }

    public Vector3 GetCursorPosition(){
        return cursorPosition;
    }

    /// <summary>
    /// First casts at the sampled mouse point; on a miss it moves the screen point by a
    /// twenty-fifth of the screen height and keeps casting. On a 1080-pixel-high screen the step is
    /// 43.2 pixels, and if actY is below the first cast's y the search moves down the screen. With
    /// recurrency false it returns false after the first miss.
    /// </summary>
    public bool CastRayToGround(float actY, bool recurrency = true){
        int castCount = 0;
        Vector2 mousePosition = clickPosition2D;
        if(CastRayToGroundStep(ref mousePosition, 0, ref castCount))
            return true;
        float step = Screen.height / 25f;
        // castedMousePosition here still holds the first cast's point, so the direction compares
        // actY with that world y.
        if(actY < castedMousePosition.y)
            step *= -1;
        mousePosition.y += step;
        if(recurrency)
            return CastRayToGroundStep(ref mousePosition, step, ref castCount);
        return false;
    }
    
    public bool  CastRayToGroundStep(ref Vector2 mousePosition, float step, ref int castCount){
        RaycastHit2D[] hits;
        Ray ray;
        castCount++;
        ray = Camera.main.ScreenPointToRay(mousePosition);
        // Every cast, hit or miss, leaves its point 20 units along the ray with this object's z,
        // which GetCastedToGroundPosition returns afterwards.
        castedMousePosition = ray.origin + ray.direction * backgroundDistance;
        castedMousePosition.z = transform.position.z;
        // The counter rises before this test, so at most 100 raycasts run; the 101st call returns
        // false after only updating castedMousePosition.
        if(castCount > 100) return false;
        hits = Physics2D.RaycastAll( ray.origin, ray.direction );
        for(int i = 0 ; i < hits.Length ; i++){
            // Any hit tagged "Ground" anywhere along the ray is enough.
            if(hits[i].collider.tag == "Ground"){
                return true;
            }
        }
        // step is 0 only for the first cast, which therefore never recurses.
        if(step != 0) {
            mousePosition.y += step;
            return CastRayToGroundStep(ref mousePosition, step, ref castCount);
        }
        return false;
    }

    public Vector3 GetCastedToGroundPosition(){
        return castedMousePosition;
    }

    /// <summary>
    /// True only for an Update in which the left button went from up to down; while it is held both
    /// samples are true and this returns false.
    /// </summary>
    public bool Click(){
        return (actClick && !oldcClick);
    }

    void SetCursorPosition(){
        if(cusorSpriteObject){
            Ray ray;
            Vector3 cusPos;

            ray = Camera.main.ScreenPointToRay (Input.mousePosition);
            // The cursor is placed one unit along the mouse ray from the ray origin.
            cursorPosition = ray.origin + ray.direction;


            cusPos = cursorPosition;
            // Worked offsets: centerStandard (17, 3) gives +0.18 in x and -0.34 in y; centerReturn
            // (0, 57) gives +0.01 and +0.20.
            cusPos.x += cursorHotSpot.x / 100f + 0.01f;
            cusPos.y += cursorHotSpot.y / 100f - 0.37f;

            cusorSpriteObject.transform.position = cusPos;
        }
    }

    void SetCursor(Sprite s, Vector2 hotspot){
        if(cusorSpriteObject){
            cusorSpriteRenderer.sprite = s;
            // The stored color is applied only when Globals.GetBulbBoy() returns something; the
            // hotspot is kept even without a cursor object.
            if(Globals.GetBulbBoy()){
                cusorSpriteRenderer.color = color;
            }
        }
        cursorHotSpot = hotspot;
    }

    void Update () {
        
        // oldcClick must be copied before sampling, or Click could never see the press edge.
        oldcClick = actClick;
        actClick = Input.GetMouseButton(0);

        clickPosition2D = Input.mousePosition;

        SetCursorPosition ();

        // Changes are handled when the pending request differs from the applied one; otherwise
        // only the hover fades run, for the applied tag.
        if(newType != type || cursorTag != newCursorTag){
            updateHover(newCursorTag);

            color = orginalColor;
            // While type is Use the request is not adopted: type and cursorTag stay, and only
            // SetBlockTillClick moves type back to Standard.
            if(type == CursorType.Use){
                // Update's own reset sets typeTmp to Standard while blocked, so the use sprite is
                // dimmed unless another request arrives before the next Update.
                if(typeTmp == CursorType.Standard){
                    color.r = orginalColor.r * 0.6f;
                    color.g = orginalColor.g * 0.6f;
                    color.b = orginalColor.b * 0.6f;
                }

                if(cursorTag == "usefly"){
                    SetCursor(cursorUseFly, centerUse);
                }
                else if(cursorTag == "usebeetle"){
                    SetCursor(cursorUseBeetle, centerUse);
                }
                else if(cursorTag == "usecentipede"){
                    SetCursor(cursorUseCentipede, centerUse);
                }
                else if(cursorTag == "usebroom"){
                    SetCursor(cursorUseBroom, centerUse);
                }
            }
            else {
            // This branch has no case for Use, so a Use request gets its sprite only on a later
            // Update through the branch above.
            type = newType;
            cursorTag = newCursorTag;
            color = orginalColor;
            if(type == CursorType.Standard){
                SetCursor(cursorStandard, centerStandard);
            } 
            else if(type == CursorType.Over){
                SetCursor(cursorOver, centerOver);
            }
            else if(type == CursorType.Take){
                SetCursor(cursorTake, centerTake);
            }
            else if(type == CursorType.Return){
                SetCursor(cursorReturn, centerReturn);
            }
            else if(type == CursorType.Touch){
                SetCursor(cursorTouch, centerTouch);
            }
            else if(type == CursorType.Move){
                SetCursor(cursorMove, centerMove);
            }
            }
        }
        else {
        updateHover(cursorTag);
        }
        // Clearing the request here means a look holds only while some script requests it every
        // frame, except Use, which the branch above keeps.
        SetCursorTypeAndTag( CursorType.Standard, string.Empty);
    }

}
