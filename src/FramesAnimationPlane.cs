/*
 * Texture counterpart of FramesAnimation: it loads Texture2D frames from a Resources folder and
 * shows each one by setting the renderer material's main texture, so it suits textured meshes
 * instead of sprites. Update steps the fractional actualFrame by speed times deltaTime and parks
 * at forward pauses. SetFrame ends or wraps playback once the frame runs past endFrame, and
 * UpdateFrame swaps the texture only when the whole frame changes. Instances on one object are
 * found by their name field with GetByName.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FramesAnimationPlane : MonoBehaviour {
	/// <summary>
	/// Hides the inherited Object.name; GetByName compares against this field.
	/// </summary>
	public string name = string.Empty;
	
	public enum Direction {
		Forward,
		Reverse
	};
	
	public struct Pause{
		public Direction direction;
		public float afterFrame;
		public float time;
	};
	List<Pause> pauses = new List<Pause>();
	
	public string framesFolder = string.Empty;
	public Texture2D[] frameTextures;
	public float actualFrame = 0;
	private int oldFrame = 0;
	
	public float animationSpeed = 25;
	public bool animating = false;
	private bool animatingFinished = false;
	public bool waitToFinishBeforeNewAnimation = true;
	private Direction animationDirection = Direction.Forward;
	private bool devaluated = false;
	
	private int startFrame = 0;
	private int endFrame;
	
	public bool returnToStartOnFinish = false;
	
	private float orginalAnimationSpeed = 0;
	
	private Renderer myRenderer;
	
	public static FramesAnimationPlane GetByName(GameObject go, string n){
		FramesAnimationPlane[] ms = go.GetComponents<FramesAnimationPlane> ();
		foreach(FramesAnimationPlane m in ms){
			if(m.name == n){
				return m;
			} 
		}
		Debug.Log ("Cant find animation: '" + n + "' in " + go);
		return null;
	}
	
	
	/// <summary>
	/// Registering the same afterFrame twice replaces the earlier pause's time and direction.
	/// </summary>
	public void AddPause(float afterframe, float time, Direction dir = Direction.Forward){
		for(int a=0;a<pauses.Count;a++){
			if(pauses[a].afterFrame == afterframe){ 
				Pause p = pauses[a];
				p.time = time;
				p.direction = dir;
				pauses[a]=p;
				return;
			}
		}
		Pause newPause = new Pause();
		newPause.afterFrame = afterframe;
		newPause.time = time;
		newPause.direction = dir;
		pauses.Add(newPause);
	}
	

	void Awake (){
		frameTextures = Resources.LoadAll<Texture2D>(framesFolder);
		
		myRenderer = gameObject.renderer;
		
		oldFrame = 0;
		actualFrame = 0;
		animating = false;
		animatingFinished = false;
		animationDirection = Direction.Forward;
		devaluated = false;
		startFrame = 0;
		endFrame = frameTextures.Length-1;
	}
	
	void Start() {
		// Stored at Start so SetSpeedMultiplier always scales the configured speed, e.g. a
		// multiplier of 3 on 25 gives 75 regardless of earlier calls.
		orginalAnimationSpeed = animationSpeed;
		FinishAnimating();
	}

	public void SetSpeedMultiplier(float m){
		animationSpeed = orginalAnimationSpeed * m;
	}

	public void StartAnimating2(Direction dir = Direction.Forward){
		StartAnimating(dir, true);
	}

	public void StartAnimating(Direction dir = Direction.Forward, bool force = true){
		if(IsAnimating() && !force) return;
		// force only matters when waitToFinishBeforeNewAnimation is false; otherwise a running
		// animation is never restarted here.
		if(IsAnimating() && waitToFinishBeforeNewAnimation) return;
		animationDirection = dir;
		if(dir == Direction.Forward){
			startFrame = 0;
			endFrame = frameTextures.Length-1;
			GoToStart();
		} else {
			startFrame = frameTextures.Length-1;
			endFrame = 0;
			GoToStart();
		}
		animating = true;
		animatingFinished = false;
		devaluated = false;
		UpdateFrame(true);
	}
	
	/// <summary>
	/// Unlike the direction overload, this one ignores waitToFinishBeforeNewAnimation and jumps
	/// straight to start.
	/// </summary>
	public void StartAnimating(int start, int end){
		startFrame = start;
		endFrame = end;
		
		if(end > start)
			animationDirection = Direction.Forward;
		else 
			animationDirection = Direction.Reverse;
		
		actualFrame = startFrame;
		
		animating = true;
		animatingFinished = false;
		devaluated = false;
		UpdateFrame(true);
	}
	
	public void FinishAnimating(){
		animating = false;
		animatingFinished = true;
	}
	
	public void GoToStart(){
		// e.g. forward 0 to 9 at frame 10.6 wraps to 0.6, and reverse 9 to 0 at -1.5 wraps to 8.5;
		// otherwise it snaps to startFrame.
		if(startFrame < endFrame && actualFrame > endFrame){
			actualFrame -= (endFrame - startFrame) + 1;
		} else if(startFrame > endFrame && actualFrame < endFrame){
			actualFrame += (startFrame - endFrame) + 1;
		} else {
			actualFrame = startFrame;
		}
	}
	
	public void GoToEnd(){
		actualFrame = endFrame;
	}
	
	public void SetFrameSprite(Texture2D s){
		// Renderer.material returns this renderer's own material instance, so the swap doesn't
		// change other objects sharing the material.
		myRenderer.material.mainTexture = s;
	}
	
	public void UpdateFrame(bool force = false){
		// A frame outside the array leaves the current texture, but oldFrame still follows it.
		if(force || oldFrame != (int)actualFrame){
			if((int)actualFrame < frameTextures.Length && (int)actualFrame >= 0){
				SetFrameSprite( frameTextures[ (int)actualFrame ] );
			}
			oldFrame = (int)actualFrame;
		}
	}
	
	public void Devaluate(){
		devaluated = true;
	}
	
	public bool IsAnimating(){
		return animating;
	}
	
	public bool IsAnimatingFinished(){
		// Stays true after a finish until Devaluate; the next StartAnimating clears devaluated.
		return animatingFinished && !devaluated;
	}
	
	public Direction GetDirection(){
		return animationDirection;
	}

	public float GetFrame(){
		return actualFrame;
	}
	
	public void SetFrame(float f, bool check){
		actualFrame = f;
		if(check){
			// e.g. with 10 textures, forward play ends only once actualFrame exceeds 10, after
			// frame 9 has had its full time.
			if(animationDirection == Direction.Forward && actualFrame > endFrame + 1){
				if(returnToStartOnFinish) GoToStart();
				else GoToEnd();
				FinishAnimating();
			}
			if(animationDirection == Direction.Reverse && actualFrame < endFrame - 1){
				if(returnToStartOnFinish) GoToStart();
				else GoToEnd();
				FinishAnimating();
			}
		}
		UpdateFrame();
	}
	
	float pauseTime = -1;
    void Update (){
        if(frameTextures != null && animating){
			int sign = 1;
			if(animationDirection == Direction.Reverse) sign = -1;
			float step = sign * Time.deltaTime * animationSpeed;
			if(pauseTime < 0){
				float nextFrame = actualFrame + step;
				bool paused = false;
				
				for(int a=0;a<pauses.Count;a++){
					// Only Forward pauses act, and only while playing forward; Reverse entries are
					// skipped.
					switch(pauses[a].direction){
					case Direction.Forward:
						if(animationDirection == pauses[a].direction){
							if(actualFrame < pauses[a].afterFrame){
								// A pause that the next step would reach parks the frame at
								// afterFrame + 0.01, past the trigger so it can't fire again, and
								// SetFrame then skips the end check.
								if(actualFrame + step >= pauses[a].afterFrame){
									pauseTime = pauses[a].time;
									nextFrame = pauses[a].afterFrame + 0.01f;
									paused = true;
								}
							}
						}
						break;
					case Direction.Reverse:
						break;
					}
				}
				
				SetFrame(nextFrame,!paused);
			} else {
				// While paused the frame is frozen; play resumes once pauseTime drops below zero.
				pauseTime -= Time.deltaTime;
			}
        }
    }
}
