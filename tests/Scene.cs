using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds scene objects as a scene file would (components, field values, frame folders, clips) and
/// plays them as a player does. Each test starts the player afresh.
/// </summary>
public class Scene
{
	public const float Frame = 0.02f;

	public Scene()
	{
		Host.Reset();
		UnityEngine.Random.seed = 1;
		Globals.gamma = 1;
		Globals.volume = 1;
		Globals.cursorTag = string.Empty;
		DreamHintSystemManager.dhsOpen = false;
	}

	public static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static SpriteRenderer Sprite(GameObject go)
	{
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		return sr != null ? sr : go.AddComponent<SpriteRenderer>();
	}

	/// <summary>
	/// A FramesAnimation with its own folder of count frames.
	/// </summary>
	public static FramesAnimation Frames(GameObject go, string name, int count)
	{
		Sprite(go);
		string folder = go.name + "/" + name;
		for (int i = 0; i < count; i++)
			Host.AddResource(folder + "/" + i.ToString("000"), new Sprite());
		FramesAnimation fa = go.AddComponent<FramesAnimation>();
		fa.name = name;
		fa.framesFolder = folder;
		return fa;
	}

	public static AudioSource[] Sounds(GameObject go, int count, float length = 1)
	{
		for (int i = 0; i < count; i++)
		{
			AudioClip clip = new AudioClip();
			clip.length = length;
			go.AddComponent<AudioSource>().clip = clip;
		}
		return go.GetComponents<AudioSource>();
	}

	public static AnimationClip Clip(GameObject go, string name, float length, WrapMode mode = WrapMode.Once)
	{
		Animation a = go.GetComponent<Animation>();
		if (a == null)
			a = go.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip();
		clip.length = length;
		clip.wrapMode = mode;
		a.AddClip(clip, name);
		return clip;
	}

	/// <summary>
	/// A rectangle collider of the given size around the object.
	/// </summary>
	public static PolygonCollider2D Box(GameObject go, float w, float h)
	{
		PolygonCollider2D c = go.AddComponent<PolygonCollider2D>();
		c.points = new Vector2[] { new Vector2(-w / 2, -h / 2), new Vector2(w / 2, -h / 2), new Vector2(w / 2, h / 2), new Vector2(-w / 2, h / 2) };
		return c;
	}

	public static Light2D Light(GameObject go, float radius)
	{
		Light2D l = go.AddComponent<Light2D>();
		l.LightRadius = radius;
		return l;
	}

	public static GameObject MainCamera(float x = 0, float y = 0, float size = 7.6f)
	{
		GameObject camera = Obj("Camera", x, y, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = size;
		camera.AddComponent<CC_BrightnessContrastGamma>();
		return camera;
	}

	public static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	public static void Step(int frames = 1)
	{
		for (int i = 0; i < frames; i++)
			Host.Step(Frame);
	}

	public static void Run(float seconds)
	{
		Host.Run(seconds, Frame);
	}

	/// <summary>
	/// Steps until the condition holds, at most the given seconds; says whether it held.
	/// </summary>
	public static bool RunUntil(System.Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += Frame)
		{
			if (condition())
				return true;
			Host.Step(Frame);
		}
		return condition();
	}

	public static void Point(Vector3 world)
	{
		Host.SetMousePosition(Camera.main.WorldToScreenPoint(world));
	}

	/// <summary>
	/// Points at the world position and presses the button for two frames.
	/// </summary>
	public static void Click(Vector3 world)
	{
		Point(world);
		Step();
		Host.SetMouseButton(0, true);
		Step(2);
		Host.SetMouseButton(0, false);
		Step();
	}

	/// <summary>
	/// Presses at one world position, drags to another and lets go.
	/// </summary>
	public static void Drag(Vector3 from, Vector3 to)
	{
		Point(from);
		Step();
		Host.SetMouseButton(0, true);
		Step();
		Point(to);
		Step();
		Host.SetMouseButton(0, false);
		Step();
	}

	/// <summary>
	/// What the frames of the action write to standard output.
	/// </summary>
	public static string Log(System.Action action)
	{
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		action();
		System.Console.SetOut(console);
		return log.ToString();
	}

	public static void Press(KeyCode key)
	{
		Host.SetKey(key, true);
		Step();
		Host.SetKey(key, false);
		Step();
	}

	public static void NoErrors()
	{
		Assert.Empty(Host.errors);
	}
}
