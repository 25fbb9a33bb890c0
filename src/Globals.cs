/*
 * Holds scene-wide references in static fields so other code reaches them through static getters.
 * Awake mutes the listener, which CameraFade's Update raises again, and looks up BulbBoy, the
 * camera's InputManager, the WalkingManager and the AudioListener object by name. Start applies
 * the static gamma and spawns the menu, and Update toggles fullscreen on Enter.
 */
using UnityEngine;

public class Globals : MonoBehaviour {
	public static float gamma = 1;
	public static float volume = 1;

	void Awake() {
		AudioListener.volume = 0;
	
		// Each lookup is guarded, so a missing object keeps whatever a previous Awake stored in
		// the static field.
		if(GameObject.Find("BulbBoy")){
			bulbBoy = GameObject.Find("BulbBoy").GetComponent<BulbBoy>();
		}
		
		if(GameObject.Find("Camera")){
			inputManager = GameObject.Find("Camera").GetComponent<InputManager>();
		}
		if(GameObject.Find("BulbBoy")){
			walkManager = GameObject.Find("BulbBoy").GetComponent<WalkingManager>();
		}
		
		if(GameObject.Find("AudioListener")){
			audioListener = GameObject.Find("AudioListener");
		}
	}

	static BulbBoy bulbBoy;
	static InputManager inputManager;
	static WalkingManager walkManager;
	
	public static string cursorTag;

	void Start() {
		Debug.Log ("SET GAMMA : " + gamma);
		Camera.main.GetComponent<CC_BrightnessContrastGamma> ().gamma = gamma;
		
		// The static menu helpers need a Globals with menuPrefab to have run Start first.
		if(menuPrefab){
			GameObject go = (GameObject)Instantiate (menuPrefab);
			menu = go.GetComponent<Menu>();
		}
	}

	public GameObject menuPrefab;
	
	static Menu menu;
	static DreamHintSystem dhs;
	
	public static void HideMenu(){
		menu.Hide();
	}
	
	public static void ShowMenu(){
		menu.Show();
	}
	
	public static void StartMenu(){
		menu.StartMenu();
	}
	
	public static GameObject audioListener;
	
	public static GameObject GetAudioListener (){
		return audioListener;
	}
	
	public static BulbBoy GetBulbBoy(){
		return bulbBoy;
	}
	
	public static InputManager GetInputManager(){
		return inputManager;
	}
	
	public static WalkingManager GetWalkManager(){
		return walkManager;
	}


	void Update () {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (Screen.fullScreen)
            {
                // Leaving fullscreen always drops to a 960x540 window.
                Screen.SetResolution(960, 540, false);
            }
            else
            {
                int maxPixels = -1;
                
                Resolution bestRes = Screen.currentResolution;
                Resolution[] resList = Screen.resolutions;
                // Picks the listed resolution with the largest pixel count.
                foreach(Resolution res in resList){
                    // Strict > keeps the first of equal-sized entries, e.g. 1920x1080 (2,073,600
                    // pixels) beats 1280x720 (921,600).
                    if (res.width * res.height > maxPixels)
                    {
                        maxPixels = res.width * res.height;
                        bestRes = res;
                    }
                }
                Screen.SetResolution(bestRes.width, bestRes.height, true);
            }
        }
	}
}
