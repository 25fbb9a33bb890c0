/*
 * Makes a star pulse: it waits a random 1–10 seconds, then grows and shrinks along a sine curve
 * over 1–2.5 seconds while spinning. It then draws new random values and repeats.
 */
using UnityEngine;

public class PledgeStars : MonoBehaviour {

	float waitTime = -1;
	float size = -1;
	float progressTime = -1;
	float rotateSpeed = -1;

	Vector3 scale;
	float time;
	float fi;
	float r;
	float animProgress;

	float waitTimeMax;
	float waitTimeMin;
	float sizeMin;
	float sizeMax;
	float progressTimeMin;
	float progressTimeMax;
	float rotateSpeedMin;
	float rotateSpeedMax;

	float a = 0.1f;

	void Start () {
		fi = Random.Range(0f, 180f);

		waitTimeMax = 10;
		waitTimeMin = 1;
		sizeMin = 0.75f;
		sizeMax = 1.25f;
		progressTimeMin = 1;
		progressTimeMax = 2.5f;
		rotateSpeedMin = 200;
		rotateSpeedMax = 800;

		// Starts invisible at zero scale until the first wait ends.
		transform.localScale = Vector3.zero;

		RandomCoefficients();
	}

	void RandomCoefficients() {
		waitTime = Random.Range(waitTimeMin, waitTimeMax);
		size = Random.Range(sizeMin, sizeMax);
		progressTime = Random.Range(progressTimeMin, progressTimeMax);
		rotateSpeed = Random.Range(rotateSpeedMin, rotateSpeedMax);
	}

	void Update () {
		if (waitTime > 0f) {
			waitTime -= Time.deltaTime;
		}
		else {
			animProgress += Time.deltaTime / progressTime;
			animProgress = Mathf.Clamp01(animProgress);

			// sin(π·p) is 0 at both ends and peaks at size when p = 0.5.
			float v = size * Mathf.Sin(Mathf.PI * animProgress);
			scale.x = scale.y = scale.z = v;
			transform.localScale = scale;
			
			// Turns rotateSpeed degrees over one cycle, starting from the random angle fi.
			r = fi + rotateSpeed * animProgress;
			transform.localRotation = Quaternion.AngleAxis(r, Vector3.forward);

			if (animProgress >= 1f) {
				// The new waitTime is at least 1, so every cycle begins with another pause.
				RandomCoefficients();
				animProgress = 0f;
			}
		}
	}
}
