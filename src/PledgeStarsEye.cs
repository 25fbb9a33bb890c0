/*
 * Pulses the scale between 1.3 and 1.9 from a random phase, while rotating 25 degrees per second
 * around z.
 */
using UnityEngine;

public class PledgeStarsEye : MonoBehaviour {

	Vector3 scale;
	float time;
	float fi;
	float r;

	float a = 0.1f;

	void Start () {
		fi = Random.Range(0f, 6f);
	}

	void Update () {
		time += Time.deltaTime;

		float v = 1.6f + 0.3f * Mathf.Sin(2 * time + fi);
		scale.x = scale.y = scale.z = v;
		transform.localScale = scale;
		
		r = 25f * time;
		transform.localRotation = Quaternion.AngleAxis(r, Vector3.forward);
	}
}
