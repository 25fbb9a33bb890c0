/*
 * Loops a frame animation and pulses a Light2D radius in step with it. The extra radius rises
 * linearly to breatheLightGRow by frame 34, then falls by a fortieth of that amount per frame
 * after it. With the default of 5, frame 17 adds 2.5 and frame 54 adds 5 × (1 − 20/40) = 2.5.
 */
using UnityEngine;

public class Room1IntroDziadek : MonoBehaviour
{
	public enum State
	{
		InHale,
		ExHale
	}

	public GameObject lightObjest;

	private Room1IntroDziadek.State state;

	private Light2D light;

	private float startLightRadius;

	private float breatheProgress;

	public float breatheLightGRow = 5f;

	private float angleOfBreathe = 10f;

	private FramesAnimation fa;

	private void Start()
	{
		this.light = this.lightObjest.GetComponent<Light2D>();
		this.startLightRadius = this.light.LightRadius;
		this.fa = base.GetComponent<FramesAnimation>();
		this.fa.StartAnimating(FramesAnimation.Direction.Forward, true);
	}

	private void Update()
	{
		if (this.fa.IsAnimatingFinished())
		{
			this.fa.StartAnimating(FramesAnimation.Direction.Forward, true);
		}
		float d = this.breatheLightGRow;
		if (this.fa.GetFrame() <= 34f)
		{
			d *= this.fa.GetFrame() / 34f;
		}
		else
		{
			d *= 1f - (this.fa.GetFrame() - 34f) / 40f;
		}
		this.light.LightRadius = this.startLightRadius + d;
	}
}
