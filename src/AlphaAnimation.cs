/*
 * Fades a SpriteRenderer's alpha in or out over a set time, stepped each frame by Update, and
 * reports through IsAnimatingFinished when a fade is done so callers can poll it.
 */
using UnityEngine;

public class AlphaAnimation : MonoBehaviour 
{
	public enum Direction {FadeIn,FadeOut};
	
	public string name = string.Empty;
	public float alpha;
	public float maxAlpha = 1;
	
	public float time;
	
	bool animating;
	bool animatingFinished;
	
	Direction alphaDirection;
	
	bool devaluated;
	
	Color myColor = new Color(1,1,1,1);
	
	SpriteRenderer myRenderer;

	public static AlphaAnimation GetByName(GameObject go,string n)
	{
		AlphaAnimation[] aas = go.GetComponents<AlphaAnimation>();

		foreach(AlphaAnimation aa in aas)
		{
			// Compares the public name field, which hides Object.name, as FramesAnimation.GetByName
			// does.
			if(aa.name == n)
				return aa;
		}

		return null;
	}
	
	void Awake()
	{
		myRenderer = gameObject.GetComponent<SpriteRenderer>();
		
		alpha = 0;
		
		animating = false;
		animatingFinished = false;
		alphaDirection = AlphaAnimation.Direction.FadeIn;
		
		devaluated = false;
	}

	void Start () 
	{
	}
	
	public void StartFadeIn(float t, float delay = 0)
	{
		// A finished fade-in leaves alpha clamped at exactly 1, so a repeated fade-in request is
		// ignored.
		if(alphaDirection == AlphaAnimation.Direction.FadeIn && alpha == 1)
			return;

		if(!animating)
		{
			// The delay is stored as negative alpha: with t 2 and delay 0.5, alpha starts at -0.5
			// and stays invisible for 1 s before climbing to 1 over 2 s. A fade already running
			// keeps its current alpha and simply turns around.
			alpha = 0 - delay;
		}

		time = t;		
		alphaDirection = AlphaAnimation.Direction.FadeIn;
		animating = true;
		animatingFinished = false;
		
		devaluated = false;
	}
	
	public void StartFadeOut(float t, float delay = 0)
	{
		if(alphaDirection == AlphaAnimation.Direction.FadeOut && alpha == 0)
			return;

		if(!animating)
		{
			alpha = 1 + delay;
		}

		time = t;		
		alphaDirection = AlphaAnimation.Direction.FadeOut;
		animating = true;
		animatingFinished = false;
		
		devaluated = false;
	}
	
	public void FinishAnimating()
	{
		animating = false;
		animatingFinished = true;
	}
	
	public void Devaluate()
	{
		devaluated = true;
	}
	
	public bool IsAnimating()
	{
		return animating;
	}
	public bool IsAnimatingFinished()
	{
		// Devaluate hides a finished state from callers until the next fade starts.
		return animatingFinished && !devaluated;
	}
	
	public Direction GetDirection()
	{
		return alphaDirection;
	}
	
	public float GetAlpha()
	{
		return alpha;
	}
	
	void Update()
	{
		if(animating)
		{
			
			int sign = 1;
			
			if(alphaDirection == AlphaAnimation.Direction.FadeOut)
				sign = -1;
			
			alpha += sign*Time.deltaTime/time;
			
			if(alphaDirection == Direction.FadeIn && alpha >= 1)
			{
				alpha = 1;
				FinishAnimating();
			}
			
			if(alphaDirection == Direction.FadeOut && alpha <= 0)
			{
				alpha = 0;
				FinishAnimating();
			}

			// Alpha outside 0..1 during the delay is clamped, then scaled by maxAlpha; the color
			// stays white, replacing any tint.
			myColor.a = maxAlpha * Mathf.Clamp01(alpha);

			myRenderer.color = myColor;
		}
	}
}
