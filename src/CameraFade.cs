/*
 * Drives a full-screen iTween camera fade. Start adds the overlay and fades it away from opaque
 * over 1.5 seconds. StartFadeIn clears the overlay and StartFadeOut fills it, each then calling a
 * named method on a target object.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour {
	float vol = 0;

	void Awake() {
		
	}

	void Start() {
		iTween.CameraFadeAdd();
					
		iTween.CameraFadeFrom(iTween.Hash("amount",1f,"time",1.5f,
                "oncomplete", "showcursor2",
                "oncompletetarget", this.gameObject));
	}
	
	public void StartFadeIn(float time){
		Debug.Log("FadeIn");
		iTween.CameraFadeTo(iTween.Hash("amount", 0f, "time", time, "oncomplete", "showcursor", "oncompletetarget", this.gameObject));
	}
	
	private void showcursor(){
		if(Globals.GetInputManager() && Room1.GetState() != Room1.State.LastScene){
			Globals.GetInputManager().ShowCursor();
		}
	}
	
	private void showcursor2(){
		if(Globals.GetInputManager()){
		}
	}

	public void StartFadeOut(GameObject go, string oncomplete, float time){
		Debug.Log("FadeOut");
		iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", time, "oncomplete", oncomplete, "oncompletetarget", go));
	}

	void Update () {
		// Raises listener volume from 0 to Globals.volume over 1.5 seconds, matching the first
		// fade.
		vol += Time.deltaTime / 1.5f;
		vol = Mathf.Clamp01(vol);
		AudioListener.volume = vol * Globals.volume;
	}
}
