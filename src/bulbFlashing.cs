/*
 * Makes a sprite flicker at random. Every 2.5 seconds there is a 33-in-100 chance of a 0.8-second
 * flicker, during which alpha jumps to a random value from 0.4 to 0.9 about every 0.065 seconds
 * and then returns to 1.
 */
using UnityEngine;

public class bulbFlashing : MonoBehaviour 
{
	private Color color = Color.white;

	private float time = 0.0f;
	private float flashProgressFrame = 0.0f;
	private float flashProgress = -1.0f;

	// Use this for initialization
	void Start () 
	{
		color = Color.white;
	}
	
	// Update is called once per frame
	void Update () 
	{
		time += Time.deltaTime;
		// A new flicker is rolled only while none is running.
		if(flashProgress < 0.0f && time > 2.5f)
		{
			time = 0.0f;
			if(Random.Range(0, 100) < 33)
			{
				flashProgress = 0.0f;
				flashProgressFrame = 0.0f;
			}
		}

		if(flashProgress >= 0.0f)
		{
			flashProgress += Time.deltaTime / 0.8f;
			flashProgressFrame += Time.deltaTime;
			if(flashProgressFrame > 0.065f)
			{
				color.a = 0.4f + Random.Range(0.0f, 0.5f);
				// Subtracting keeps the leftover time, so the step rate does not drift with frame
				// time.
				flashProgressFrame -= 0.065f;
			}
			if(flashProgress >= 1.0f)
			{
				flashProgress = -1.0f;
				color.a = 1.0f;
			}
			GetComponent<SpriteRenderer>().color = color;
		}
	}
}
