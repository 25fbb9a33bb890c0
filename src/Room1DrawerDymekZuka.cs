/*
 * Shows the beetle's hint bubble, which the beetle calls with FadeIn and FadeOut. FadeIn plays the
 * bubble animation over the 0–10 range and then enters Show. In Show the hint sprite's alpha rises
 * over 0.35 s while the 10–15 range loops. After 3 s in Show it calls FadeOut: the bubble
 * animation plays in reverse at double speed, the alpha falls over 0.2 s, and the state ends at
 * End. FadeIn is ignored unless the state is End, and FadeOut unless the state is FadeIn or Show,
 * so repeated calls never restart a fade.
 */
using System;
using UnityEngine;

public class Room1DrawerDymekZuka : MonoBehaviour
{
	public enum State
	{
		FadeIn,
		Show,
		FadeOut,
		End
	}

	public GameObject dymek;

	public GameObject hint;

	private FramesAnimation fa;

	/// <summary>
	/// White, so only the alpha ever changes the hint's look.
	/// </summary>
	private Color color = new Color(1f, 1f, 1f, 1f);

	private float hintProgress;

	private SpriteRenderer sp;

	private float time;

	private Room1DrawerDymekZuka.State state = Room1DrawerDymekZuka.State.End;

	private void Start()
	{
		this.fa = this.dymek.GetComponent<FramesAnimation>();
		this.sp = this.hint.GetComponent<SpriteRenderer>();
		this.color.a = 0f;
		this.sp.color = this.color;
	}

	public void FadeIn()
	{
		if (this.state == Room1DrawerDymekZuka.State.End)
		{
			this.state = Room1DrawerDymekZuka.State.FadeIn;
			this.fa.SetSpeedMultiplier(1f);
			this.fa.StartAnimating(0, 10);
			// Only reset here. It grows only during Show, so the 3 s limit counts Show time alone.
			this.time = 0f;
		}
	}

	public void FadeOut()
	{
		if (this.state == Room1DrawerDymekZuka.State.Show || this.state == Room1DrawerDymekZuka.State.FadeIn)
		{
			this.state = Room1DrawerDymekZuka.State.FadeOut;
			this.fa.SetSpeedMultiplier(2f);
			this.fa.StartAnimating(FramesAnimation.Direction.Reverse, true);
		}
	}

	private void Update()
	{
		if (state != Room1DrawerDymekZuka.State.FadeIn)
		{
			if (state != Room1DrawerDymekZuka.State.Show)
			{
				if (state == Room1DrawerDymekZuka.State.FadeOut)
				{
					this.hintProgress -= Time.deltaTime / 0.2f;
					this.hintProgress = Mathf.Clamp01(this.hintProgress);
					this.color.a = this.hintProgress;
					this.sp.color = this.color;
					if (this.hintProgress <= 0f)
					{
						this.state = Room1DrawerDymekZuka.State.End;
						return;
					}
				}
			}
			else
			{
				this.hintProgress += Time.deltaTime / 0.35f;
				this.hintProgress = Mathf.Clamp01(this.hintProgress);
				this.color.a = this.hintProgress;
				this.sp.color = this.color;
				if (this.fa.IsAnimatingFinished())
				{
					this.fa.StartAnimating(10, 15);
				}
				this.time += Time.deltaTime;
				if (this.time > 3f)
				{
					this.FadeOut();
					return;
				}
			}
		}
		else if (this.fa.IsAnimatingFinished())
		{
			// Alpha restarts at 0 when Show begins, whatever value an interrupted fade left
			// behind.
			this.hintProgress = 0f;
			this.state = Room1DrawerDymekZuka.State.Show;
		}
	}
}
