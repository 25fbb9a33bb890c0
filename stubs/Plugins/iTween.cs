// Small working replacement of the iTween tweening library, written from its callers in src/: only
// the members they call. A tween is an iTween component on its object, stepped by Update; a camera
// fade is the alpha of the SpriteRenderer on the "iTween Camera Fade" object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static GameObject cameraFade;

	string method;
	Hashtable args;
	float delay;
	float time;
	float progress;
	int direction = 1;
	bool pingPong;
	Func<float, float, float, float> ease = linear;
	Vector3 amount;
	Vector3 startPosition;
	Quaternion startRotation;
	float fadeFrom;
	float fadeTo;
	bool begun;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>
	/// Adds the full-screen fade overlay, clear, unless the scene has one.
	/// </summary>
	public static void CameraFadeAdd()
	{
		if (cameraFade)
			return;
		cameraFade = new GameObject("iTween Camera Fade");
		cameraFade.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
	}

	/// <summary>
	/// Covers the screen by amount at once and clears it over time.
	/// </summary>
	public static void CameraFadeFrom(Hashtable args)
	{
		if (!CheckCameraFade())
			return;
		SetFade(Number(args, "amount", 1));
		Launch(cameraFade, "fade", args).fadeTo = 0;
	}

	/// <summary>
	/// Changes the cover from where it is to amount over time.
	/// </summary>
	public static void CameraFadeTo(Hashtable args)
	{
		if (!CheckCameraFade())
			return;
		iTween t = Launch(cameraFade, "fade", args);
		if (t != null)
			t.fadeTo = Number(args, "amount", 1);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	/// <summary>
	/// Amounts are in whole turns.
	/// </summary>
	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, "rotate", args);
	}

	/// <summary>
	/// The length of the path through the points, point to point.
	/// </summary>
	public static float PathLength(Vector3[] path)
	{
		float length = 0;
		for (int i = 1; i < path.Length; i++)
			length += Vector3.Distance(path[i - 1], path[i]);
		return length;
	}

	/// <summary>
	/// Places the object at the given share (0..1) of the path's length.
	/// </summary>
	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		float left = Mathf.Clamp01(percent) * PathLength(path);
		for (int i = 1; i < path.Length; i++)
		{
			float segment = Vector3.Distance(path[i - 1], path[i]);
			if (left <= segment && segment > 0)
			{
				target.transform.position = path[i - 1] + (path[i] - path[i - 1]) * (left / segment);
				return;
			}
			left -= segment;
		}
		target.transform.position = path[path.Length - 1];
	}

	static bool CheckCameraFade()
	{
		if (cameraFade)
			return true;
		Debug.Log("iTween Error: You must first add a camera fade object with CameraFadeAdd() before atttempting to use camera fading.");
		return false;
	}

	static void SetFade(float alpha)
	{
		cameraFade.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, alpha);
	}

	/// <summary>
	/// A running tween of the same kind with the same values goes on and the new one is dropped; one
	/// with other values is replaced.
	/// </summary>
	static iTween Launch(GameObject target, string method, Hashtable args)
	{
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running.method != method || !running.enabled)
				continue;
			if (SameArgs(running.args, args))
				return null;
			running.enabled = false;
			Destroy(running);
		}
		iTween t = target.AddComponent<iTween>();
		t.method = method;
		t.args = args;
		t.time = Number(args, "time", 1);
		t.delay = Number(args, "delay", 0);
		t.pingPong = (string)args["loopType"] == "pingPong";
		t.amount = new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0));
		if (args["easeType"] as string == "easeInOutExpo")
			t.ease = easeInOutExpo;
		else if (args["easeType"] as string == "easeInOutBack")
			t.ease = easeInOutBack;
		return t;
	}

	static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count)
			return false;
		foreach (DictionaryEntry e in a)
		{
			if (!b.ContainsKey(e.Key) || !Equals(b[e.Key], e.Value))
				return false;
		}
		return true;
	}

	static float Number(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	void Update()
	{
		if (delay > 0)
		{
			delay -= Time.deltaTime;
			return;
		}
		if (!begun)
		{
			begun = true;
			startPosition = transform.localPosition;
			startRotation = transform.localRotation;
			if (method == "fade")
				fadeFrom = cameraFade.GetComponent<SpriteRenderer>().color.a;
		}
		progress += direction * Time.deltaTime / time;
		bool ended = direction == 1 ? progress >= 1 : progress <= 0;
		progress = Mathf.Clamp01(progress);
		Apply(ease(0, 1, progress));
		if (!ended)
			return;
		if (pingPong)
		{
			direction = -direction;
			return;
		}
		enabled = false;
		Destroy(this);
		if (args.ContainsKey("oncomplete"))
		{
			GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"]);
		}
	}

	void Apply(float f)
	{
		if (method == "fade")
			SetFade(fadeFrom + (fadeTo - fadeFrom) * f);
		else if (method == "move")
			transform.localPosition = startPosition + amount * f;
		else
			transform.localRotation = startRotation * Quaternion.Euler(amount * (360 * f));
	}

	static float linear(float start, float end, float value)
	{
		return start + (end - start) * value;
	}

	public static float easeInCubic(float start, float end, float value)
	{
		return (end - start) * value * value * value + start;
	}

	public static float easeOutCubic(float start, float end, float value)
	{
		value--;
		return (end - start) * (value * value * value + 1) + start;
	}

	public static float easeInSine(float start, float end, float value)
	{
		return (end - start) * (1 - (float)Math.Cos(value * Math.PI / 2)) + start;
	}

	public static float easeOutSine(float start, float end, float value)
	{
		return (end - start) * (float)Math.Sin(value * Math.PI / 2) + start;
	}

	public static float easeInOutSine(float start, float end, float value)
	{
		return (end - start) / 2 * (1 - (float)Math.Cos(Math.PI * value)) + start;
	}

	public static float easeOutQuad(float start, float end, float value)
	{
		return (end - start) * value * (2 - value) + start;
	}

	public static float easeOutBounce(float start, float end, float value)
	{
		float b;
		if (value < 1 / 2.75f)
			b = 7.5625f * value * value;
		else if (value < 2 / 2.75f)
			b = 7.5625f * (value -= 1.5f / 2.75f) * value + 0.75f;
		else if (value < 2.5f / 2.75f)
			b = 7.5625f * (value -= 2.25f / 2.75f) * value + 0.9375f;
		else
			b = 7.5625f * (value -= 2.625f / 2.75f) * value + 0.984375f;
		return (end - start) * b + start;
	}

	public static float easeOutElastic(float start, float end, float value)
	{
		if (value <= 0 || value >= 1)
			return value <= 0 ? start : end;
		float period = 0.3f;
		return (end - start) * ((float)Math.Pow(2, -10 * value) * (float)Math.Sin((value - period / 4) * 2 * Math.PI / period) + 1) + start;
	}

	static float easeInOutExpo(float start, float end, float value)
	{
		if (value <= 0 || value >= 1)
			return value <= 0 ? start : end;
		value *= 2;
		if (value < 1)
			return (end - start) / 2 * (float)Math.Pow(2, 10 * (value - 1)) + start;
		return (end - start) / 2 * (2 - (float)Math.Pow(2, -10 * (value - 1))) + start;
	}

	static float easeInOutBack(float start, float end, float value)
	{
		float s = 1.70158f * 1.525f;
		value *= 2;
		if (value < 1)
			return (end - start) / 2 * (value * value * ((s + 1) * value - s)) + start;
		value -= 2;
		return (end - start) / 2 * (value * value * ((s + 1) * value + s) + 2) + start;
	}
}
