/*
 * Runs a title screen. Each frame the start button's frame animation restarts once it has
 * finished. A click fades the camera to full over 0.6 seconds, and the brightness screen then
 * loads. time stays at -1 until the click, then counts up, and further clicks are ignored.
 */
using UnityEngine;

public class titlescreen : MonoBehaviour
{
	private FramesAnimation faStartButton;

	private Transform backgroundTransform;
	public GameObject objectBackground;
	public GameObject objectLogo;
	public GameObject objectBulbBoy;
	public GameObject objectHalo;
	public GameObject objectHand;

	private float time = -1;

	void Start()
	{
		faStartButton 	   = GameObject.Find("start01").GetComponent<FramesAnimation>();
		faStartButton.FinishAnimating();

		positionBackground = objectBackground.transform.position;
		positionBulbBoy    = objectBulbBoy.transform.position;
		positionHalo       = objectHalo.transform.position;
		positionHand       = objectHand.transform.position;
		positionLogo       = objectLogo.transform.position;

		// CameraFadeTo uses the overlay that this call adds.
		iTween.CameraFadeAdd();
	}

	void OnComplete()
	{
		{
			Debug.Log("fade");
			Application.LoadLevel("BrightnessScreen");
			return;
		}
	}

	private float animProgress = 0.0f;

	Vector3 positionBackground;
	Vector3 positionLogo;
	Vector3 positionBulbBoy;
	Vector3 positionHalo;
	Vector3 positionHand;

	void UpdateGameObjects()
	{
		animProgress += Time.deltaTime / 3.0f;
	}

	void Update()
	{
		UpdateGameObjects();

		// start animate
		if (faStartButton.IsAnimatingFinished())
		{faStartButton.StartAnimating(FramesAnimation.Direction.Forward, true);}

		if(time >= 0.0f)
		{
			time += Time.deltaTime;
			// This matches the 0.6-second fade, so the level loads as the fade completes.
			if(time >= (1.0f * 0.6f)) 
			{
				OnComplete();
			}
		}
		else if(Globals.GetInputManager().Click())
		{
			iTween.CameraFadeTo(iTween.Hash("amount", 1.0f, "time", 0.6f));
			time = 0.0f;
		}
	}
}
