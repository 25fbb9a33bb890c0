/*
 * Runs a pause menu overlay through the states Finished, FadeIn, Showing and FadeOut. StartMenu,
 * called on F1 or from the menu button, saves and hides the Room1 state and begins fading in.
 * Fades use real time, because the game's timeScale is 0 while the menu is open. In Showing, two
 * drag sliders set volume and gamma, which are written to Globals, the AudioListener and the
 * camera effect. Return or F1 calls FinishMenu; the fade-out then restores the camera, the menu
 * button and the Room1 state.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	
	public enum State {
		FadeIn,
		Showing,
		FadeOut,
		Finished,
	}

	public GameObject background;
	public GameObject dhsPrefab;

	/// <summary>
	/// One color shared by every sprite; only its alpha changes. The brightness popup's alpha comes
	/// from popupProgress instead.
	/// </summary>
	Color color = new Color(1f, 1f, 1f, 1f);
	/// <summary>
	/// Fade progress from 0 to 1, reset to 0 at the start of each fade-in and fade-out.
	/// </summary>
	float progress;
	/// <summary>
	/// Real time at the previous Update. dt comes from realtimeSinceStartup because deltaTime stops
	/// while timeScale is 0.
	/// </summary>
	float oldRealTime;
	State state = State.Finished;

	/// <summary>
	/// Local-space corner helpers define each slider rectangle. Value 0 maps to the TopLeft x and
	/// value 1 to the BottomRight x; the y range is used for hit testing.
	/// </summary>
	Vector3 hTopLeftVol;
	Vector3 hBottomRightVol;
	Vector3 hTopLeftBright;
	Vector3 hBottomRightBright;
	Vector3 posVol;
	Vector3 posBright;
	public float valueVol = 0.5f;
	public float valueBright = 0.5f;
	
	bool holdVol;
	bool holdBright;

	GameObject scrollVol;
	GameObject scrollBright;
	GameObject logo;
	GameObject textReturn;
	GameObject textRestart;
	GameObject textHelp;
	GameObject textQuit;
	GameObject popupBrightness;
	GameObject scrollVolBackground;
	GameObject scrollBrightBackground;
	
	SpriteButton returnButton;
	SpriteButton restartButton;
	SpriteButton helpButton;
	SpriteButton quitButton;

	SpriteRenderer spBackgroundSpriteRenderer;
	SpriteRenderer spScrollVol;
	SpriteRenderer spScrollBright;
	SpriteRenderer spLogo;
	SpriteRenderer spTextReturn;
	SpriteRenderer spTextRestart;
	SpriteRenderer spTextHelp;
	SpriteRenderer spTextQuit;
	SpriteRenderer spPopupBrightness;
	SpriteRenderer spScrollVolBackground;
	SpriteRenderer spScrollBrightBackground;
	
	float popupProgress;

	/// <summary>
	/// Camera position saved when the fade-in completes and restored by FinishMenu.
	/// </summary>
	Vector3 cameraPosition;

	/// <summary>
	/// Room1 state saved by StartMenu and restored when the fade-out ends.
	/// </summary>
	Room1.State room1State;
	
	void Start () {
		scrollVol = GameObject.Find("pointVol");
		scrollBright = GameObject.Find("pointBright");
		logo = GameObject.Find("bb_menu_logo");
		textReturn = GameObject.Find("bb_menu_01return");
		textRestart = GameObject.Find("bb_menu_02restart");
		textHelp = GameObject.Find("bb_menu_03help");
		textQuit = GameObject.Find("bb_menu_04quit");
		popupBrightness = GameObject.Find("bb_menu_brightness_popup");
		scrollVolBackground = GameObject.Find("bb_menu_volume");
		scrollBrightBackground = GameObject.Find("bb_brightnesss_scroll");
		spBackgroundSpriteRenderer = background.GetComponent<SpriteRenderer>();
		
		spScrollVol = scrollVol.GetComponent<SpriteRenderer>();
		spScrollBright = scrollBright.GetComponent<SpriteRenderer>();
		spLogo = logo.GetComponent<SpriteRenderer>();
		spTextReturn = textReturn.GetComponent<SpriteRenderer>();
		spTextRestart = textRestart.GetComponent<SpriteRenderer>();
		spTextHelp = textHelp.GetComponent<SpriteRenderer>();
		spTextQuit = textQuit.GetComponent<SpriteRenderer>();
		spPopupBrightness = popupBrightness.GetComponent<SpriteRenderer>();
		spScrollVolBackground = scrollVolBackground.GetComponent<SpriteRenderer>();
		spScrollBrightBackground = scrollBrightBackground.GetComponent<SpriteRenderer>();

		returnButton = textReturn.GetComponent<SpriteButton>();
		restartButton = textRestart.GetComponent<SpriteButton>();
		helpButton = textHelp.GetComponent<SpriteButton>();
		quitButton = textQuit.GetComponent<SpriteButton>();
		
		// Buttons stay disabled until the Showing state enables them.
		returnButton.enabled = false;
		restartButton.enabled = false;
		helpButton.enabled = false;
		quitButton.enabled = false;

		hTopLeftVol = GameObject.Find("helperTopLeftVol").transform.localPosition;
		hBottomRightVol = GameObject.Find("helperBottomRightVol").transform.localPosition;
		hTopLeftBright = GameObject.Find("helperTopLeftBright").transform.localPosition;
		hBottomRightBright = GameObject.Find("helperBottomRightBright").transform.localPosition;
		
		scrollVol = GameObject.Find("pointVol");
		scrollBright = GameObject.Find("pointBright");
		
		posBright = scrollBright.transform.localPosition;
		// Places each knob vertically midway between its helper rows; the UpdateScroll methods set
		// x.
		posBright.y = hBottomRightBright.y + (hTopLeftBright.y - hBottomRightBright.y) / 2f;
		posVol = scrollVol.transform.localPosition;
		posVol.y = hBottomRightVol.y + (hTopLeftVol.y - hBottomRightVol.y) / 2f;

		// Inverse of gamma = 0.5 + valueBright in Update. For example, a gamma of 1.0 gives 0.5,
		// which puts the knob in the middle; the value is not clamped here.
		valueBright = Globals.gamma - 0.5f;
		valueVol = Globals.volume;
		
		UpdateScrollVolume();
		UpdateScrollBrightness();
		
		// hide
		SetProgress(0f);
	}

	void UpdateScrollVolume() {
		// Linear map: 0 gives the TopLeft x, 1 gives the BottomRight x, and 0.5 gives their
		// midpoint.
		posVol.x = hTopLeftVol.x + (hBottomRightVol.x - hTopLeftVol.x) * valueVol;
		scrollVol.transform.localPosition = posVol;
	}

	void UpdateScrollBrightness() {
		posBright.x = hTopLeftBright.x + (hBottomRightBright.x - hTopLeftBright.x) * valueBright;
		scrollBright.transform.localPosition = posBright;
	}

	public bool IsMenuVisible() {
		return !(state == State.Finished);
	}

	void SetProgress(float p) {
		// At 0 every renderer is disabled and the popup's alpha is zeroed. Any other p enables
		// them all and sets alpha p on all except the popup.
		if (p == 0f) {
			Hide();
			color.a = 0f;
			spPopupBrightness.color = color;
		}
		else {
			Show();
			color.a = p;

			spBackgroundSpriteRenderer.color = color;
			spScrollVol.color = color;
			spScrollBright.color = color;
			spLogo.color = color;
			spTextReturn.color = color;
			spTextRestart.color = color;
			spTextHelp.color = color;
			spTextQuit.color = color;

			spScrollBrightBackground.color = color;
			spScrollVolBackground.color = color;
		}
	}

	/// <summary>
	/// Moves the menu to the camera's x and y at z −1, and the background to one unit past the
	/// camera's z.
	/// </summary>
	void PositionToCamera() {
		Vector3 v = Camera.main.transform.position;
		v.z = -1;
		transform.position = v;

		v = Camera.main.transform.position;
		v.z += 1;
		background.transform.position = v;
	}

	public void StartMenu() {
		Vector3 v = Camera.main.transform.position;
		v.z = -1;
		transform.position = v;
		// Disables the menu button while the menu is open; the fade-out re-enables it.
		GameObject.Find("menu_button").GetComponent<SpriteButton>().enabled = false;

		oldRealTime = Time.realtimeSinceStartup;
		progress = 0f;
		state = State.FadeIn;

		v = Camera.main.transform.position;
		v.z += 1;
		background.transform.position = v;
		
		room1State = Room1.GetState();
		// Room1 stays hidden until the fade-out restores the saved state.
		Room1.SetState(Room1.State.Hide);
	}

	void ResetStates() {

	}

	public void SpriteButtonClicked(GameObject go) {
		
		// Clicks are ignored unless the menu is fully shown.
		if (state != State.Showing)
			return;

		switch (go.name) {
			case "bb_menu_01return":
				FinishMenu();
				break;
			case "bb_menu_02restart":
				Application.LoadLevel("Room1");
				break;
			case "bb_menu_03help":
				Instantiate(dhsPrefab);
				// While dhsOpen is set, Update keeps the menu buttons disabled.
				DreamHintSystemManager.dhsOpen = true;
				break;
			case "bb_menu_04quit":
				Time.timeScale = 1f;
				Application.LoadLevel(0);
				Screen.fullScreen = false;
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Restores the saved camera position first, so the fade-out plays over the game view.
	/// </summary>
	void FinishMenu() {
		progress = 0f;
		state = State.FadeOut;
		
		Camera.main.transform.position = cameraPosition;
		PositionToCamera();
	}

	public void Hide() {
		spBackgroundSpriteRenderer.enabled = false;
		spScrollVol.enabled = false;
		spScrollBright.enabled = false;
		spLogo.enabled = false;
		spTextReturn.enabled = false;
		spTextRestart.enabled = false;
		spTextHelp.enabled = false;
		spTextQuit.enabled = false;
		spPopupBrightness.enabled = false;

		spScrollBrightBackground.enabled = false;
		spScrollVolBackground.enabled = false;
	}

	public void Show() {
		spBackgroundSpriteRenderer.enabled = true;
		spScrollVol.enabled = true;
		spScrollBright.enabled = true;
		spLogo.enabled = true;
		spTextReturn.enabled = true;
		spTextRestart.enabled = true;
		spTextHelp.enabled = true;
		spTextQuit.enabled = true;
		spPopupBrightness.enabled = true;

		spScrollBrightBackground.enabled = true;
		spScrollVolBackground.enabled = true;
	}

	/// <summary>
	/// Overload with no argument; it opens the menu only when the menu is closed.
	/// </summary>
	public void SpriteButtonClicked() {
		if (state == State.Finished) {
			StartMenu();
		}
	}
	
	void Update () {
		// Every frame timeScale is reset to 1; the FadeIn, Showing and FadeOut states set it back
		// to 0, so only Finished leaves the game running.
		Time.timeScale = 1f;

		float dt = Time.realtimeSinceStartup - oldRealTime;
		
		switch (state) {
			case State.Finished:
				if (Input.GetKeyDown(KeyCode.F1)) {
					StartMenu();
				}
				break;
				
			case State.FadeIn:
				Time.timeScale = 0;
				
				// Dividing by 0.5 makes the fade last half a second of real time; at 60 fps each
				// frame adds about 0.033.
				progress += dt / 0.5f;
				progress = Mathf.Clamp01(progress);
				SetProgress(progress);
				
				if (progress >= 1f) {
					state = State.Showing;

					cameraPosition = Camera.main.transform.position;
					// At full opacity the camera moves to (1000, 1000, -10) and the menu follows
					// it, so only the menu is in view.
					Camera.main.transform.position = new Vector3(1000, 1000, -10);
					PositionToCamera();
				}
				break;
				
			case State.FadeOut:
				Time.timeScale = 0f;
				
				progress += dt / 0.5f;
				progress = Mathf.Clamp01(progress);
				SetProgress(1f - progress);
				
				if (progress >= 1f) {
					GameObject.Find("menu_button").GetComponent<SpriteButton>().enabled = true;
					state = State.Finished;
					Room1.SetState(room1State);
				}
				break;
				
			case State.Showing:				
				Time.timeScale = 0f;
				
				if (Input.GetKeyDown(KeyCode.F1)) {
					FinishMenu();
				}

				// Cursor relative to the menu, comparable with the helpers' local positions.
				Vector3 mousePosition = Globals.GetInputManager().GetCursorPosition() - transform.position;
				
				// A press inside a rectangle starts a drag. The drag continues outside the
				// rectangle until the button is released, and the value is clamped.
				if (Input.GetMouseButton(0)) {
					if ((mousePosition.x > hTopLeftVol.x) && (mousePosition.x < hBottomRightVol.x) && (mousePosition.y > hBottomRightVol.y) && (mousePosition.y < hTopLeftVol.y))
						holdVol = true;
					if ((mousePosition.x > hTopLeftBright.x) && (mousePosition.x < hBottomRightBright.x) && (mousePosition.y > hBottomRightBright.y) && (mousePosition.y < hTopLeftBright.y))
						holdBright = true;
				}
				
				if (holdVol) {
					if (!Input.GetMouseButton(0))
						holdVol = false;
				}
				if (holdBright) {
					if (!Input.GetMouseButton(0))
						holdBright = false;
				}
				
				if (holdVol) {
					
					// For example, a cursor a quarter of the way across the track gives 0.25.
					valueVol = (mousePosition.x - hTopLeftVol.x) / (hBottomRightVol.x - hTopLeftVol.x);
					valueVol = Mathf.Clamp01(valueVol);
				}
				
				if (holdBright) {
					// The brightness popup fades in over 0.25 s while dragging and fades out
					// otherwise.
					popupProgress += dt / 0.25f;
					popupProgress = Mathf.Clamp01(popupProgress);
					
					color.a = popupProgress;
					spPopupBrightness.color = color;
					
					valueBright = (mousePosition.x - hTopLeftBright.x) / (hBottomRightBright.x - hTopLeftBright.x);
					valueBright = Mathf.Clamp01(valueBright);
				}
				else {
					popupProgress -= dt / 0.25f;
					popupProgress = Mathf.Clamp01(popupProgress);
					
					color.a = popupProgress;
					spPopupBrightness.color = color;
				}
				
				UpdateScrollVolume();
				UpdateScrollBrightness();
				
				// Gamma ranges from 0.5 to 1.5 as valueBright goes from 0 to 1.
				float gamma = 0.5f + valueBright;
				Camera.main.GetComponent<CC_BrightnessContrastGamma>().gamma = gamma;
				Globals.gamma = gamma;
				Globals.volume = valueVol;
				AudioListener.volume = valueVol;

				// progress is 1 once the fade-in has finished; the buttons work only while the
				// hint system is closed.
				if ((progress >= 1d) && (!DreamHintSystemManager.dhsOpen)) {
					returnButton.enabled = true;
					restartButton.enabled = true;
					helpButton.enabled = true;
					quitButton.enabled = true;
				}
				else {
					returnButton.enabled = false;
					restartButton.enabled = false;
					helpButton.enabled = false;
					quitButton.enabled = false;
				}
				break;
		}
		
		oldRealTime = Time.realtimeSinceStartup;
	}
}
