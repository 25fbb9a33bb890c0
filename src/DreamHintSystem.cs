/*
 * Shows a paused hint overlay of background, hint and button sprites centered on the camera. Start
 * begins the fade-in at once; SpriteButtonClicked while fully shown starts the fade-out, after
 * which the saved Room1 state is restored and the object destroys itself. Timing uses
 * realtimeSinceStartup because Update holds Time.timeScale at 0 while the overlay is active.
 */
using UnityEngine;

public class DreamHintSystem : MonoBehaviour
{
	public GameObject background;
	public GameObject hint;
	public GameObject button;
	
	SpriteRenderer backgroundSpriteRenderer;
	SpriteRenderer hintSpriteRenderer;
	SpriteRenderer buttonSpriteRenderer;
	
	float progress;

	float oldRealTime;

	Color color = new Color(1,1,1,1);

	public enum State {FadeIn,Showing,FadeOut,Finished};
	State state = State.Finished;

	public bool IsMenuVisible()
	{
		return (state != State.Finished);
	}
	
	void Start()
	{
		backgroundSpriteRenderer = background.GetComponent<SpriteRenderer>();
		hintSpriteRenderer = hint.GetComponent<SpriteRenderer>();
		buttonSpriteRenderer = button.GetComponent<SpriteRenderer>();

		SetAlpha(0);

		StartDHS();
	}
	
	void SetAlpha(float a)
	{
		color.a = a;
		backgroundSpriteRenderer.color = color;
		hintSpriteRenderer.color = color;
		buttonSpriteRenderer.color = color;
	}

	bool SetProgress(float time)
	{
		float bgsec = 0.5f;
		float btsec = 0.5f;
		
		// Background and hint fade in over the first 0.5 s, then the button over the next 0.5 s;
		// at 0.75 s the button alpha is 0.5. True is returned only once time passes 1 s.
		if(time < bgsec)
		{
			color.a = time/bgsec;
			backgroundSpriteRenderer.color = color;
			hintSpriteRenderer.color = color;
			color.a = 0;
			buttonSpriteRenderer.color = color;
		}
		else if(time < bgsec + btsec)
		{
			color.a = (time-bgsec)/btsec;
			buttonSpriteRenderer.color = color;
			color.a = 1;
			backgroundSpriteRenderer.color = color;
			hintSpriteRenderer.color = color;
		}
		
		if(time > bgsec + btsec)
			return true;
		return false;
	}
	
	public void SpriteButtonClicked()
	{
		if(state == State.Showing)
		{
			FinishDHS();
		}
	}

	void StartDHS()
	{
		Vector3 t = Camera.main.transform.position;
		t.z = 0;
		transform.position = t;

		oldRealTime = Time.realtimeSinceStartup;
		progress = 0;

		state = State.FadeIn;

		t = Camera.main.transform.position;
		t.z += 1;
		background.transform.position = t;

		// Room1's state is saved before hiding so FadeOut can put it back.
		room1State = Room1.GetState();
		Room1.SetState(Room1.State.Hide);
	}

	void FinishDHS()
	{
		progress = 0;
		state = State.FadeOut;
		Globals.ShowMenu();
	}

	Room1.State room1State;

	void Update()
	{
		// Reset every frame so only the active states below keep the game paused.
		Time.timeScale = 1;

		float deltaTime = Time.realtimeSinceStartup - oldRealTime;

		switch(state)
		{
		case State.Finished:
			break;
			
		case State.FadeIn:

			Time.timeScale = 0;

			progress += deltaTime;
			
			if(SetProgress(progress))
			{
				Globals.HideMenu();
				state = State.Showing;
			
				Globals.GetInputManager().ShowCursor();

			}
			
			break;
			
		case State.FadeOut:

			Time.timeScale = 0;

			float t = 0.4f;

			// Divided by 0.4, so the overlay fades out over 0.4 real seconds.
			progress += deltaTime/t;
			
			progress = Mathf.Clamp01(progress);
			
			SetAlpha(1-progress);
			
			if(progress >= 1)
			{
				state = State.Finished;

				Room1.SetState(room1State);

				DreamHintSystemManager.dhsOpen = false;
				Destroy(gameObject);
			}
			
			
			break;
			
		case State.Showing:

			Time.timeScale = 0;
			
			break;
		}
		
		oldRealTime = Time.realtimeSinceStartup;
	}
}
