/*
 * Drifts the object in a small loop scaled by 0.025 times amplitude, with a random start phase.
 * When connectMove is set, it gets the same offset, applied as a world position rather than a
 * local one.
 */
using UnityEngine;

public class logosMove : MonoBehaviour 
{
	public GameObject connectMove = null;

	public float amplitude = 1.0f;

	private Vector3 position = Vector3.zero;
	private float a = 0.025f;

	private float time = 0.0f;
	private float fi;

	void Start()
	{
		position = Vector3.zero;
		fi = Random.Range(0.0f, 6.0f);
	}
	
	void Update()
	{
		time += Time.deltaTime;
		position.x = amplitude * a * Mathf.Sin(fi + time);
		position.y = amplitude * a * Mathf.Sin(fi + 0.77f * time);
		transform.localPosition = position;

		if(connectMove != null)
		{
			connectMove.transform.position = position;
		}
	}
}
