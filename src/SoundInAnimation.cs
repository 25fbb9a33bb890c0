/*
 * Plays its AudioSource once, the first time UpdateWithFrame is given a frame at or past
 * startFrame; Reset allows it to play again. GetByIndex returns the i-th AudioSource on a
 * GameObject.
 */
using UnityEngine;

public class SoundInAnimation : MonoBehaviour {

    public AudioSource sound;
    public float startFrame;
    bool started;

    SoundInAnimation(AudioSource a, float sframe){
        sound = a;
        started = false;
        startFrame = sframe;
    }
	// Use this for initialization
	void Start () {
	
	}

    
    public static AudioSource GetByIndex(GameObject go, int i){
        AudioSource [] s = go.GetComponents<AudioSource>();
        return s[i];
    }

    public void Reset(){
        started = false;
    }
	
	public void UpdateWithFrame(float frame){
        if(!started && frame >= startFrame){
            sound.Play();
            started = true;
        }
    }

	// Update is called once per frame
	void Update () {
	}
}
