/*
 * Loops a drip. The sprite is hidden for intervale seconds, then the legacy Animation plays, then
 * the frame animation plays. After that the sprite hides again and startFrame is restored.
 * dropState starts as Wait, which is the enum default.
 */
using UnityEngine;

public class WaterDrop : MonoBehaviour
{
	public Sprite startFrame = null;

	public enum State {Wait, Anim, AnimFrames};
	private State dropState;

	private Animation animation;
	private FramesAnimation sFramesAnimation;
	private SpriteRenderer spriteRenderer;

	public float intervale = 5.0f;
	private float time = 0.0f;

	void Start()
	{
		animation =  gameObject.animation;
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		sFramesAnimation = gameObject.GetComponent<FramesAnimation>();
		sFramesAnimation.FinishAnimating();
		spriteRenderer.enabled = false;
	}

	void Update()
	{
		switch (dropState)
		{
			case State.Wait:
			{
				time += Time.deltaTime;
				// Because time resets only when the frames end, intervale counts from the end of
				// one drip to the start of the next.
				if (time > intervale)
				{
					dropState = State.Anim;
					animation.Play();
					spriteRenderer.enabled = true;
				}
				break;
			}
			case State.Anim:
			{
				if (!animation.isPlaying)
				{
					dropState = State.AnimFrames;
					sFramesAnimation.StartAnimating(FramesAnimation.Direction.Forward, true);
				}
				break;
			}
			case State.AnimFrames:
			{
				if(sFramesAnimation.IsAnimatingFinished())
				{
					dropState = State.Wait;
					time = 0.0f;
					spriteRenderer.enabled = false;
					// The next drip then starts from the first frame.
					sFramesAnimation.SetFrameSprite(startFrame);
				}
				break;
			}
		}
	}
}
