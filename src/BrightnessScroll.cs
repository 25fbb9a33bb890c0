/*
 * Drives a brightness slider between two helper objects: dragging the knob sets value in 0..1,
 * which becomes a gamma of 0.5 to 1.5 on the main camera's CC_BrightnessContrastGamma and in
 * Globals.gamma. A button click fades the camera out and loads the Intro level when the fade
 * completes.
 */
using UnityEngine;

public class BrightnessScroll : MonoBehaviour
{
	public float value = 0.5f;
	GameObject scroll;
	Vector3 hTopLeft;
	Vector3 hBottomRight;

	Vector3 pos;

	bool hold;
	
	void Awake()
	{
		iTween.CameraFadeAdd();
	}
	
	void Start()
	{
		hTopLeft = GameObject.Find("helperTopLeft").transform.position;
		hBottomRight = GameObject.Find("helperBottomRight").transform.position;

		scroll = GameObject.Find("blub_boy_brightness01_slider");

		pos = hTopLeft;

		// The knob sits vertically midway between the helpers and only its x changes.
		pos.y = hBottomRight.y + (hTopLeft.y - hBottomRight.y) / 2;
		
		UpdateScroll();

		Globals.GetInputManager().ShowCursor();
		Globals.GetInputManager().SetCursorTypeAndTag(InputManager.CursorType.Standard, "");

		iTween.CameraFadeFrom(iTween.Hash("amount",1f,"time",1f));
	}
	
	void UpdateScroll()
	{
		pos.x = hTopLeft.x + (hBottomRight.x - hTopLeft.x)*value;
		scroll.transform.position = pos;
	}
	
	void gotointro()
	{
		Application.LoadLevel("Intro");
	}
	
	public void SpriteButtonClicked()
	{
		// Clicks are ignored while the slider is being dragged.
		if(!hold)
		{
			iTween.CameraFadeTo(iTween.Hash("amount",1f,"time",1f,"oncomplete","gotointro","oncompletetarget",this.gameObject));
			Globals.GetInputManager().HideCursor();
		}
	}
	
	void Update()
	{
		Screen.showCursor = false;

		Vector3 mp = Globals.GetInputManager().GetCursorPosition();
		
		if(Input.GetMouseButtonDown(0))
		{
			//kliknutie na slider
			if(mp.x > hTopLeft.x && mp.x < hBottomRight.x && mp.y > hBottomRight.y && mp.y < hTopLeft.y)
			{
				hold = true;
			}
		}
		
		if(hold)
		{
			if(!Input.GetMouseButton(0))
				hold = false;
		}

		if(hold)
		{
			value = (mp.x-hTopLeft.x)/(hBottomRight.x - hTopLeft.x);
			value = Mathf.Clamp01(value);
		}

		// The default value 0.5 gives a gamma of exactly 1.
		float g = 0.5f + value;

		Camera.main.GetComponent<CC_BrightnessContrastGamma>().gamma = g;
		Globals.gamma = g;
		
		UpdateScroll();
	}
}
