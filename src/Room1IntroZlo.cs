/*
 * Moves the object in a straight line toward targetObject's x position over 30 seconds, keeping
 * its own y and z. It plays its frame animation forward and backward alternately. After 15 s it is
 * halfway, and after 30 s it stays at the target.
 */
using System;
using UnityEngine;

public class Room1IntroZlo : MonoBehaviour
{
	public GameObject targetObject;

	private float progress;

	private Vector3 startPosition;

	private Vector3 endPosition;

	private FramesAnimation anim;

	private int animPhase = 1;

	private void Start()
	{
		this.startPosition = base.transform.position;
		this.endPosition = this.targetObject.transform.position;
		this.endPosition.y = this.startPosition.y;
		this.endPosition.z = this.startPosition.z;
		this.anim = base.GetComponent<FramesAnimation>();
		this.anim.StartAnimating(FramesAnimation.Direction.Forward, true);
	}

	private void Update()
	{
		this.progress += Time.deltaTime / 30f;
		this.progress = Mathf.Clamp01(this.progress);
		base.transform.position = this.startPosition + (this.endPosition - this.startPosition) * this.progress;
		if (this.anim.IsAnimatingFinished())
		{
			if (this.animPhase == 1)
			{
				this.animPhase = -1;
				this.anim.StartAnimating(FramesAnimation.Direction.Reverse, true);
				// Returns so the forward restart below does not replace the reverse run just
				// started.
				return;
			}
			this.animPhase = 1;
			this.anim.StartAnimating(FramesAnimation.Direction.Forward, true);
		}
	}
}
