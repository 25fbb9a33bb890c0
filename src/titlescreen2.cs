/*
 * Runs a title screen that fades in over one second and blinks two eyes at random. A click fades
 * the camera to full and the audio to silence over 0.6 seconds, and the brightness screen then
 * loads. Each frame hides the system cursor and shows the game's own cursor.
 */
using UnityEngine;

public class titlescreen2 : MonoBehaviour
{
	// eye 1 & 2
	public GameObject eye1 = null;
	public GameObject eye2 = null;

	private float eyeTime;
	
	private FramesAnimation eye1Frames = null;
	private FramesAnimation eye2Frames = null;
	
	private float time = -1;

	void Awake()
	{
		// Awake runs before Start, so the overlay exists when CameraFadeFrom uses it.
		iTween.CameraFadeAdd();
	}
	
	void Start()
	{
		AudioListener.volume = 1.0f;
		
		eye1Frames = eye1.GetComponent<FramesAnimation>();
		eye2Frames = eye2.GetComponent<FramesAnimation>();
		
		iTween.CameraFadeFrom(iTween.Hash("amount", 1.0f, "time", 1.0f));
	}
	
	void OnComplete()
	{
		{
			Debug.Log("fade");
			Application.LoadLevel("BrightnessScreen");
			return;
		}
	}
	
	void Update()
	{
		Screen.showCursor = false;
		Globals.GetInputManager().ShowCursor();

		// Blinks are rolled every 0.25 seconds, and only while neither eye is animating. Rolls 0–9
		// blink both eyes, 10–14 blink eye 1, 15–19 blink eye 2, and anything else does nothing, a
		// 20% chance in all.
		if(!eye1Frames.IsAnimating() && !eye2Frames.IsAnimating())
		{
			eyeTime += Time.deltaTime;
			if(eyeTime > .25f)
			{
				eyeTime -= .25f;
				int val = Random.Range(0, 100);
				if(val < 10)
				{	eye1Frames.StartAnimating(FramesAnimation.Direction.Forward, true);
					eye2Frames.StartAnimating(FramesAnimation.Direction.Forward, true); }
				else if(val < 15)
				{	eye1Frames.StartAnimating(FramesAnimation.Direction.Forward, true); }
				else if(val < 20)
				{ 	eye2Frames.StartAnimating(FramesAnimation.Direction.Forward, true); }
			}
		}
		
		if(time >= 0)
		{
			time += Time.deltaTime;
			// Volume falls linearly with the fade; for example, at 0.3 seconds it is 0.5.
			AudioListener.volume = 1.0f - time / 0.6f;
			if(time >= (1.0f * 0.6f)) 
			{
				OnComplete();
			}
		}
		else if(Globals.GetInputManager().Click())
		{
			Debug.Log("hoh");
			iTween.CameraFadeTo(iTween.Hash("amount", 1.0f, "time", 0.6f));
			time = 0.0f;
		}
	}
}
