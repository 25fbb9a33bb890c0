/*
 * Shows a thought cloud with a hint sprite next to the player, run as a state machine from Update.
 * The first Update places and flips the cloud, then FadeIn plays its frames forward while the hint
 * fades up over the last frames, and Show loops frames 32 to 41. The public FadeOut plays the
 * frames backward at triple speed and fades the hint, destroying parentObject once both are done.
 */
using UnityEngine;

public class DHScloud : MonoBehaviour
{
	public GameObject parentObject;
	public GameObject hintObject;
	
	static Vector3 leftOriented = new Vector3(-.9f,4,0);
	static Vector3 rightOriented = new Vector3(.6f,4,0);
	static Vector3 hintLeftOriented = new Vector3(-.9f,4.6f,0);
	static Vector3 hintRightOriented = new Vector3(.55f,4.6f,0);

	FramesAnimation fa;

	public enum State {Start,FadeIn,Show,FadeOut};
	State state = State.Start;

	float fadeoutProgress;

	Color color = new Color(1,1,1,0);

	SpriteRenderer hintSpriteRenderer;
	SpriteRenderer cloudSpriteRenderer;

	float hintProgress;

	void Awake()
	{
	}
	
	void Start()
	{
		hintSpriteRenderer = hintObject.GetComponent<SpriteRenderer>();
		cloudSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		
		fa = GetComponent<FramesAnimation>();
		
		// Flip only overwrites x, so y and z keep the scale set in the scene.
		scale = this.transform.localScale;
	}
	
	void StartCloud()
	{
		hintSprite = DreamHintSystemManager.GetHintSprite();

		fa.StartAnimating(FramesAnimation.Direction.Forward,true);

		fadeoutProgress = 0;
		color.a = 1;

		state = State.FadeIn;

		float bbx = Globals.GetBulbBoy().GetPosition3D().x;

		// Only a player beyond x 7 gets the cloud on the left, mirrored; otherwise it goes to the
		// right.
		if(bbx < -6)
		{
			Flip (1);
			position = Globals.GetBulbBoy().GetPosition3D() + rightOriented;
			hintPosition = Globals.GetBulbBoy().GetPosition3D() + hintRightOriented;
		}
		else if(bbx > 7)
		{
			Flip(-1);
			position = Globals.GetBulbBoy().GetPosition3D() + leftOriented;
			hintPosition = Globals.GetBulbBoy().GetPosition3D() + hintLeftOriented;
		}
		else
		{
			Flip(1);
			position = Globals.GetBulbBoy().GetPosition3D() + rightOriented;
			hintPosition = Globals.GetBulbBoy().GetPosition3D() + hintRightOriented;
		}

		this.transform.position = position;
		hintObject.transform.position = hintPosition;

		// Both renderers stay hidden until the FadeIn case enables them on the next frame.
		hintSpriteRenderer.enabled = false;
		cloudSpriteRenderer.enabled = false;

		hintSpriteRenderer.sprite = hintSprite;
		hintSpriteRenderer.color = color;
	}
	
	
	public void FadeOut()
	{
		state = State.FadeOut;
		
		fa.FinishAnimating();
		
		fa.SetSpeedMultiplier(3);
		
		fa.StartAnimating(FramesAnimation.Direction.Reverse,true);
		
	}
	
	Vector3 scale;
	
	void Flip(float d)
	{
		scale.x = d;
		this.transform.localScale = scale;
	}

	Sprite hintSprite;
	Vector3 position;
	Vector3 hintPosition;
	
	// Update is called once per frame
	void Update()
	{
		switch(state)
		{
		case State.Start:
			StartCloud();			
			break;

		case State.FadeIn:

			hintSpriteRenderer.enabled = true;
			cloudSpriteRenderer.enabled = true;

			if(fa.GetFrame() >= 30)
			{
				// Frames 30 to 41 map to hint alpha 0 to 1; frame 36 gives 6/11, about 0.55.
				hintProgress = (fa.GetFrame()-30)/11.0f;
			}

			if(fa.IsAnimatingFinished())
			{
				state = State.Show;
				fa.StartAnimating(32,41);
				hintProgress = 1;
			}

			color.a = hintProgress;
			hintSpriteRenderer.color = color;

			break;

		case State.Show:

			if(fa.IsAnimatingFinished())
			{
				fa.StartAnimating(32,41);
			}

			break;

		case State.FadeOut:
			
			// Reaches 1 after 0.2 s of game time.
			fadeoutProgress += Time.deltaTime/0.2f;
			fadeoutProgress = Mathf.Clamp01(fadeoutProgress);
			
			color.a = 1-fadeoutProgress;
			hintSpriteRenderer.color = color;
			
			if(fadeoutProgress >= 1 && fa.IsAnimatingFinished())
			{
				Destroy(parentObject);
			}
			
			break;
		}
	}
}
