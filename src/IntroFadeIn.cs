/*
 * Plays a scripted intro, then loads Room1. The camera fades in from black. After 13 seconds in
 * the Home state it fades out, and iTween calls gotodziadek, which switches to the Grandpa state.
 * There the camera pans for 30 seconds while the domek_czysteZlo object steps through timed
 * phases: wait, slide, pause, shake, bounce, then frame animation. The exit goes through
 * pregotoroom, which runs once and fades to black. Any key starts the exit early. Each frame the
 * volume ramps up until an exit begins, and is written to AudioListener.
 */
using UnityEngine;

public class IntroFadeIn : MonoBehaviour {

	public enum State {
		Home,
		Grandpa,
		End,
	}

	/// <summary>
	/// In Home this counts seconds; in Grandpa it is the camera pan progress from 0 to 1, which
	/// gotodziadek resets to 0.
	/// </summary>
	float time;
	State state;

	Vector3 cameraStart;
	Vector3 cameraEnd;

	/// <summary>
	/// Progress from 0 to 1 within the current evilPhase; each phase divides deltaTime by its
	/// duration in seconds, so "/ 2f" means two seconds.
	/// </summary>
	float evilProgress;
	int evilPhase = 0;

	bool fadeoutStarted;

	GameObject evil;
	Vector3 evilStart;
	Vector3 evilEnd;
	Vector3 evilPosition;

	FramesAnimation fa;

	/// <summary>
	/// Set by the first pregotoroom call so the exit fade starts only once; it also stops the
	/// volume ramp-up.
	/// </summary>
	bool gotoroomfired;

	float volume;

	private float musicTime;
	private bool forceVolumeOut;

	void Awake () {
		// CameraFadeAdd creates the overlay that the later CameraFadeFrom and CameraFadeTo calls
		// animate, so it runs in Awake, before Start.
		iTween.CameraFadeAdd();
		AudioListener.volume = 1f;
	}

	void Start() {
		cameraStart = GameObject.Find("CameraDzadekStart").transform.position;
		cameraEnd = GameObject.Find("CameraDzadekEnd").transform.position;

		evil = GameObject.Find("domek_czysteZlo");
		evilStart = evil.transform.position;
		evilEnd = GameObject.Find("EvilEnd").transform.position;

		fa = GameObject.Find("domek_czysteZlo").GetComponent<FramesAnimation>();

		iTween.CameraFadeFrom(iTween.Hash( "amount", 1f, "time", 2f));
		Screen.showCursor = false;

		musicTime = 0f;
	}

	void gotodziadek() {
		// Runs as the oncomplete callback of the Home fade-out: it jumps the camera, fades the
		// overlay back to transparent and starts the Grandpa timeline from 0.
		Camera.main.transform.position = new Vector3(100, 0, -10);
		Time.timeScale = 1f;

		Debug.Log("dziake CameraFade int");
		iTween.CameraFadeTo(iTween.Hash( "amount", 0f, "time", 2f));
		state = State.Grandpa;
		time = 0f;
	}

	void gotoroom() {
		// Called when the exit fade ends; it loads only if the volume has already reached 0,
		// otherwise this call does nothing.
		if (volume <= 0f) {
			Application.LoadLevelAsync("Room1");
		}
	}

	void pregotoroom() {
		if (gotoroomfired)
			return;
		gotoroomfired = true;
		// Fades to full black over 2 seconds, then iTween calls gotoroom on this object.
		iTween.CameraFadeTo(iTween.Hash( "amount", 1f, "time", 2f, "oncomplete", "gotoroom", "oncompletetarget", gameObject));
	}

