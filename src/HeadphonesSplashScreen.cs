/*
 * Fades a splash sprite in over 0.4 seconds and waits for a left click. The click starts a
 * fade-out, switches to the listed resolution with the most pixels in fullscreen, and hides the
 * click-to-start sprite. The next level loads once the fade-out reaches zero. The progress field
 * drives the alpha in both directions, and the fadeout flag chooses which way it moves.
 */
using UnityEngine;

public class HeadphonesSplashScreen : MonoBehaviour
{
	public string  nextLevel    = null;
	public GameObject splashSprite = null;

	private SpriteRenderer splashSpriteRenderer;

	private float progress = 0.0f;
	private bool fadeout = false;

	Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	void Start()
	{
		// A time scale of 0 would make Time.deltaTime zero and freeze the fade.
		Time.timeScale = 1.0f;

		Screen.showCursor = true;

		progress = 0.0f;
		fadeout  = false;

		color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		splashSpriteRenderer = splashSprite.GetComponent<SpriteRenderer>();
		splashSpriteRenderer.color = color;

		GameObject.Find ("bulb_boy_flscrn+headphones01_clickToStart").GetComponent<SpriteRenderer>().enabled = true;
	}

	void Update()
	{
		if (fadeout)
		{
			progress -= Time.deltaTime / 0.4f;
		}
		else
		{
			progress += Time.deltaTime / 0.4f;
		}
		// Clamping keeps the alpha within 0..1 and lets the fade-out land on exactly 0, which the
		// load check below compares against.
		progress = Mathf.Clamp01(progress);

		if(splashSpriteRenderer)
		{
			color.a = progress;
			splashSpriteRenderer.color = color;
		}

		if(!fadeout)
		{
			if (Input.GetMouseButtonDown(0))
			{
				fadeout = true; 

				int maxPixels = -1;
				Resolution bestRes = Screen.currentResolution;
				Resolution[] resList = Screen.resolutions;
				foreach(Resolution res in resList)
				{
					// Keeps the resolution with the most pixels; the first entry always wins since
					// maxPixels starts at -1.
					if(res.width * res.height > maxPixels)
					{
						maxPixels = res.width * res.height;
						bestRes = res;
					}
				}
				Screen.SetResolution(bestRes.width, bestRes.height, true);

				GameObject.Find ("bulb_boy_flscrn+headphones01_clickToStart").GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		// The exact comparison works because Mathf.Clamp01 pins progress at 0. At 60 fps each
		// frame subtracts about 0.042, so from 1 the level loads after about 24 frames.
		if(fadeout && progress == 0)
		{
			Application.LoadLevel(nextLevel);
		}
	}
}
