/*
 * Sways the object within 0.1 units along sine paths at two speeds with a random phase, and rocks
 * it back and forth by up to 2.5 degrees.
 */
using UnityEngine;

public class handMove : MonoBehaviour 
{
	private Vector3 position = Vector3.zero;
	private float a = 0.1f;

	private float time = 0.0f;
	private float fi;

	private float r;

	void Start()
	{
		position = Vector3.zero;
		fi = Random.Range(0.0f, 6.0f);
	}
	
	void Update()
	{
		time += Time.deltaTime;
		position.x = a * Mathf.Sin(fi + time);
		position.y = a * Mathf.Sin(fi + 0.77f * time);
		transform.localPosition = position;

		r = 2.5f * Mathf.Sin(time);
		transform.localRotation = Quaternion.AngleAxis(r, Vector3.forward);
	}
}
