/*
 * Slides the object into place from 15 units above its start and opens a Light2D. FadeIn resets
 * both progress values, and the slide then completes over 0.9 s with sine easing. Once the slide
 * passes 30%, the light radius grows from 0 to its original size over 0.5 s. FadeOut runs the
 * slide back up over 0.5 s but leaves the light progress as it is. Nothing updates outside the
 * Drawer state.
 */
using UnityEngine;

public class Room1DrawerFades : MonoBehaviour
{
	public enum State
	{
		FadeIn,
		Normal,
		FadeOut
	}

	public Light2D light;

	private float animProgress;

	private float lightProgress;

	private Vector3 orginalPosition;

	private Vector3 offset;

	private float orginalLightRadius;

	/// <summary>
	/// With the starting progress of 0, the object sits 15 units up with zero light until FadeIn
	/// runs.
	/// </summary>
	private Room1DrawerFades.State state = Room1DrawerFades.State.Normal;

	public void FadeIn()
	{
		this.state = Room1DrawerFades.State.FadeIn;
		this.lightProgress = 0f;
		this.animProgress = 0f;
	}

	/// <summary>
	/// Slides the drawer back up; Room1.StartFadeToMain calls it when he leaves the drawer.
	/// </summary>
	public void FadeOut()
	{
		this.state = Room1DrawerFades.State.FadeOut;
	}

	private void Start()
	{
		this.orginalPosition = base.transform.position;
		this.offset = new Vector3(0f, 15f, 0f);
		// The radius set in the scene is taken as the full size that lightProgress scales.
		this.orginalLightRadius = this.light.LightRadius;
	}

	private void Update()
	{
		if (Room1.GetState() != Room1.State.Drawer)
		{
			return;
		}
		switch (this.state)
		{
		case Room1DrawerFades.State.FadeIn:
			this.animProgress += Time.deltaTime / 0.9f;
			break;
		case Room1DrawerFades.State.FadeOut:
			this.animProgress -= Time.deltaTime / 0.5f;
			break;
		}
		this.animProgress = Mathf.Clamp01(this.animProgress);
		// The easing goes from 1 to 0, so progress 0 puts the object at the full offset and
		// progress 1 puts it at its original position.
		base.transform.position = this.orginalPosition + this.offset * iTween.easeInSine(1f, 0f, this.animProgress);
		if (this.animProgress >= 0.3f)
		{
			this.lightProgress += Time.deltaTime / 0.5f;
			this.lightProgress = Mathf.Clamp01(this.lightProgress);
		}
		this.light.LightRadius = this.orginalLightRadius * this.lightProgress;
		// Reached only at the end of a slide in; the slide back up ends at 0 and stays in FadeOut.
		if (this.animProgress >= 1f)
		{
			this.state = Room1DrawerFades.State.Normal;
		}
	}
}
