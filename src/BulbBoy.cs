/*
 * Drives the player character in a single room: each frame it walks the character along a path
 * toward clicked ground points, eases the room background for parallax, sets sprite sort order
 * from height, and places and resizes the head light and shadow. Start caches scene objects and
 * audio sources, then fills aManager with transients. A transient is a list of commands (cursor
 * show/hide, frame animations, sounds, hides, a follow-on animation name) bound to pairs of
 * animation names. Take, Use, NopeAnimation, StartDreamHint, startRunAwayFirst and the block
 * methods mostly switch animation names or flags, and Update acts on that state. Update returns
 * early outside the Room1 Main state, during the hint cloud and during the run-away move.
 */
using UnityEngine;

public class BulbBoy : MonoBehaviour {

  public GameObject DreamHintSystemPrefab;
  /// <summary>
  /// Seconds since the last blink roll; reset every time a roll happens while idle.
  /// </summary>
  private float blinkTime;
  private SpriteRenderer spBody;
  private SpriteRenderer spHeadAura;
  public float cameraOffsetX;
  public GameObject lightFromHead;
  public GameObject shadowFromHead;
  public Light2D bbLight;
  private Light2D bbShadow;
  private FramesAnimation faSleep;
  private FramesAnimation faTulisianieKrolika;
  private FramesAnimation faStartSleep;
  private FramesAnimation faZagladnijDoSzafy;
  /// <summary>
  /// Light radius saved when ZagladnijDoSzafy starts, so it can be restored afterwards; -1 means
  /// nothing is saved.
  /// </summary>
  private float startLightRadius;
  /// <summary>
  /// Set once the Krolik object has been hidden at frame 9 of TakeKrolik, so the hide runs once per
  /// pass; cleared when the frame drops below 9 and the object is shown again.
  /// </summary>
  private bool tulisianieKrolikaTrigger;
  /// <summary>
  /// True while a dream cloud spawned by the sleep loop exists; stops a new cloud being
  /// instantiated every sleeping frame.
  /// </summary>
  private bool dhsTrigger;
  private DHScloud dreamCloud;
  public GameObject dreamCloudPrefab;
  /// <summary>
  /// Position at the previous flip check; FlipBulbBoyToMoveDirection reads horizontal movement from
  /// it.
  /// </summary>
  private Vector3 positionOld;
  /// <summary>
  /// Background position captured in Start; cameraOffsetX is measured from it.
  /// </summary>
  private Vector3 roomOrginalPosition;
  /// <summary>
  /// Fraction 0..1 of the current walk path covered; reaching 1 ends the walk.
  /// </summary>
  private float walkProgress;
  private float breakProgress;
  public Sprite firstBodyFrame;
  private GameObject backgroundObject;
  /// <summary>
  /// While true, clicks start no walk; set by CancelMoveAndBlock and cleared by UnBlockMove.
  /// </summary>
  private bool blockMove;
  private float animProgress;
  /// <summary>
  /// Sorting order derived from height in CalculateSortZ; the head aura is drawn one step above it.
  /// </summary>
  private int sortZ;
  /// <summary>
  /// Seconds counted while the cursor is visible; any click, Take or Use resets it, and passing
  /// idleThreshold puts the character to sleep.
  /// </summary>
  private float idleTime;
  private GameObject targetObject;
  /// <summary>
  /// Facing forced when a walk ends: 1 or -1 from CorrectTargetPlace, or 0 to keep the facing taken
  /// from movement.
  /// </summary>
  private int targetDirection;
  /// <summary>
  /// Run-away move: straight-line interpolation from the start to the end point, with
  /// runArayProgress going 0..1 and runAway gating the branch in Update.
  /// </summary>
  private Vector3 startRunAwayPosition;
  private Vector3 endRunAwayPosition;
  private float runArayProgress;
  private bool runAway;
  private FramesAnimation runAwayFirstAnim;
  private AudioSource asWalkWood;
  private AudioSource asWalkCarpet;
  private AudioSource asPutOut;
  public AudioSource[] asFear;
  private AudioSource[] asNope;
  private AudioSource[] asEffort;
  private AudioSource[] asChrapanie;
  public AudioSource[] asSuccess;
  private AudioSource asSnooring;
  /// <summary>
  /// Animation name seen on the previous sleeping frame; a change to idlesleep1 is what starts a
  /// new snoring sound.
  /// </summary>
  private string lastAnimation;
  private SpriteRenderer doorHightlightSpriteRenderer;
  private FramesAnimation faNopeFirst;
  /// <summary>
  /// Seconds into the hint-cloud sequence; the default 0 starts it on the first Main-state frame,
  /// and -1 marks it finished.
  /// </summary>
  private float grandparafineHintProgress;
  private bool startForcedDreamHint;
  public Vector3 lightScale = new Vector3(1.0f, 1.0f, 1.0f);
  /// <summary>
  /// Scale written to localScale; only x is ever changed, so y and z stay 1.
  /// </summary>
  private Vector3 flipScale = new Vector3(1.0f, 1.0f, 1.0f);
  /// <summary>
  /// Seconds of idleTime after which the character falls asleep.
  /// </summary>
  private float idleThreshold = 25.0f;
  public AudioSource[] asAngry = new AudioSource[4];
  /// <summary>
  /// Recomputed at the end of every Update from the carpet ellipse and read by playWalk on the next
  /// frame.
  /// </summary>
  private bool onCarpet = true;
  /// <summary>
  /// Replaced in Start by the door highlight renderer's own color; only its alpha is animated
  /// afterwards.
  /// </summary>
  private Color doorHightlightColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);

  void Awake () {
  }

	// Use this for initialization
	void Start () {
    // Update polls these animations' animating flag and current frame to drive light, cloud, door
    // and Krolik effects.
    faSleep = FramesAnimation.GetByName(GameObject.Find("Body"), "IdleSleep");
    faStartSleep = FramesAnimation.GetByName(GameObject.Find("Body"), "IdleSleepStart");
    faNopeFirst = FramesAnimation.GetByName(GameObject.Find("Body"), "NopeFirst");
    faZagladnijDoSzafy = FramesAnimation.GetByName(GameObject.Find("Body"), "ZagladnijDoSzafy");
    faTulisianieKrolika = FramesAnimation.GetByName(GameObject.Find("Body"), "TakeKrolik");
    backgroundObject = GameObject.Find("Room");
    GameObject.Find("plansza01HD_tlo").renderer.material.color = new Color(0.0f, 1.0f, 0.0f, 1.0f);
    spBody = GameObject.Find("Body").GetComponent<SpriteRenderer>();
    spHeadAura = GameObject.Find("HeadAura").GetComponent<SpriteRenderer>();
    roomOrginalPosition = backgroundObject.transform.position;
    positionOld = transform.position;
    doorHightlightSpriteRenderer = GameObject.Find("cienorz_drzwi").GetComponent<SpriteRenderer>();
    doorHightlightColor = doorHightlightSpriteRenderer.color;
    bbLight = lightFromHead.GetComponent<Light2D>();
    bbShadow = shadowFromHead.GetComponent<Light2D>();
    startLightRadius = -1.0f;
    // Relies on the component order on this object: index 0 is wood steps, 1 carpet steps and 4
    // the put-out sound, so at least five sources must be attached.
    AudioSource[] sources = GetComponents<AudioSource>();
    asWalkWood = sources[0];
    asWalkCarpet = sources[1];
    asPutOut = sources[4];
    asEffort = GameObject.Find("BulbBoySoundsEffort").GetComponents<AudioSource>();
    asAngry = GameObject.Find("BulbBoySoundsAngry").GetComponents<AudioSource>();
    asNope = GameObject.Find("BulbBoySoundsNope").GetComponents<AudioSource>();
    // asFear must be filled before CreateAnimationTransients, because the fearfirst transient
    // reads asFear[1] at registration time.
    asFear = GameObject.Find("BulbBoySoundsFear").GetComponents<AudioSource>();
    asChrapanie = GameObject.Find("ChrapanieSounds").GetComponents<AudioSource>();
    asSuccess = GameObject.Find("BulbBoySoundsSuccess").GetComponents<AudioSource>();
    // The transient table is filled before the first StartAnimation, so the request for idle finds
    // its commands.
    CreateAnimationTransients();
    aManager.StartAnimation("idle");
    idleTime = 0.0f;
    runAwayFirstAnim = FramesAnimation.GetByName(GameObject.Find("Body"), "FearFirstSpider");
    // positionOld equals the current position here, so the flip sees no movement and localScale is
    // reset to flipScale with x = 1.
    FlipBulbBoyToMoveDirection();
    HackToAssureSizeOfLight();
    CalculateSortZ();
    spBody.sortingOrder = sortZ;
    spHeadAura.sortingOrder = sortZ + 1;
    // With interpolate true the background moves only a deltaTime fraction toward its target on
    // this first call.
    SetRoomOffset(0.0f, true);
  }

  /// <summary>
  /// Picks the footstep loop from onCarpet and starts it only when not already playing, so the clip
  /// is not restarted every frame. Stopping the other loop makes a change of surface swap the
  /// sounds.
  /// </summary>
  public void playWalk(bool play) {
    if (play == true) {
      if (onCarpet == true) {
        if (asWalkCarpet.isPlaying == false) { asWalkCarpet.Play(); }
        asWalkWood.Stop();
      }
      else {
        if (asWalkWood.isPlaying == false) { asWalkWood.Play(); }
        asWalkCarpet.Stop();
      }
    }
    else {
      asWalkCarpet.Stop();
      asWalkWood.Stop();
    }
  }

  /// <summary>
  /// Arms the run-away branch in Update, which moves the character to the RunAwayFirstHelper object
  /// over 3.5 seconds. It also requests the fearfirst animation and plays the same fear sound that
  /// transient lists.
  /// </summary>
  public void startRunAwayFirst() {
    runAway = true;
    runArayProgress = 0.0f;
    startRunAwayPosition = transform.position;
    endRunAwayPosition = GameObject.Find("RunAwayFirstHelper").transform.position;
    aManager.StartAnimation("fearfirst");
    asFear[1].Play();
  }

  /// <summary>
  /// Maps the cursor tag stored at click time to a helper object's position, so clicks on an item
  /// end the walk at a fixed spot. It also sets targetDirection, the facing to use on arrival.
  /// </summary>
  private Vector3 CorrectTargetPlace(Vector3 p) {
    Debug.Log("CorrectTargetPlace " + Globals.cursorTag);
    // Tags not listed here return the clicked point unchanged and leave targetDirection as the
    // caller left it, which is 0.
    switch (Globals.cursorTag) {
      case "flydead":
        targetDirection = 1;
        return GameObject.Find("FlyTakingHelper").transform.position;
      case "drawer":
        targetDirection = 1;
        return GameObject.Find("KomodaHelper").transform.position;
      case "klamka1":
      case "klamka2":
        targetDirection = 1;
        return GameObject.Find("KlamkaHelper").transform.position;
      case "krolik":
        targetDirection = 1;
        return GameObject.Find("KrolikHelper").transform.position;
      case "szafa":
        targetDirection = 1;
        return GameObject.Find("SzafaHelper").transform.position;
      case "bed":
        targetDirection = -1;
        return GameObject.Find("LozkoHelper").transform.position;
      case "broom":
        targetDirection = -1;
        return GameObject.Find("MiotlaHelper").transform.position;
      case "electric_off":
        targetDirection = 1;
        return GameObject.Find("HelperTakeElectroPoint").transform.position;
      // The three use tags redirect only when the target object is the object named
      // pajak_default_00000; otherwise they fall through to the clicked point.
      case "usefly":
      case "usebeetle":
      case "usecentipede":
        if ((GetTargetObject() != null) && (GetTargetObject().name == "pajak_default_00000")) {
          targetDirection = 1;
          return GameObject.Find("SpiderHelper").transform.position;
        }
        break;
    }
    return p;
  }

  // ANIMATION MANAGER

  void CreateAnimationTransients() {

    // Pauses are attached to three animations once, before any transient starts them; frame 13 of
    // TakeBroom is also where its first sound is tied below.
    FramesAnimation.GetByName(GameObject.Find("Body"), "TakeBroom")
      .AddPause(13, 1, FramesAnimation.Direction.Forward);

    FramesAnimation.GetByName(GameObject.Find("Body"), "OpenDoorHesitate")
      .AddPause(25, 0.7f, FramesAnimation.Direction.Forward);

    FramesAnimation.GetByName(GameObject.Find("Body"), "ZagladnijDoSzafy")
      .AddPause(23, 2.0f, FramesAnimation.Direction.Forward);

    // Every group below has the same form. BeginTransient opens it, AddCommand appends commands,
    // and each EndTransient(from, to) binds the list to one pair of animation names. This group is
    // the return to idle: it shows the cursor, stops every listed body animation and restarts
    // Walking at firstBodyFrame, which resets the body's look.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("showcursor"));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeFly"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearFirstSpider"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeBroom"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "IdleSleep"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearSpider"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "Electro"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeNothingFly"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "Walking"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "Smile"), false));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "Walking"), firstBodyFrame));

    // The empty source name covers entering idle before any animation name is set, as in Start.
    aManager.EndTransient("", "idle");
    aManager.EndTransient("idlewait", "idle");
    aManager.EndTransient("idle", "idle");
    aManager.EndTransient("walk", "idle");
    aManager.EndTransient("fear5", "idle");
    aManager.EndTransient("takenothingfly4", "idle");
    aManager.EndTransient("idlesleep1", "idle");
    aManager.EndTransient("idlesleep2", "idle");
    aManager.EndTransient("idlesleepstart2", "idle");
    aManager.EndTransient("takefly", "idle");
    aManager.EndTransient("takebroom", "idle");
    aManager.EndTransient("takecentipede", "idle");
    aManager.EndTransient("takebeetle", "idle");
    aManager.EndTransient("blink", "idle");
    aManager.EndTransient("usefly", "idle");
    aManager.EndTransient("electro", "idle");
    aManager.EndTransient("electroreturn", "idle");
    aManager.EndTransient("opendrawer", "idle");
    aManager.EndTransient("opendrawerreturn", "idle");
    aManager.EndTransient("lookunderbed", "idle");
    aManager.EndTransient("lookunderbedreturn", "idle");
    aManager.EndTransient("nope2", "idle");
    aManager.EndTransient("opendoor1", "idle");
    aManager.EndTransient("nopefirst", "idle");
    aManager.EndTransient("fearfirst", "idle");
    aManager.EndTransient("takekrolik2", "idle");
    aManager.EndTransient("smile", "idle");
    aManager.EndTransient("zagladnijdoszafy2", "idle");
    aManager.EndTransient("opendoor2return", "idle");

    // idlewait does the same reset as idle but hides the cursor; usefly and opendoor2return end in
    // it, so the cursor stays hidden until something shows it again.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeFly"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeBroom"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "IdleSleep"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearSpider"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "Electro"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeNothingFly"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "Walking"), false));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "Walking"), firstBodyFrame));
    aManager.EndTransient("idle", "idlewait");
    aManager.EndTransient("usefly", "idlewait");

    // afterF names the animation that follows when the frame animation ends. takekrolik1 therefore
    // runs TakeKrolik with 1 and hands over to takekrolik2, which runs it again with -1 and then
    // falls back to idle.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "Walking"), false));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeKrolik"), 1, false, 1.0f));
    // Ties the delight sound to frame 16 of TakeKrolik.
    aManager.AddCommand(new AManager.ACommand("startS", GameObject.Find("BulbBoySoundsDelight").GetComponent<AudioSource>(), FramesAnimation.GetByName(GameObject.Find("Body"), "TakeKrolik"), 16));
    aManager.AddCommand(new AManager.ACommand("afterF", "takekrolik2"));
    aManager.EndTransient("idle", "takekrolik1");
    aManager.EndTransient("walk", "takekrolik1");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeKrolik"), -1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("takekrolik1", "takekrolik2");

    // Same two-step form as TakeKrolik, but the second step ends in nope1 rather than idle.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "Walking"), false));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "ZagladnijDoSzafy"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "zagladnijdoszafy2"));
    aManager.EndTransient("idle", "zagladnijdoszafy");
    aManager.EndTransient("walk", "zagladnijdoszafy");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "ZagladnijDoSzafy"), -1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "nope1"));
    aManager.EndTransient("zagladnijdoszafy", "zagladnijdoszafy2");

    
    // smile has no afterF, so it stays current until another transient from smile, such as smile
    // to idle, is requested.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "Walking"), false));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "Smile"), 1, false, 1.0f));
    aManager.EndTransient("idle", "smile");
    aManager.EndTransient("idlewait", "smile");
    aManager.EndTransient("smile", "smile");


    // idlesleep1 and idlesleep2 name each other in afterF, so IdleSleep keeps alternating between
    // them. The loop ends only when idlesleepstart2 or takenothingfly is requested. Update starts
    // a snore each time idlesleep1 begins.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "IdleSleep"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idlesleep2"));
    aManager.EndTransient("idlesleepstart", "idlesleep1");
    aManager.EndTransient("idlesleep2", "idlesleep1");
    aManager.EndTransient("idle", "idlesleep1");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "IdleSleep"), -1, false, 2.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idlesleep1"));
    aManager.EndTransient("idlesleep1", "idlesleep2");

    // Falling asleep: StartDreamHint requests idlesleepstart, which runs IdleSleepStart and then
    // enters the sleep loop.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "IdleSleepStart"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idlesleep1"));
    aManager.EndTransient("idle", "idlesleepstart");
    aManager.EndTransient("lookunderbed", "idlesleepstart");
    aManager.EndTransient("lookunderbedreturn", "idlesleepstart");
    aManager.EndTransient("opendrawer", "idlesleepstart");
    aManager.EndTransient("opendrawerreturn", "idlesleepstart");
    aManager.EndTransient("blink", "idlesleepstart");

    // Waking: valid from any of the three sleep states; it stops IdleSleep, runs IdleSleepStart
    // with -1 and returns to idle. Walk is held while it plays.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "IdleSleep"), false));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "IdleSleepStart"), -1, false, 4.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("idlesleepstart", "idlesleepstart2");
    aManager.EndTransient("idlesleep1", "idlesleepstart2");
    aManager.EndTransient("idlesleep2", "idlesleepstart2");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearFirstSpider"), false));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "NopeFirst"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("idle", "nopefirst");
    aManager.EndTransient("walk", "nopefirst");
    aManager.EndTransient("fearfirst", "nopefirst");

    // NopeAnimation requests nope1, which plays Nope and chains to nope2, which plays it once more
    // before idle.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearFirstSpider"), false));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "Nope"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "nope2"));
    aManager.EndTransient("idle", "nope1");
    aManager.EndTransient("walk", "nope1");
    aManager.EndTransient("fearfirst", "nope1");
    aManager.EndTransient("zagladnijdoszafy2", "nope1");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "Nope"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("idle", "nope2");
    aManager.EndTransient("walk", "nope2");
    aManager.EndTransient("nope1", "nope2");    


    // opendoor1 has no afterF, so the hesitate pose holds until idle or fearfirst is requested
    // from it.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "OpenDoorHesitate"), 1, false, 1.0f));
    aManager.EndTransient("idle", "opendoor1");
    aManager.EndTransient("walk", "opendoor1");

    // opendoor2 runs OpenDoorHesitate, reverses it in opendoor2return and ends in idlewait with
    // the cursor still hidden.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "OpenDoorHesitate"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "opendoor2return"));
    aManager.EndTransient("idle", "opendoor2");
    aManager.EndTransient("walk", "opendoor2");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "OpenDoorHesitate"), -1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idlewait"));
    aManager.EndTransient("opendoor2", "opendoor2return");

    // opendrawer also has no afterF; it is left through opendrawerreturn, takebeetle,
    // idlesleepstart or idle.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "OpenDrawer"), 1, false, 1.0f));
    aManager.EndTransient("idle", "opendrawer");
    aManager.EndTransient("walk", "opendrawer");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "OpenDrawer"), -1, false, 1.2f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("idle", "opendrawerreturn");
    aManager.EndTransient("opendrawer", "opendrawerreturn");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "LookUnderBed"), 1, false, 1.0f));
    aManager.EndTransient("idle", "lookunderbed");
    aManager.EndTransient("walk", "lookunderbed");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "LookUnderBed"), -1, false, 1.5f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("idle", "lookunderbedreturn");
    aManager.EndTransient("lookunderbed", "lookunderbedreturn");

    // fearfirst names itself in afterF and has a fearfirst-to-fearfirst pair, so FearFirstSpider
    // repeats until another animation is requested.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "OpenDoorHesitate"), false));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearFirstSpider"), 1, true, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "fearfirst"));
    aManager.AddCommand(new AManager.ACommand("startS", asFear[1], FramesAnimation.GetByName(GameObject.Find("Body"), "FearFirstSpider"), 0));

    aManager.EndTransient("idle", "fearfirst");
    aManager.EndTransient("walk", "fearfirst");
    aManager.EndTransient("opendoor1", "fearfirst");
    aManager.EndTransient("fearfirst", "fearfirst");
    
    // takeelectro chains into electro, which repeats itself and shows the cursor so clicks are
    // accepted. A click in Update then requests electroreturn, which goes back to idle.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeElectro"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "electro"));
    aManager.EndTransient("idle", "takeelectro");
    aManager.EndTransient("walk", "takeelectro");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("showcursor"));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "Electro"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "electro"));
    aManager.EndTransient("takeelectro", "electro");
    aManager.EndTransient("electro", "electro");
    aManager.EndTransient("idle", "electro");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "ElectroReturn"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("electro", "electroreturn");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "Blink"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("idle", "blink");

    // The fly sprites are hidden as soon as the take starts.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("hide", GameObject.Find("mucha_lata_00001")));
    aManager.AddCommand(new AManager.ACommand("hide", GameObject.Find("mucha_spalona_dymek_1")));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "Walking"), false));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeFly"), 1, true, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("idle", "takefly");
    aManager.EndTransient("blink", "takefly");

    // Hides the broom and its collider so it cannot be clicked again, and ties two sounds to
    // frames 13 and 32 of TakeBroom.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("hide", GameObject.Find("Miotla")));
    aManager.AddCommand(new AManager.ACommand("hidecollider", GameObject.Find("MiotlaCollider")));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeBroom"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("startS", SoundInAnimation.GetByIndex(gameObject, 3), FramesAnimation.GetByName(GameObject.Find("Body"), "TakeBroom"), 13));
    aManager.AddCommand(new AManager.ACommand("startS", SoundInAnimation.GetByIndex(gameObject, 2), FramesAnimation.GetByName(GameObject.Find("Body"), "TakeBroom"), 32));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("idle", "takebroom");
    aManager.EndTransient("blink", "takebroom");

    // Taking the beetle or the centipede plays no take animation: it only hides the object and
    // resets the body before idle.
    aManager.BeginTransient();    
    aManager.AddCommand(new AManager.ACommand("hide", GameObject.Find("zuczek_idzie1")));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "Walking"), firstBodyFrame));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("idle", "takebeetle");
    aManager.EndTransient("blink", "takebeetle");
    aManager.EndTransient("opendrawer", "takebeetle");

    aManager.BeginTransient();    
    aManager.AddCommand(new AManager.ACommand("hide", GameObject.Find("Robal")));
    aManager.AddCommand(new AManager.ACommand("hidecollider", GameObject.Find("RobalCollider")));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "Walking"), firstBodyFrame));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("idle", "takecentipede");
    aManager.EndTransient("blink", "takecentipede");
    aManager.EndTransient("lookunderbed", "takecentipede");

    // Walk() requests walk on every frame of a walk, so the walk-to-walk pair keeps it current.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearSpider"), false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeNothingFly"), false));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "Walking"), 1, false, 1.0f));
    aManager.EndTransient("idle", "walk");
    aManager.EndTransient("walk", "walk");
    aManager.EndTransient("fear5", "walk");
    aManager.EndTransient("electroreturn", "walk");

    // Grabbing at nothing runs TakeNothingFly and then runs it again with -1 in takenothingfly4
    // before idle; it is reachable from sleep too.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "IdleSleep"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearSpider"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "Walking"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeNothingFly"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "takenothingfly4"));
    aManager.EndTransient("idle", "takenothingfly");
    aManager.EndTransient("walk", "takenothingfly");
    aManager.EndTransient("idlesleep1", "takenothingfly");
    aManager.EndTransient("idlesleep2", "takenothingfly");
    aManager.EndTransient("idlesleepstart", "takenothingfly");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "TakeNothingFly"), -1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "idle"));
    aManager.EndTransient("takenothingfly", "takenothingfly4");

    // Use() requests this for all three items: the head aura Animation and the put-out sound at
    // frame 4 run alongside, and it ends in idlewait.
    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "UseFly"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("startA", GameObject.Find("HeadAura").GetComponent<Animation>(), "UseFly", true));
    aManager.AddCommand(new AManager.ACommand("startS", asPutOut, FramesAnimation.GetByName(GameObject.Find("Body"), "UseFly"), 4));
    aManager.AddCommand(new AManager.ACommand("afterF", "idlewait"));
    aManager.EndTransient("idle", "usefly");

    // Fear sequence: fear1 plays FearSpider. fear2 restarts it with the arguments 6 and 8 and
    // names itself, so it repeats until fear3 is requested. fear3 stops the animation, fear4 runs
    // it with -1, and fear5 passes straight on to walk.
    aManager.BeginTransient();    
    aManager.AddCommand(new AManager.ACommand("hidecursor"));
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearSpider"), 1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "fear2"));
    aManager.EndTransient("idle", "fear1");
    aManager.EndTransient("walk", "fear1");
    aManager.EndTransient("fearfirst", "fear1");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearSpider"), 6, 8, 1, 1, false));
    aManager.AddCommand(new AManager.ACommand("afterF", "fear2"));
    aManager.EndTransient("fear1", "fear2");
    aManager.EndTransient("fear2", "fear2");
    

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearSpider"), 8, 8, 1, 1, false));
    aManager.AddCommand(new AManager.ACommand("stopF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearSpider"), false));
    aManager.AddCommand(new AManager.ACommand("afterF", "fear4"));
    aManager.EndTransient("fear2", "fear3");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("startF", FramesAnimation.GetByName(GameObject.Find("Body"), "FearSpider"), -1, false, 1.0f));
    aManager.AddCommand(new AManager.ACommand("afterF", "fear5"));
    aManager.EndTransient("fear3", "fear4");

    aManager.BeginTransient();
    aManager.AddCommand(new AManager.ACommand("afterF", "walk"));
    aManager.EndTransient("fear4", "fear5");
        
  }

  /// <summary>
  /// Created with the object, but holds no transients until Start has run
  /// CreateAnimationTransients.
  /// </summary>
  public AManager aManager = new AManager();
  // ANIMATION MANAGER END

  // BULBBOY INTERFACE

  public Vector2 GetPosition2D() {
    return new Vector2(transform.position.x, transform.position.y);
  }

  public Vector3 GetPosition3D() {
    return transform.position;
  }
  
  /// <summary>
  /// Ends the current walk at once and resets its progress; clicks are then ignored until
  /// UnBlockMove.
  /// </summary>
  public void CancelMoveAndBlock() {
    blockMove = true;
    Globals.GetWalkManager().CancelActWalk();
    walkProgress = 0.0f;
  }

  /// <summary>
  /// Also shows the cursor, because click handling in Update requires a visible cursor.
  /// </summary>
  public void UnBlockMove() {
    Debug.Log("UnBlockMove()");
    blockMove = false;
    Globals.GetInputManager().ShowCursor();
  }

  private void CalculateSortZ() {
    // Maps y from the range -7.6..7.6 onto orders 100..0, so lower characters draw in front. For
    // example y = 0 gives 100 * (1 - 0.5) = 50, and y = 3.8 gives 100 * (1 - 0.75) = 25; the int
    // cast truncates toward zero.
    sortZ = (int)(100 * (1.0f - ((transform.position.y + 7.6f) / 15.2f)));
  }

  public int GetSortZ() {
    return sortZ;
  }

  /// <summary>
  /// Scale 1 gives radii 7 and 5, the same base values the run-away curve uses; s = 0.5 gives 3.5
  /// and 2.5.
  /// </summary>
  public void LighResize(float s) {
    bbLight.LightRadius = 7.0f * s;
    bbShadow.LightRadius = 5.0f * s;
  }

  public void StartDreamHint(bool fadetomain) {
    // Does nothing once past the threshold out of idle, so a sleep in progress is not restarted;
    // setting idleTime to the threshold marks it as started.
    if ((idleTime > idleThreshold) && (aManager.GetActualAnimation() != "idle")) { return; }
    Debug.Log("StartDreamHint");
    if (fadetomain == true) {
      GameObject.Find("Room").GetComponent<Room1>().StartFadeToMain();
    }
    aManager.StartAnimation("idlesleepstart");
    // Records idlesleepstart so the sleep branch in Update sees a change when idlesleep1 begins
    // and starts a snore.
    lastAnimation = aManager.GetActualAnimation();
    idleTime = idleThreshold;
  }

  public void SetTargetObject(GameObject t) {
    targetObject = t;
  }

  public GameObject GetTargetObject() {
    return targetObject;
  }

  /// <summary>
  /// Random.Range(0, 100) yields 0..99, so the test passes for 61 of 100 values. The int overload's
  /// upper bound is exclusive, so the index stays inside asNope.
  /// </summary>
  public void NopeAnimation(bool animation = true) {
    if (animation == true) {
      aManager.StartAnimation("nope1");
    }
    if (UnityEngine.Random.Range(0, 100) <= 60) {
      asNope[UnityEngine.Random.Range(0, asNope.Length)].Play();
    }
  }

  /// <summary>
  /// Same 61 percent chance as NopeAnimation, with a random effort sound.
  /// </summary>
  public void EffortAnimation(bool animation = true) {
    if (UnityEngine.Random.Range(0, 100) <= 60) {
      asEffort[UnityEngine.Random.Range(0, asEffort.Length)].Play();
    }
  }

  /// <summary>
  /// Every call resets the idle timer.
  /// </summary>
  public void Take(string what) {
    idleTime = 0.0f;
    switch (what) {
      case "nothing":
        // During electro the nothing case skips the animation part but still cancels the walk
        // below.
        if (aManager.GetActualAnimation() != "electro") {
          // Faces with force 1 when the character is to the right of the fly object and -1
          // otherwise.
          if (transform.position.x > GameObject.Find("mucha_lata_00001").transform.position.x) {
            FlipBulbBoyToMoveDirection(1);
          }
          else {
            FlipBulbBoyToMoveDirection(-1);
          }
          // A pending block-till-click is consumed here and answered with a nope instead of a
          // grab.
          if (Globals.GetInputManager().GetBlockTillClick() == true) {
            Globals.GetInputManager().SetBlockTillClick(false);
            NopeAnimation();
          } else { 
            // A grab while sleeping wakes the character and stops the current snore rather than
            // grabbing.
            if ((aManager.GetActualAnimation() == "idlesleep1")
            ||  (aManager.GetActualAnimation() == "idlesleep2")
            ||  (aManager.GetActualAnimation() == "idlesleepstart")
            ||  (aManager.GetActualAnimation() == "idlesleepstart2")) {
              aManager.StartAnimation("idlesleepstart2");
              if (asSnooring) { asSnooring.Stop(); }
            } 
            else {
              aManager.StartAnimation("takenothingfly");
              EffortAnimation(false);
            }
          }
        }
        Globals.GetWalkManager().CancelActWalk();
        walkProgress = 0.0f;
        break;
      case "fly":
        aManager.StartAnimation("takefly");
        break;
      case "broom":
        aManager.StartAnimation("takebroom");
        break;
      // Taking the centipede does nothing here.
      case "centipede":
        break;
      case "beetle":
        Debug.Log("TAKE BEETLE");
        aManager.StartAnimation("takebeetle");
        break;
    }
  }

  /// <summary>
  /// Each item starts usefly, removes itself from the inventory and tells the target to drop it.
  /// targetObject must already be set to an object with a Room1Spider component.
  /// </summary>
  public void Use(string what) {
    idleTime = 0.0f;
    switch (what) {
      case "fly":
        aManager.StartAnimation("usefly");
        Inventory.StartRemove("inventory:fly");
        targetObject.GetComponent<Room1Spider>().StartDroppin("fly");
        break;
      case "beetle":
        aManager.StartAnimation("usefly");
        Inventory.StartRemove("inventory:beetle");
        targetObject.GetComponent<Room1Spider>().StartDroppin("beetle");
        break;
      case "centipede":
        aManager.StartAnimation("usefly");
        Inventory.StartRemove("inventory:centipede");
        targetObject.GetComponent<Room1Spider>().StartDroppin("centipede");
        break;
    }
  }
  // BULBBOY INTERFACE END
	
  private void HackToAssureSizeOfLight() {
    // Copies the scale and makes x positive, so lightScale stays positive when the character is
    // flipped.
    lightScale = gameObject.transform.localScale;

    if (lightScale.x < 0.0f) { lightScale.x *= -1.0f; }
    Vector3 lp = gameObject.transform.position;
    // During electro the light and shadow jitter vertically by a random amount in -0.05..0.05 each
    // frame.
    if (aManager.GetActualAnimation() == "electro") { lp.y += -0.05f + 0.1f * UnityEngine.Random.Range(0.0f, 1.0f); }

    // The shadow sits 2 units deeper in z than the character, and the light 1.5 units above the
    // shadow.
    lp.z += 2.0f;
    shadowFromHead.transform.position = lp;
    lp.y += 1.5f;
    lightFromHead.transform.position = lp;
  }

  // HACK BECAUSE flip inside animations
  public void FlipBulbBoyToMoveDirection(int force = 0) {
    // With force 0, facing comes from movement since the last call. The threshold is 1 unit per
    // second, for example 0.02 units at a deltaTime of 0.02. Moving left sets x = 1, moving right
    // sets -1, and slower movement keeps the previous facing. A nonzero force is written as x
    // directly, and positionOld is updated in both cases.
    if (force == 0) {
      float x = 1.0f * Time.deltaTime;
      if (positionOld.x - transform.position.x > x) {
        flipScale.x = 1.0f;
      }
      if (positionOld.x - transform.position.x < -x) {
        flipScale.x = -1.0f;
      }
      transform.localScale = flipScale;
    }
    else {
      flipScale.x = force;
      transform.localScale = flipScale;
    }
    positionOld = transform.position;
  }
  private void Walk() {
    // The walk is held during electroreturn and idlesleepstart2, so it starts only after those
    // finish; footsteps stop meanwhile.
    if ( (Globals.GetWalkManager().IsActWalkInUse()) &&
         (aManager.GetActualAnimation() != "electroreturn") &&
         (aManager.GetActualAnimation() != "idlesleepstart2") ) {
      playWalk(true);
      // Progress per second is 1 / (0.3 * length), so any walk takes 0.3 * length seconds, a
      // constant speed of about 3.33 units per second. A 3-unit path takes 0.9 seconds.
      walkProgress += Time.deltaTime / Globals.GetWalkManager().GetActWalkLength() / 0.3f; 
      Mathf.Clamp01(walkProgress);
      Globals.GetWalkManager().PlaceObjectOnPath(gameObject, walkProgress);
      if (walkProgress < 1.0f) {
        aManager.StartAnimation("walk");
      }
      else {
        aManager.StartAnimation("idle");
      }
      // On arrival the walk is cleared, facing is set from targetDirection (0 keeps the movement
      // facing), and Room1 is told the target was reached.
      if (walkProgress >= 1.0f) {
        Globals.GetWalkManager().CancelActWalk();
        breakProgress = 0.0f;
        walkProgress  = 0.0f;
        FlipBulbBoyToMoveDirection(targetDirection);
        Room1.OnBulbBoyGetTarget(this);
      }
    }
    else {
      playWalk(false);
    }
  }

  /// <summary>
  /// The target background x is -0.04 times the character's x, a parallax shift; character x = 5
  /// gives -0.2.
  /// </summary>
  private void SetRoomOffset(float bbx, bool interpolate) {
    Vector3 p = backgroundObject.transform.position;
    if (interpolate == true) {
      // Interpolation covers deltaTime / 0.5 of the remaining gap per frame. Starting from 0
      // toward -0.2 at deltaTime 0.02, it moves 0.04 * -0.2 = -0.008 on that frame.
      p.x += (Time.deltaTime / 0.5f)*((-0.04f * bbx) - backgroundObject.transform.position.x);
    }
    else {
      p.x = (-0.04f * bbx);
    }
    backgroundObject.transform.localPosition = p;
    // Exposes how far the background has moved from where it started.
    cameraOffsetX = roomOrginalPosition.x - backgroundObject.transform.position.x; 
  }

  // Update is called once per frame
  void Update () {
    // ShowHalf freezes everything, background included; other non-Main states still ease the
    // background but skip the rest.
    if (Room1.GetState() == Room1.State.ShowHalf) { return; }
    SetRoomOffset(transform.position.x, true);
    if (Room1.GetState() != Room1.State.Main    ) { return; }

    // Hint cloud: on its first frame it hides the cursor and spawns the cloud. It ends after 4
    // seconds, or earlier if a walk starts, by fading the cloud, closing the hint and showing the
    // cursor. Until then nothing below runs.
    if (grandparafineHintProgress >= 0.0f) {
      if (grandparafineHintProgress == 0.0f) {
        Globals.GetInputManager().HideCursor();
        GameObject o = (GameObject)GameObject.Instantiate(dreamCloudPrefab);
        dreamCloud = o.GetComponentInChildren<DHScloud>();
      }
      grandparafineHintProgress += Time.deltaTime;
      if ((grandparafineHintProgress > 4.0f) || (aManager.GetActualAnimation() == "walk")) {
        dreamCloud.FadeOut();
        grandparafineHintProgress = -1.0f;
        DreamHintSystemManager.CloseHint("dhs:grandparadine");
        Globals.GetInputManager().ShowCursor();
      }
      return;
    }

    if (runAway == true) {
      // The run-away lasts 3.5 seconds, with the position linearly interpolated between the two
      // stored points.
      runArayProgress += Time.deltaTime / 3.5f;
      runArayProgress = Mathf.Clamp01(runArayProgress);
      Vector3 p = startRunAwayPosition;
      Vector3 pe = endRunAwayPosition;
      Vector3 pp = p + ((pe - p) * runArayProgress);
      transform.position = pp;
      pp.z += 2.0f; // layerOffset
      shadowFromHead.transform.position = pp;
      pp.y += 1.5f;
      lightFromHead.transform.position = pp;
      // Over the first 20 percent the radii rise on a quarter sine from 7 and 5 to 13 and 10. For
      // example progress 0.1 gives sin(pi/4) = 0.707 and a light radius of 11.24. Over the rest
      // they fall back along sin(pi/2..pi), reaching 7 and 5 at the end.
      if (runArayProgress < 0.2f) {
        // 0.0f to 1.0f
        float progress = runArayProgress / 0.2f;
        bbLight.LightRadius  = 7.0f + (6.0f * Mathf.Sin((Mathf.PI / 2) * progress));
        bbShadow.LightRadius = 5.0f + (5.0f * Mathf.Sin((Mathf.PI / 2) * progress));
      }
      else {
        // 1.0f to 0.0f
        float progress = (runArayProgress - 0.2f) / 0.8f;
        bbLight.LightRadius  = 7.0f  + (6.0f * Mathf.Sin((Mathf.PI / 2)+(Mathf.PI / 2) * progress));
        bbShadow.LightRadius = 5.0f + (5.0f * Mathf.Sin((Mathf.PI / 2)+(Mathf.PI / 2) * progress));
      }
      if (runAwayFirstAnim.IsAnimating() == false) {
        runAwayFirstAnim.StartAnimating(FramesAnimation.Direction.Forward);
      }
      // At the end the character faces with force 1, shakes its head, the spider is made angry,
      // and the room1:candothings state flag is set.
      if (runArayProgress >= 1.0f) {
        runAway = false;
        FlipBulbBoyToMoveDirection(1);
        aManager.StartAnimation("nope1");
        GameObject.Find("pajak_default_00000").GetComponent<Room1Spider>().angrySpider();
        StateManager.SetState("room1:candothings", "yes");
      }
      return;
    }

    // Idle time only accumulates while the cursor is visible, so hidden-cursor sequences do not
    // count toward sleep.
    if ((grandparafineHintProgress < 0.0f) && (Globals.GetInputManager().IsCursorVisible() == true)) {
      idleTime += Time.deltaTime;
    }
    
    blinkTime += Time.deltaTime;
    // While idle, a roll every half second with a 12 in 100 chance of a blink.
    if ((blinkTime > 0.5f)&&(aManager.GetActualAnimation() == "idle")) {
      blinkTime = 0.0f;
      int r = Random.Range(0, 100);
      if (r < 12) {
        aManager.StartAnimation("blink");
      }
    }

    // A click starts a walk only if movement is not blocked, the cursor is visible and its tag is
    // not flyfly, the animation is one of the listed interruptible ones, the inventory does not
    // take the click, and the ray hits ground at the character's height.
    if ((blockMove == false) &&
        (Globals.GetInputManager().IsCursorVisible() == true) &&
        (Globals.GetInputManager().GetCursorTag() != "flyfly")) {
        if ((aManager.GetActualAnimation() == "idle")||(aManager.GetActualAnimation() == "walk")||(aManager.GetActualAnimation() == "electro")||(aManager.GetActualAnimation() == "blink")||(aManager.GetActualAnimation() == "idlesleep1")||(aManager.GetActualAnimation() == "idlesleep2")) {
        if (Inventory.IsClickTakenOver() == false) {
          if (Globals.GetInputManager().Click() == true) {
            if (Globals.GetInputManager().CastRayToGround(transform.position.y) == true) {
              // A click after the sleep threshold wakes the character and stops the snore before
              // walking.
              if (idleTime > idleThreshold) {
                aManager.StartAnimation("idlesleepstart2");
                if (asSnooring) { asSnooring.Stop(); }
              } 
              idleTime = 0.0f;
              targetDirection = 0; // reset to casual flip
              // The tag must be stored before CorrectTargetPlace, which reads Globals.cursorTag.
              Globals.cursorTag = Globals.GetInputManager().GetCursorTag();
              // A click during electro starts electroreturn, and Walk holds the move until that
              // animation finishes.
              if (aManager.GetActualAnimation() == "electro") {
                aManager.StartAnimation("electroreturn");
              }
              walkProgress = 0.0f;
              Vector3 clickedPoint = Globals.GetInputManager().GetCastedToGroundPosition();
              // The walk target is raised 0.25 units above the ground hit point.
              clickedPoint.y += 0.25f;
              Globals.GetWalkManager().GoToWalk(transform.position, CorrectTargetPlace(clickedPoint));
            }
          }
        }
        }
    }

    // While sleeping, the light grows from scale 0.5 at frame 0 to 0.75 at frame 34; frame 17
    // gives 0.625, a light radius of 4.375. Entering idlesleep1 picks a random snore, and the
    // first sleeping frame spawns one dream cloud.
    if (faSleep.animating == true) {
      if ((lastAnimation != aManager.GetActualAnimation()) && (aManager.GetActualAnimation() == "idlesleep1")) {
        asSnooring = asChrapanie[UnityEngine.Random.Range(0, asChrapanie.Length)];
        asSnooring.Play();
      }
      LighResize(0.5f + (0.25f * faSleep.GetFrame() / 34));
      lastAnimation = aManager.GetActualAnimation();
      if (dhsTrigger == false) {
        dhsTrigger = true;
        GameObject o = (GameObject)GameObject.Instantiate(dreamCloudPrefab);
        dreamCloud = o.GetComponentInChildren<DHScloud>();
      }
    }
    else if (faStartSleep.animating == true) {
      // While falling asleep or waking, the scale goes from 1 at frame 0 to 0.5 at frame 21, and a
      // cloud left from sleep is faded out.
      LighResize(1.0f-(0.5f * faStartSleep.GetFrame() / 21));
      if (dhsTrigger == true) {
        dhsTrigger = false;
        dreamCloud.FadeOut();
      }
    }

    // On the first frame of ZagladnijDoSzafy the radius is saved and SzafaDrzwi is brought forward
    // to z -1. The light then shrinks to 0 between frames 17 and 22; frame 19.5 gives half the
    // radius.
    if (faZagladnijDoSzafy.animating == true) {
      if (startLightRadius == -1.0f) { 
        startLightRadius = bbLight.LightRadius;
        Vector3 cl = GameObject.Find("SzafaDrzwi").transform.localPosition;
        cl.z = -1.0f;
        GameObject.Find("SzafaDrzwi").transform.localPosition = cl; //SzafaDrzwi
      }
      float th = (faZagladnijDoSzafy.GetFrame() - 17.0f) / 5.0f;
      th = Mathf.Clamp01(th);
      bbLight.LightRadius = startLightRadius * (1.0f - th);
    } 
    else {
     // The door goes back to z 4 and the radius is restored once the animation stops and
     // zagladnijdoszafy is no longer current.
     if ((startLightRadius != -1.0f) && (aManager.GetActualAnimation() != "zagladnijdoszafy")) {
        Vector3 cl = GameObject.Find("SzafaDrzwi").transform.localPosition;
        cl.z = 4.0f;
        GameObject.Find("SzafaDrzwi").transform.localPosition = cl; //SzafaDrzwi
       
        bbLight.LightRadius = startLightRadius;
        startLightRadius = -1.0f;
      }
    }

    if (faNopeFirst.animating == true) {
      // Alpha follows sin(pi * frame / 17): 0 at frame 0, 1 at 8.5 and 0 again at 17. The
      // highlight is hidden whenever NopeFirst is not playing.
      doorHightlightColor.a = Mathf.Sin(Mathf.PI * faNopeFirst.GetFrame() / 17.0f);
      doorHightlightSpriteRenderer.color = doorHightlightColor;
      doorHightlightSpriteRenderer.enabled = true;
    }
    else {
      doorHightlightSpriteRenderer.enabled = false;
    }

    // Hides Krolik and its collider once frame 9 of TakeKrolik is reached, and shows them again
    // when the frame drops back below 9.
    if ((faTulisianieKrolika.animating == true) && (tulisianieKrolikaTrigger == false) && (faTulisianieKrolika.GetFrame() >= 9)) {
      tulisianieKrolikaTrigger = true;
      GameObject.Find("Krolik").renderer.enabled = false;
      GameObject.Find("KrolikCollider").GetComponent<PolygonCollider2D>().enabled = false;
    }
    if ((tulisianieKrolikaTrigger == true) && (faTulisianieKrolika.GetFrame() < 9)) {
      GameObject.Find("Krolik").renderer.enabled = true;
      GameObject.Find("KrolikCollider").GetComponent<PolygonCollider2D>().enabled = true;
      tulisianieKrolikaTrigger = false;
    }

    // Staying idle past 25 seconds of counted time puts the character to sleep.
    if ((idleTime > idleThreshold)&&(aManager.GetActualAnimation() == "idle")) {
      StartDreamHint(false);
    }
    
    // Walk moves the character first, so the flip check, light placement and sort order all use
    // this frame's position before the animation manager updates.
    Walk();
    FlipBulbBoyToMoveDirection();
    HackToAssureSizeOfLight();
    CalculateSortZ();
    spBody.sortingOrder = sortZ;
    spHeadAura.sortingOrder = sortZ + 1;
    aManager.Update();

    // Carpet test: an ellipse centred at (0.78, -4.49) with half-axes 5.1 and 3.0. At (6, -4.49),
    // x = 5.22 gives l = 27.25 / 26.01 = 1.05, so that point is wood.
    onCarpet = false; // JAKIS DZIWNY HACK!!!
    float x = GetPosition3D().x - 0.78f;
    float y = GetPosition3D().y + 4.49f;
    float xx = 5.1f;
    float yy = 3.0f;
    float l = ((x * x)/(xx * xx))+((y * y)/(yy * yy));
    if (l < 1.0f) { onCarpet = true; }
  }

}
