/*
 * Runs the first room as a state machine: a static State is switched on in Update each frame, and
 * the room's other scripts read it through GetState so they act only in Main. Play starts in
 * StartMove, where the camera eases in, and then moves to Main, where Room1MainLogic plays the
 * spider fright sequence keyed by the StateManager value bulbboy:spider. When BulbBoy reaches a
 * target, the static OnBulbBoyGetTarget acts on Globals.cursorTag, the tag left by the hovered
 * object's script. Bed and drawer first play an animation state, then CameraFade fades out and the
 * close-up is entered through a method name passed as a string; StartFadeToMain leads back through
 * ReturnToMain. The klamka2 action runs a timed door sequence in Main that switches to LastScene
 * and then fades to Pledge.
 */
using UnityEngine;

public class Room1 : MonoBehaviour
{
	/// <summary>
	/// Static copy of spiderExplosionWithHole, filled in Start, which Update reads when the last
	/// door opens to swap the spider explosion frame.
	/// </summary>
	public static Sprite spiderExplosionWithHole2;
	public Sprite spiderExplosionWithHole;

/// <summary>
/// Index 1 plays on entering the drawer view and index 0 on leaving it, so the DrawerGlobalSounds
/// object needs at least two AudioSources.
/// </summary>
private AudioSource[] drawerGlobalSounds;

    public GameObject drawerLight;
    public GameObject drawerShadow;
    public GameObject underBedLight;
    public GameObject underBedShadow;
    public GameObject underBedHand;

    private Room1UnderBedCentipede centipede;
    /// <summary>
    /// Anchor for the under-bed hand; the UnderBed state offsets the hand from this position each
    /// frame rather than from where it currently is.
    /// </summary>
    private Vector3 handOrginalPosition;

    private BulbBoy bb;
    private DustManager dustManager;

    public enum State
    {
        Hide,
        StartMove,
        Main,
        AnimUnderBed,
        UnderBed,
        AnimDrawer,
        Drawer,
        LastScene,
        Pledge,
        ShowHalf,
        Title
    }

    /// <summary>
    /// Static so the room's other scripts can check it through GetState without a reference; Start
    /// resets it because static values outlive a scene reload.
    /// </summary>
    private static State state = State.StartMove;

    /// <summary>
    /// Shared 0..1 timer for each step of the spider fright; each step resets it to 0 when it hands
    /// over to the next step.
    /// </summary>
    private float fearProgress;

    /// <summary>
    /// Which view was last entered; only drawer and bed pick a return animation in ReturnToMain,
    /// and the other values play none.
    /// </summary>
    private string lastScreen;

    /// <summary>
    /// Set by the klamka2 action; while it is true, Main runs the timed last-door sequence.
    /// </summary>
    private static bool lastScene;
    /// <summary>
    /// Armed when StartLastScene runs and cleared as soon as the fade to Pledge begins, so that
    /// fade starts only once.
    /// </summary>
    private static bool canFadeToPledge;
    /// <summary>
    /// Set by the klamka1 action and cleared in Main once OpenDoorHesitate has finished.
    /// </summary>
    private static bool waitToSpider;

    /// <summary>
    /// Last x of the under-bed light; Start does not reset it, so a new visit begins from the value
    /// left before.
    /// </summary>
    private static float cx;

    private Vector3 cameraStartPosition;
    private Vector3 cameraEndPosition;

    private float startmoveProgress;

    /// <summary>
    /// Seconds since the door sequence began in Main; StartLastScene sets it back to 0, so
    /// LastScene times everything from its own start.
    /// </summary>
    private float lastSceneTime;
    private bool lastDoorOpened;
    /// <summary>
    /// 0..1 progress of BulbBoy walking to HelperLastDoor; while it is still 0, the walk's start
    /// position has not yet been captured.
    /// </summary>
    private float lastDoorMoveProgress;
    private FramesAnimation bbWalk;
    private GameObject helperLastDoor;
    private Vector3 lastDoorBBStartPosition;
    private Color lastDoorLightCollor;
    private bool startKrolikAnim;
    private FramesAnimation krolikAnim;

