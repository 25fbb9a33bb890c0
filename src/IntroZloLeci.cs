/*
 * Plays this object's FramesAnimation forward from Start and restarts it each time it finishes, so
 * it loops.
 */
using UnityEngine;

public class IntroZloLeci : MonoBehaviour {

	FramesAnimation fa;

	void Start () {
		fa = GetComponent<FramesAnimation>();
		fa.StartAnimating(FramesAnimation.Direction.Forward, force:true);
	}
	
	void Update () {
		if (fa.IsAnimatingFinished())
			fa.StartAnimating(FramesAnimation.Direction.Forward, force:true);
	}
}
