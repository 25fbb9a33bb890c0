/*
 * Hides the cursor on Awake, then on its first Update restores full listener volume and loads the
 * TitleScreen scene.
 */
using UnityEngine;

public class FakeToChangeResolution : MonoBehaviour {

	public Texture2D black;
	public MovieTexture movTextureFF;
	public MovieTexture movTextureOG;
	public MovieTexture actualMov;
	
	AudioSource[] asSources;
	
	int actual = 1;

	Color color = new Color(1,1,1,1);
	
	float splashTime = 0;
	GameObject splashVideo;
	
	void Awake () {
		Screen.showCursor = false;
	}
	
	void Start () {
		splashTime = 0;
		actual = 1;
	}
	
	void Update () {
		AudioListener.volume = 1f;
		Application.LoadLevel ("TitleScreen");
	}
}
