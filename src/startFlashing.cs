/*
 * Hides the game cursor, then pulses the sprite's alpha between 0.2 and 1 using the absolute sine,
 * one pulse about every 1.9 seconds.
 */
using UnityEngine;

public class startFlashing : MonoBehaviour
{
	private Color color = Color.white;
	private float time = 0.0f;
	
	void Start()
	{
		color = Color.white;
		// disable cursor
		if(Globals.GetInputManager())
		{
			Globals.GetInputManager().HideCursor();
		}
	}
	
	void Update()
	{
		time += Time.deltaTime / 0.6f;
		color.a = 0.2f + 0.8f * Mathf.Abs(Mathf.Sin(time));
		GetComponent<SpriteRenderer>().color = color;
	}
}