    public GameObject lastSceneGameObject;
    private Light2D lastSceneLight;
    private Color lightColor;
    private Color color;
    private GameObject lastSceneKrolikObject;
    private SpriteRenderer lastSceneKrolikRenderer;
    private Vector3 lastSceneCameraPosition;
    private Vector3 lastSceneKrolikOrginalPosition;
    private Vector3 lastSceneKrolikOffset;
    private float lastSceneMoveProgress;
    private bool lastSceneStarted;
    private bool soundTrigger;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // OnBulbBoyGetTarget refuses most actions while this value is no.
        StateManager.SetState("room1:candothings", "yes");

// Bed and drawer stay usable until TakeCentipede and TakeBeetle switch these off.
StateManager.SetState("underbed", "on");
StateManager.SetState("drawer", "on");
bb = GameObject.Find("BulbBoy").GetComponent<BulbBoy>();
        dustManager = GameObject.Find("Camera").GetComponent<DustManager>();

StateManager.SetState("bulbboy:spider", "normal");

        handOrginalPosition = underBedHand.transform.position;

        dustManager.SetBulbPosition(transform.position, 0);

        centipede = GameObject.Find("plansza01_podlozkiem_robal").GetComponent<Room1UnderBedCentipede>();

        // StartMove eases the camera from the CameraStartPoint object to the camera's placed
        // position, which must be read here before Update starts moving the camera.
        cameraStartPosition = GameObject.Find("CameraStartPoint").transform.position;
        cameraEndPosition = Camera.main.transform.position;

        drawerGlobalSounds = GameObject.Find("DrawerGlobalSounds").GetComponents<AudioSource>();

        Globals.GetInputManager().HideCursor();

