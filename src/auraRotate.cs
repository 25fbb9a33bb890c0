/*
 * Spins the object around its local y axis at 10 degrees per second.
 */
using UnityEngine;

public class auraRotate : MonoBehaviour {

	float time;
	Vector3 r = Vector3.zero;

	void Start () {
	
	}
	
	void Update () {
		time += Time.deltaTime;

		r.x = 0;
		r.y = time * 10;
		r.z = 0;
		transform.localRotation = Quaternion.Euler(r);
	}
}