	void Update () {
		if (Input.anyKeyDown) {
			pregotoroom();
			// Only a key press lowers the volume. The phase 6 exit leaves the volume where it is
			// and relies on the music-stopped check in the Grandpa branch.
			forceVolumeOut = true;
		}

		if (gotoroomfired) {
			if (forceVolumeOut)
				volume -= Time.deltaTime;
		}
		else
			volume += Time.deltaTime;
		// Volume moves 1 unit per second. From full volume, a key press reaches 0 after 1 second,
		// before the 2-second fade ends and gotoroom checks it.
		volume = Mathf.Clamp01(volume);

		musicTime += Time.deltaTime;
		// Starts or restarts the camera's AudioSource only between 0.5 and 10 seconds after Start.
		if (musicTime > 0.5f) {
			if (musicTime < 10f) {
				if (!Camera.main.gameObject.GetComponent<AudioSource>().isPlaying)
					Camera.main.gameObject.GetComponent<AudioSource>().Play();
			}
		}

		AudioListener.volume = volume;

		switch (state) {
			case State.Home:
				time += Time.deltaTime;
				// Once 13 seconds have passed, the fade-out is requested again every frame until
				// gotodziadek changes the state.
				if (time > 13f) 
					iTween.CameraFadeTo(iTween.Hash( "amount", 1f, "time", 2f, "oncomplete", "gotodziadek", "oncompletetarget", gameObject));
				break;
			case State.Grandpa:
				// Dividing by 30 makes the linear camera pan from cameraStart to cameraEnd last 30
				// seconds.
				time += Time.deltaTime / 30f;
				time = Mathf.Clamp01(time);
				Camera.main.transform.position = cameraStart + (cameraEnd - cameraStart) * time;
				
				// Phase durations: 0 waits 2 s, 1 slides 2 s with easeOutCubic, 2 pauses 0.6 s, 3
				// shakes 2.5 s, 4 bounces 1.5 s, 5 takes 0.01 s, 6 waits on the frame animation.
				// Phase 7 has no case, so nothing here moves afterwards.
				switch (evilPhase) {
					case 0:
						evilProgress += Time.deltaTime / 2f;
						evilProgress = Mathf.Clamp01(evilProgress);
						if (evilProgress >= 1f) {
							evilProgress = 0f;
							evilPhase = 1;
						}
						break;
					case 1:
						evilProgress += Time.deltaTime / 2f;
						evilProgress = Mathf.Clamp01(evilProgress);
						evil.transform.position = evilStart + (evilEnd - evilStart) * iTween.easeOutCubic(0f, 1f, evilProgress);
						if (evilProgress >= 1f) {
							evilProgress = 0f;
							evilPhase = 2;
						}
						break;
					case 2:
						evilProgress += Time.deltaTime / 0.6f;
						evilProgress = Mathf.Clamp01(evilProgress);
						if (evilProgress >= 1f) {
							evilProgress = 0f;
							evilPhase = 3;
							
							// Records the position after the slide; the shake and bounce phases
							// offset from it.
							evilPosition = evil.transform.position;
						}
						break;
					case 3:
						evilProgress += Time.deltaTime / 2.5f;
						evilProgress = Mathf.Clamp01(evilProgress);
												
						// Shake amplitude grows from 0.25 to 0.5 over the phase; the offset also
						// adds 1 on z until the phase ends and restores evilPosition.
						float currentAmplitude = 0.25f + 0.25f * evilProgress;
						Vector3 shake = new Vector3(
							Random.Range(-currentAmplitude, currentAmplitude),
							Random.Range(-currentAmplitude, currentAmplitude),
							1);
						evil.transform.position = evilPosition + shake;
						
						if (evilProgress >= 1f) {
							evilProgress = 0f;
							evilPhase = 4;
							evil.transform.position = evilPosition;
						}
						break;
					case 4:
						evilProgress += Time.deltaTime / 1.5f;
						evilProgress = Mathf.Clamp01(evilProgress);
						
						float heightMultiplier = 1.4f;
						// The bounce curve starts 0.17 into its range, is multiplied by 4 and
						// clamped to 0–1, then scaled by 1.4. The offset y − 1.4 therefore runs
						// from −1.4 when the clamped term is 0 up to 0 when it is 1.
						float y = heightMultiplier * Mathf.Clamp01(iTween.easeOutBounce(1f, 0f, evilProgress + 0.17f) * 4f);
						Vector3 bounce = new Vector3(0, y - heightMultiplier, 0);
						evil.transform.position = evilPosition + bounce;
						
						if (evilProgress >= 1f) {
							evilProgress = 0f;
							evilPhase = 5;
						}
						break;
					case 5:
						evilProgress += Time.deltaTime / 0.01f;
						evilProgress = Mathf.Clamp01(evilProgress);
						if (evilProgress >= 1f) {
							evilProgress = 0f;
							evilPhase = 6;
							fa.StartAnimating(FramesAnimation.Direction.Forward, true);
						}
						break;
					case 6:
						// Once the frame animation passes frame 10, the object moves to phase 7
						// and the exit starts.
						if (fa.GetFrame() > 10) {
							evilProgress = 0f;
							evilPhase = 7;
							
							pregotoroom();
						}
						break;
				}

				// After the exit starts, Room1 is loaded synchronously as soon as the camera's
				// AudioSource stops. Clearing gotoroomfired keeps this from repeating.
				if (gotoroomfired) {
					if (!Camera.main.gameObject.GetComponent<AudioSource>().isPlaying) {
						gotoroomfired = false;
						Application.LoadLevel("Room1");
						AudioListener.volume = 0f;
					}
				}
				break;
		}
	}
}