        // These statics are reset on every Start because static fields keep their values when the
        // scene is loaded again.
        state = State.StartMove;
        canFadeToPledge = false;
        lastDoorOpened = false;
        lastScene = false;
        waitToSpider = false;
        lastSceneTime = 0;
        lastDoorMoveProgress = 0;
        lastSceneMoveProgress = 0;
        bbWalk = FramesAnimation.GetByName(GameObject.Find("Body"), "Walking");
        helperLastDoor = GameObject.Find("HelperLastDoor");
        // Saved so the last-door fade can scale BulbBoy's light down from its starting colour.
        lastDoorLightCollor = bb.bbLight.LightColor;
        startKrolikAnim = false;
        krolikAnim = GameObject.Find("KrolikMonster").GetComponent<FramesAnimation>();
        lastSceneLight = lastSceneGameObject.GetComponent<Light2D>();
        lightColor = lastSceneLight.LightColor;
        lastSceneKrolikObject = GameObject.Find("KrolikMonster");
        lastSceneKrolikRenderer = lastSceneKrolikObject.GetComponent<SpriteRenderer>();
        lastSceneCameraPosition = Camera.main.transform.position;
        lastSceneKrolikOrginalPosition = lastSceneKrolikObject.transform.localPosition;
        lastSceneKrolikOffset = Vector3.zero;
        lastSceneStarted = false;

spiderExplosionWithHole2 = spiderExplosionWithHole;

GameObject.Find("Music").GetComponent<AudioSource>().Play();
    }

    public static State GetState()
    {
        return state;
    }
    public static void SetState(State s)
    {
        state = s;
    }

    /// <summary>
    /// Steps through the spider fright, one StateManager value per step: fear blocks BulbBoy,
    /// showfear grows the light over 2 s, runawaystart shrinks it over 0.3 s, runaway walks away,
    /// and normal ends the sequence. Nothing happens while the value is normal; the sequence begins
    /// when it becomes fear.
    /// </summary>
    private void Room1MainLogic()
    {
        string s = StateManager.GetState("bulbboy:spider");
        if (s == "fear")
        {
            Globals.GetInputManager().HideCursor();
Debug.Log("logic: " + Globals.GetInputManager().GetCursorTag());
            bb.CancelMoveAndBlock();
            bb.aManager.StartAnimation("fear1");
            StateManager.SetState("bulbboy:spider", "showfear");
            fearProgress = 0;
        }
        else if (s == "showfear")
        {
            fearProgress += Time.deltaTime / 2;
            fearProgress = Mathf.Clamp01(fearProgress);

            // The light grows from 1 to the clamp of 2 once 3.4 sin passes 1, at about
            // fearProgress 0.19 (about 0.38 s), then holds at 2 with a 3% ripple of 12.5 cycles.
            // At fearProgress 1 the ripple is 0, so f ends at exactly 2.
            float f = Mathf.Clamp(1 + 3.4f * Mathf.Sin((Mathf.PI / 2) * fearProgress), 0, 2) * (1 + 0.03f * Mathf.Sin(25 * Mathf.PI * fearProgress));
            bb.LighResize(f);

            if (fearProgress >= 1)
            {
                StateManager.SetState("bulbboy:spider", "runawaystart");
                bb.aManager.StartAnimation("fear3");
                fearProgress = 0;
            }
        }
        else if (s == "runawaystart")
        {
            fearProgress += Time.deltaTime / 0.3f;
            fearProgress = Mathf.Clamp01(fearProgress);

            // Continues from where showfear stopped: at 0 it is 1 + sin(pi/2) = 2 and at 1 it is 1
            // + sin(pi) = 1, so the light is back to normal size after 0.3 s.
            float f = 1 + 1 * Mathf.Sin((Mathf.PI / 2) * (1 + fearProgress));
            bb.LighResize(f);

            if (fearProgress >= 1)
            {
                fearProgress = 0;
Debug.Log("state runaway");
                StateManager.SetState("bulbboy:spider", "runaway");
                Vector3 t = GameObject.Find("RunAwayHelper").transform.position;
                t.z = -2;
                bb.aManager.StartAnimation("walk");
                Globals.GetWalkManager().GoToWalk(bb.GetPosition3D(), t);
            }
        }
        else if (s == "runaway")
        {
            fearProgress += Time.deltaTime / 0.7f;
            fearProgress = Mathf.Clamp01(fearProgress);

            // Both conditions are needed: the walk must have ended and at least 0.7 s must have
            // passed since it began.
            if (Globals.GetWalkManager().IsActWalkInUse() == false && fearProgress >= 1)
            {
                bb.UnBlockMove();
                StateManager.SetState("bulbboy:spider", "normal");

                bb.FlipBulbBoyToMoveDirection(1);
            }
        }
    }

    /// <summary>
    /// Called with BulbBoy when it reaches its target. The action comes from Globals.cursorTag, set
    /// by the hovered object's script, and the tag is cleared at the end so the same action is not
    /// run twice.
    /// </summary>
    public static void OnBulbBoyGetTarget(BulbBoy bb)
    {
        Globals.GetInputManager().SetBlockTillClick(false);

        if(Globals.cursorTag != null && Globals.cursorTag != string.Empty)
            Debug.Log("OnBulbBoyGetTarget: " + Globals.cursorTag + "       target:" + bb.GetTargetObject());

        bb.playWalk(false);

        // While room1:candothings is no, every non-empty tag except klamka1 gets a refusal.
        // Random.Range with ints excludes 100, so 0..50 covers 51 of 100 values and the angry
        // sound plays about 51% of the time. The early return skips the reset of cursorTag at the
        // end.
        if (Globals.cursorTag != string.Empty && Globals.cursorTag != "klamka1" && StateManager.GetState("room1:candothings") == "no")
        {
            bb.aManager.StartAnimation("nopefirst");
            bb.FlipBulbBoyToMoveDirection(1);

            if (UnityEngine.Random.Range(0, 100) <= 50)
            {
                bb.asAngry[UnityEngine.Random.Range(0, bb.asAngry.Length)].Play();
            }

            return;
        }

        switch (Globals.cursorTag)
        {
            // usebroom refuses only when a target is set; the three use tags below act only on the
            // object named pajak_default_00000 and refuse on anything else.
            case "usebroom":
                if (bb.GetTargetObject() != null)
                    bb.NopeAnimation(true);
                bb.SetTargetObject(null);
                break;
            case "usefly":
                if (bb.GetTargetObject() != null && bb.GetTargetObject().name == "pajak_default_00000")
                    bb.Use("fly");
                else
                    bb.NopeAnimation(true);
                bb.SetTargetObject(null);
                break;
            case "usebeetle":
                if (bb.GetTargetObject() != null && bb.GetTargetObject().name == "pajak_default_00000")
                    bb.Use("beetle");
                else
                    bb.NopeAnimation(true);
                bb.SetTargetObject(null);
                break;
            case "usecentipede":
                if (bb.GetTargetObject() != null && bb.GetTargetObject().name == "pajak_default_00000")
                    bb.Use("centipede");
                else
                    bb.NopeAnimation(true);
                bb.SetTargetObject(null);
                break;
            case "bed":
                // TakeCentipede switches underbed off, after which the bed only refuses.
                if (StateManager.GetState("underbed") == "on")
                {
                    bb.CancelMoveAndBlock();
                    // The static method has no instance, so it finds the Room object's Room1 to
                    // start the animation state.
                    GameObject.Find("Room").GetComponent<Room1>().AnimToStartUnderBed();

                    DreamHintSystemManager.CloseHint("dhs:underbed");
                }
                else
                {
                    bb.NopeAnimation(true);
                }
                break;
            case "drawer":
                if (StateManager.GetState("drawer") == "on")
                {
                    bb.CancelMoveAndBlock();
                    GameObject.Find("Room").GetComponent<Room1>().AnimToStartDrawer();

                    DreamHintSystemManager.CloseHint("dhs:drawer");
                }
                else
                {
                    bb.NopeAnimation(true);
                }
                break;
            case "flydead":
                    bb.Take("fly");
                    Inventory.Add("inventory:fly");
                    bb.SetTargetObject(null);
                break;
			case "broom":
					bb.Take("broom");
					Inventory.Add("inventory:broom");
					GameObject.Find("Miotla").GetComponent<AudioSource>().Play();
					bb.SetTargetObject(null);
					DreamHintSystemManager.CloseHint("dhs:broom");
				break;
            case "centipede":
                    TakeCentipede(bb);
                break;
            case "klamka1":
                bb.aManager.StartAnimation("opendoor1");
                // Starts the first door attempt: the handle's state is set to CantOpen and the
                // spider is started.
                waitToSpider = true;
                GameObject.Find("Klamka").GetComponent<Room1Klamka>().SetState(Room1Klamka.State.CantOpen);
                GameObject.Find("pajak_default_00000").GetComponent<Room1Spider>().runSpider();
                DreamHintSystemManager.CloseHint("dhs:doorfirst");
                break;
            case "klamka2":
                bb.aManager.StartAnimation("opendoor2");
                // Starts the timed door sequence that Update runs while in Main.
                lastScene = true;
                break;
			case "krolik":
				bb.aManager.StartAnimation("takekrolik1");
				break;
            case "szafa":
			    bb.aManager.StartAnimation("zagladnijdoszafy");
				GameObject.Find("Szafa").GetComponent<Room1Szafa>().active = false;
                break;
            case "electric_off":
				Globals.GetInputManager().HideCursor();
                bb.aManager.StartAnimation("takeelectro");
                break;
            // spider plays nothing, unlike the default, which returns BulbBoy to idle, including
            // for an empty tag.
            case "spider":
                break;
            default:
                bb.aManager.StartAnimation("idle");
                break;
        }

        Globals.cursorTag = string.Empty;
    }

    public static void TakeCentipede(BulbBoy bb)
    {
        // Switching underbed off and deactivating Room1Bed stops the bed from being offered or
        // used again; the broom removal starts as the centipede is added.
        StateManager.SetState("underbed", "off");
        bb.Take("centipede");
        Inventory.Add("inventory:centipede");
        Inventory.StartRemove("inventory:broom");
        bb.SetTargetObject(null);
        GameObject.Find("BedHelper").GetComponent<Room1Bed>().active = false;

        GameObject.Find("plansza01_podlozkiem_robal").GetComponent<AudioSource>().Play();

        DreamHintSystemManager.CloseHint("dhs:broomcentipede");
    }

    public static void TakeBeetle(BulbBoy bb)
    {
        // Same pattern for the drawer: the off value makes the drawer action refuse, and
        // Room1Drawer stops reacting to the cursor.
        StateManager.SetState("drawer", "off");
        bb.Take("beetle");
        Inventory.Add("inventory:beetle");
        bb.SetTargetObject(null);
        GameObject.Find("Komoda").GetComponent<Room1Drawer>().active = false;

        DreamHintSystemManager.CloseHint("dhs:beetlegum");
    }

    /// <summary>
    /// Update waits in AnimDrawer until OpenDrawer finishes before fading to StartDrawer.
    /// </summary>
    private void AnimToStartDrawer()
    {
        state = State.AnimDrawer;
        bb.CancelMoveAndBlock();
        bb.aManager.StartAnimation("opendrawer");
        Globals.GetInputManager().HideCursor();
    }

    /// <summary>
    /// Entered by name after the fade out. The drawer view lives at x 200, so the camera and
    /// inventory move there, and the audio listener is placed at the camera's z plus 12, for
    /// example -10 + 12 = 2.
    /// </summary>
    private void StartDrawer()
    {
        Inventory.SetPositionX(200);
        GameObject.Find("Camera").transform.position = new Vector3(200, 0, -10);
        state = State.Drawer;
        GameObject.Find("Camera").GetComponent<CameraFade>().StartFadeIn(0.6f);

GameObject.Find("Drawer").GetComponent<Room1DrawerFades>().FadeIn();

Vector3 p = Camera.main.transform.position;
p.z += 12;
Globals.GetAudioListener().transform.position = p;
drawerGlobalSounds[1].Play();

        lastScreen = "drawer";
    }

    /// <summary>
    /// Zeroes the volume and moves the camera to the view at x 400 with a red glow; HideRed
    /// reverses all three, returning to x 0 with a grey tint.
    /// </summary>
    private void ShowRed()
    {
		Globals.volume = 0;
        GameObject.Find("Camera").transform.position = new Vector3(400, 0, -10);

       GameObject.Find("Camera").GetComponent<GlowEffect>().glowTint = new Color(135.0f / 255.0f, 0, 0);
    }

    private void HideRed()
    {
		Globals.volume = 1;
        GameObject.Find("Camera").transform.position = new Vector3(0, 0, -10);

       GameObject.Find("Camera").GetComponent<GlowEffect>().glowTint = new Color(116.0f / 255.0f, 116.0f / 255.0f, 116.0f / 255.0f);
    }

    /// <summary>
    /// Switches to LastScene with the red view and restarts lastSceneTime from 0. ShowRed zeroes
    /// the volume, so it is set back to 1 afterwards.
    /// </summary>
    private void StartLastScene()
    {
        ShowRed();

        state = State.LastScene;
        lastScreen = "room";

        lastSceneTime = 0;

        color = Color.white;
        color.a = 0;

Globals.volume = 1;

        GameObject.Find("Music").GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// Entered by name after the 6 s fade from LastScene; moves to the view at x 300, sets the
    /// camera size to 7.6 and restarts the music that StartLastScene stopped.
    /// </summary>
    private void StartPledge()
    {
        GameObject.Find("Camera").transform.position = new Vector3(300, 0, -10);
        state = State.Pledge;
        GameObject.Find("Camera").GetComponent<CameraFade>().StartFadeIn(0.6f);

        GameObject.Find("Camera").GetComponent<GlowEffect>().glowTint = new Color(35.0f/255,  69.0f/255, 26.0f/255);
        Camera.main.orthographicSize = 7.6f;

        lastScreen = "lastscene";

        GameObject.Find("Music").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Undoes a close-up: the listener's local position is zeroed, inventory and camera go back to
    /// x 0, the return animation matching lastScreen plays, BulbBoy is unblocked, and the view
    /// fades in.
    /// </summary>
    private void ReturnToMain()
    {
Globals.GetAudioListener().transform.localPosition = Vector3.zero;
        Inventory.SetPositionX(0);
        GameObject.Find("Camera").transform.position = new Vector3(0, 0, -10);
        GameObject.Find("Camera").transform.position = new Vector3(0, 0, -10);

Debug.Log(lastScreen);
if (lastScreen == "drawer")
{
bb.aManager.StartAnimation("opendrawerreturn");
}
if (lastScreen == "bed")
{
bb.aManager.StartAnimation("lookunderbedreturn");
}

        bb.UnBlockMove();
        state = State.Main;
        GameObject.Find("Camera").GetComponent<CameraFade>().StartFadeIn(0.6f);

        Inventory.ForceHide();
    }

    /// <summary>
    /// Public way out of a close-up. In the drawer it also plays sound 0 and fades the drawer art,
    /// then fades out over 0.3 s into ReturnToMain.
    /// </summary>
    public void StartFadeToMain()
    {
if (state == State.Drawer)
{
drawerGlobalSounds[0].Play();
GameObject.Find("Drawer").GetComponent<Room1DrawerFades>().FadeOut();
Debug.Log("PLAYREERSGDSFGDSGSGHFSGHFH");
}


        GameObject.Find("Camera").GetComponent<CameraFade>().StartFadeOut(GameObject.Find("Room"), "ReturnToMain", 0.3f);

        Globals.GetInputManager().HideCursor();
    }

    private void AnimToStartUnderBed()
    {
        // Update waits in AnimUnderBed until LookUnderBed finishes before fading to StartUnderBed.
        state = State.AnimUnderBed;
        bb.CancelMoveAndBlock();
        bb.aManager.StartAnimation("lookunderbed");
        Globals.GetInputManager().HideCursor();
    }

    private void StartUnderBed()
    {
        // The under-bed view lives at x 100; lastScreen bed makes ReturnToMain play
        // lookunderbedreturn.
        Inventory.SetPositionX(100);
        GameObject.Find("Camera").transform.position = new Vector3(100, 0, -10);
        GameObject.Find("Camera").transform.position = new Vector3(100, 0, -10);
        state = State.UnderBed;
        GameObject.Find("Camera").GetComponent<CameraFade>().StartFadeIn(0.6f);
        lastScreen = "bed";
    }

    // Update is called once per frame
    void Update()
    {
Screen.showCursor = false;

        switch(state)
        {
            case State.StartMove:
                // A 3 s move. easeOutCubic gives 1 - (1 - t)^3, so at progress 0.5 the camera is
                // already 0.875 of the way.
                startmoveProgress += Time.deltaTime / 3;
                startmoveProgress = Mathf.Clamp01(startmoveProgress);
                Camera.main.transform.position = cameraStartPosition + (cameraEndPosition - cameraStartPosition) * iTween.easeOutCubic(0, 1, startmoveProgress);
                if (startmoveProgress >= 1)
                {
                    state = State.Main;
                }

                break;
            case State.Pledge:
                // Any key opens a web page and loads scene index 0.
                if (Input.anyKeyDown)
                {
                    Application.OpenURL("http://www.studio.example");
                    Application.LoadLevel(0);
                }
                break;
            case State.LastScene:
                {
                    Globals.GetInputManager().HideCursor();
                    // Flickers the last-scene light with a random grey between 0.21 and 0.28 every
                    // frame.
                    float r = Random.Range(0.21f, 0.28f);
                    Color rr = new Color(r, r, r, 0);
                    lastSceneLight.LightColor = rr;

                    {
                        lastSceneMoveProgress += Time.deltaTime;
                    }

                    lastSceneTime += Time.deltaTime;

                    // soundTrigger is never set back to false, so the sound plays once, at 1.1 s.
                    if (!soundTrigger)
                        if (lastSceneTime > 1.1f)
                        {
                            soundTrigger = true;
                            GameObject.Find("AudioListener").GetComponent<AudioSource>().Play();
                        }

                    if (lastSceneTime > 1.8f)
                    {
                        // At 1.8 s the krolik animation starts from the beginning; after that,
                        // each time it finishes, it is restarted with 72 and 87.
                        if (!startKrolikAnim)
                        {
                            startKrolikAnim = true;
                            krolikAnim.StartAnimating(FramesAnimation.Direction.Forward, true);
                        }
                        else if (krolikAnim.IsAnimatingFinished())
                            krolikAnim.StartAnimating(72, 87);
                    }

                    if (lastSceneTime > 3.5f)
                    {
                        float dTime = Mathf.Clamp01((lastSceneTime - 3.5f) / 15);
                        // Over the 15 s after 3.5 s the offset goes from 0 to -5.5 along 1 - cos;
                        // for example at 7.5 s (dTime about 0.27) it is about -0.5.
                        lastSceneKrolikOffset.x = -5.5f * (1 - Mathf.Sin((Mathf.PI / 2) - (Mathf.PI / 2) * dTime));
                        Vector3 targetPos = new Vector3(-0.2372742f, 1.733938f, -0.2f) + lastSceneKrolikOffset;
                        lastSceneKrolikObject.transform.localPosition = targetPos;
                    }

                    // Needs the flag from StartLastScene, 7.5 s in this scene and both door
                    // animations finished. Clearing the flag keeps the 6 s fade from being
                    // restarted, and StartPledge is entered by name when the fade ends.
                    if (canFadeToPledge && (lastSceneTime > 7.5f) && FramesAnimation.GetByName(GameObject.Find("Body"), "OpenDoorHesitate").IsAnimatingFinished() && FramesAnimation.GetByName(GameObject.Find("Body"), "OpenDoorHesitateBlink").IsAnimatingFinished())
                    {
                        canFadeToPledge = false;
                        Camera.main.GetComponent<CameraFade>().StartFadeOut(this.gameObject, "StartPledge", 6);
                        Globals.GetInputManager().HideCursor();
                        // A click on that same frame loads TitleScreen instead of waiting for the
                        // fade.
                        if (Globals.GetInputManager().Click())
                            Application.LoadLevel("TitleScreen");
                    }
                }

                break;
            case State.Main:
                Time.timeScale = 1;

                if (waitToSpider && FramesAnimation.GetByName(GameObject.Find("Body"), "OpenDoorHesitate").IsAnimatingFinished())
                {
                    waitToSpider = false;
                }
                // Door sequence timeline in seconds of lastSceneTime: at 0.8 the door opens, from
                // 3 BulbBoy walks to HelperLastDoor over 3.2 s, from 6.75 to 9.5 the view switches
                // between red and normal, from 7 the cursor is hidden, and at 10 StartLastScene
                // runs.
                if (lastScene)
                {
                    // lastSceneTime is 0 only on the first frame, so the door mask is enabled
                    // once.
                    if (lastSceneTime == 0)
                        GameObject.Find("DrzwiMaska").GetComponent<MeshRenderer>().enabled = true;

                    lastSceneTime += Time.deltaTime;

                    float p1 = (lastSceneTime - 4) / 8;
                    p1 = Mathf.Clamp01(p1);
                    
                    lastSceneCameraPosition.x = -0.52f * p1;
                    lastSceneCameraPosition.y = -0.1f * p1;


                    if (lastSceneTime > 3)
                    {
                        // The walk loop restarts whenever it finishes; the start position is
                        // captured only while progress is still 0, so later restarts keep the same
                        // origin.
                        if (bbWalk.IsAnimatingFinished())
                        {
                            bbWalk.StartAnimating(FramesAnimation.Direction.Forward, true);
                            if (lastDoorMoveProgress == 0)
                            {
                                lastDoorBBStartPosition = bb.gameObject.transform.localPosition;
                            }
                        }
                        lastDoorMoveProgress += Time.deltaTime / 3.2f;
                        lastDoorMoveProgress = Mathf.Clamp01(lastDoorMoveProgress);

                        if (lastDoorMoveProgress > 0.01f)
                        {
                            // The radius falls from 7 to 0 by progress 0.13, about 0.42 s into the
                            // walk; for example, at 0.065 it is 3.5. The colour factor 1 - 1.4p
                            // reaches 0 near progress 0.71.
                            bb.bbLight.LightRadius = 7 * (1 - lastDoorMoveProgress / 0.13f);
                            if (bb.bbLight.LightRadius < 0)
                                bb.bbLight.LightRadius = 0;

                            bb.bbLight.LightColor = lastDoorLightCollor * (1 - (lastDoorMoveProgress * 1.4f));
                        }

                        // Linear move from the captured start to HelperLastDoor, both in local
                        // space.
                        bb.gameObject.transform.localPosition = lastDoorBBStartPosition + (helperLastDoor.transform.localPosition - lastDoorBBStartPosition) * lastDoorMoveProgress;
                        
                    }

                    if (lastSceneTime > 4)
                    {
                        lastSceneMoveProgress += Time.deltaTime;
                    }

                    // lastDoorOpened limits this to one frame: the door sound and animation start,
                    // and the spider explosion frame is swapped for the static sprite.
                    if (lastSceneTime > 0.8 && lastDoorOpened == false)
                    {
                        lastDoorOpened = true;
                        GameObject.Find("DrzwiAnimowanePlane").GetComponent<AudioSource>().Play();
                        GameObject.Find("DrzwiAnimowanePlane").GetComponent<FramesAnimationPlane>().StartAnimating(FramesAnimationPlane.Direction.Forward, true);

                        GameObject.Find("pajak_eksplozja_01").GetComponent<FramesAnimation>().SetFrameSprite(spiderExplosionWithHole2);
                    }

                    // Each window calls HideRed or ShowRed on every frame inside it; between
                    // windows the view keeps whatever the last call set.
                    if (lastSceneTime > 6.75f && lastSceneTime < 7.2f)
                    {
                        HideRed();
                    }
                    else if (lastSceneTime > 7.4f && lastSceneTime < 7.7f)
                    {
                        ShowRed();
                    }
                    else if (lastSceneTime > 7.7f && lastSceneTime < 7.8f)
                    {
                        HideRed();
                    }
                    else if (lastSceneTime > 9.0f && lastSceneTime < 9.15f)
                    {
                    }
                    else if (lastSceneTime > 9.15f && lastSceneTime < 9.5f)
                    {
                        HideRed();
                    }

                    if (lastSceneStarted == false)
                    {
                        // lastSceneStarted makes the switch at 10 s happen once, and
                        // canFadeToPledge is armed at the same moment.
                        if (lastSceneTime > 10)
                        {
                            lastSceneStarted = true;
                            StartLastScene();
                            canFadeToPledge = true;
                        }
                    }

                    if (lastSceneTime > 7)
                        Globals.GetInputManager().HideCursor();
                }

                // The fright logic and dust position keep running during the door sequence.
                Room1MainLogic();

                dustManager.SetBulbPosition(bb.GetPosition3D(), bb.GetSortZ());
                break;
            case State.AnimUnderBed:
                // Once LookUnderBed has finished, a 0.3 s fade out leads to StartUnderBed by name.
                if (FramesAnimation.GetByName(GameObject.Find("Body"), "LookUnderBed").IsAnimatingFinished())
                {
                    GameObject.Find("Camera").GetComponent<CameraFade>().StartFadeOut(GameObject.Find("Room"), "StartUnderBed", 0.3f);
                }
                break;
            case State.UnderBed:
                // The cursor only steers the light while the centipede waits under the bed.
                if (centipede.GetState() == Room1UnderBedCentipede.State.Free && Globals.GetInputManager().IsCursorVisible())
                {
                    Vector3 p = underBedLight.transform.position;
                    // cx holds the light's own x from the last frame, so the light closes half the
                    // gap to the cursor each frame: light 0 and cursor 4 give 2, then 3, then 3.5.
                    p.x += (Globals.GetInputManager().GetCursorPosition().x - Room1.cx) / 2;
                    underBedLight.transform.position = p;
                    underBedShadow.transform.position = p;

                    Vector3 up = handOrginalPosition;
                    // The hand moves a quarter of the way from its original x toward the light and
                    // tilts with the gap: original 0 and light 4 give hand x 1 and a z rotation of
                    // 10 + (1 - 4) * 2 = 4 degrees.
                    up.x -= (up.x - p.x) / 4;

                    underBedHand.transform.position = up;

                    Vector3 er = Vector3.zero;
                    er.z = 10 + (up.x - p.x) * 2;
                    underBedHand.transform.localRotation = Quaternion.Euler(er);


                    cx = p.x;
                }
                break;
            case State.AnimDrawer:
                if (FramesAnimation.GetByName(GameObject.Find("Body"), "OpenDrawer").IsAnimatingFinished())
                {
                    GameObject.Find("Camera").GetComponent<CameraFade>().StartFadeOut(GameObject.Find("Room"), "StartDrawer", 0.3f);
                }
                break;
            case State.Drawer:
                if (Globals.GetInputManager().IsCursorVisible())
                {
                    // In the drawer, light and shadow sit directly on the cursor, flattened to z
                    // 0.
                    Vector3 p = Globals.GetInputManager().GetCursorPosition();
                    p.z = 0;
                    drawerLight.transform.position = p;
                    drawerShadow.transform.position = p;
                }
                break;
        }
    }
}
