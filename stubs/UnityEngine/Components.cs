// Stand-in for Unity 4's built-in components and assets that src/ uses: renderers keep their state
// (nothing is drawn), the camera maps screen points into the world, 2D colliders answer point
// queries, legacy Animation and AudioSource keep their play state by clip length (nothing sounds).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class MovieTexture : Texture { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		[NonSerialized] Material instance;

		/// <summary>
		/// Each renderer has its own material instance.
		/// </summary>
		public Material material
		{
			get
			{
				if (instance == null)
					instance = new Material();
				return instance;
			}
			set { instance = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>
		/// The enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.scene)
				{
					if (go.tag != "MainCamera")
						continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		/// <summary>
		/// Orthographic: the ray starts at the world point under the pixel, in the camera's plane, and
		/// looks forward. Screen height spans twice orthographicSize.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float unitsPerPixel = 2 * orthographicSize / Screen.height;
			Vector3 offset = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, 0);
			return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
		}

		/// <summary>
		/// Host side: the pixel under a world point, the inverse of ScreenPointToRay.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixelsPerUnit = Screen.height / (2 * orthographicSize);
			Vector3 offset = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width / 2f + offset.x * pixelsPerUnit, Screen.height / 2f + offset.y * pixelsPerUnit, 0);
		}
	}

	public class Collider2D : Behaviour
	{
		internal virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];

		/// <summary>
		/// Even-odd test of the point against the polygon placed by the object's transform.
		/// </summary>
		internal override bool OverlapPoint(Vector2 point)
		{
			bool inside = false;
			for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
			{
				Vector2 a = transform.TransformPoint(points[i]);
				Vector2 b = transform.TransformPoint(points[j]);
				if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
					inside = !inside;
			}
			return inside;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		/// <summary>
		/// Only the cast an orthographic camera gives is covered: with direction zero the hits are every
		/// enabled collider in the scene whose shape holds the origin, nearest z first.
		/// </summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach (GameObject go in Host.scene)
			{
				foreach (Collider2D c in go.GetComponents<Collider2D>())
				{
					if (c.enabled && c.OverlapPoint(origin))
						found.Add(c);
				}
			}
			found.Sort((Collider2D a, Collider2D b) => a.transform.position.z.CompareTo(b.transform.position.z));
			RaycastHit2D[] hits = new RaycastHit2D[found.Count];
			for (int i = 0; i < hits.Length; i++)
				hits[i].collider = found[i];
			return hits;
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		/// <summary>
		/// Linear between keys, held before the first and after the last.
		/// </summary>
		public float Evaluate(float time)
		{
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					float f = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * f;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal List<KeyValuePair<Type, KeyValuePair<string, AnimationCurve>>> curves = new List<KeyValuePair<Type, KeyValuePair<string, AnimationCurve>>>();

		/// <summary>
		/// Animates a field of a script on the animated object (relativePath "" only); a bool field is
		/// true while the curve is not 0. The clip lasts at least until its last key.
		/// </summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add(new KeyValuePair<Type, KeyValuePair<string, AnimationCurve>>(type, new KeyValuePair<string, AnimationCurve>(propertyName, curve)));
			length = Math.Max(length, curve.keys[curve.keys.Length - 1].time);
		}
	}

	/// <summary>
	/// Legacy animation: a played clip runs for its length in scaled time, or loops.
	/// </summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		internal Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		[NonSerialized] Dictionary<string, float> playing = new Dictionary<string, float>();

		public void AddClip(AnimationClip c, string newName)
		{
			clips[newName] = c;
			if (clip == null)
				clip = c;
		}

		public bool Play()
		{
			foreach (KeyValuePair<string, AnimationClip> pair in clips)
			{
				if (pair.Value == clip)
					return Play(pair.Key);
			}
			return false;
		}

		public bool Play(string animation)
		{
			if (!clips.ContainsKey(animation))
				return false;
			playing[animation] = 0;
			return true;
		}

		public void Stop(string animation)
		{
			playing.Remove(animation);
		}

		public bool IsPlaying(string animation)
		{
			return playing.ContainsKey(animation);
		}

		public bool isPlaying { get { return playing.Count > 0; } }

		internal void Advance(float deltaTime)
		{
			foreach (string n in new List<string>(playing.Keys))
			{
				AnimationClip c = clips[n];
				float t = playing[n] + deltaTime;
				if (t >= c.length && c.wrapMode == WrapMode.Loop && c.length > 0)
					t %= c.length;
				Sample(c, Math.Min(t, c.length));
				if (t >= c.length && c.wrapMode != WrapMode.Loop)
					playing.Remove(n);
				else
					playing[n] = t;
			}
		}

		void Sample(AnimationClip c, float t)
		{
			foreach (KeyValuePair<Type, KeyValuePair<string, AnimationCurve>> curve in c.curves)
			{
				foreach (Component target in gameObject.components)
				{
					if (!curve.Key.IsInstanceOfType(target))
						continue;
					FieldInfo f = curve.Key.GetField(curve.Value.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					float v = curve.Value.Value.Evaluate(t);
					f.SetValue(target, f.FieldType == typeof(bool) ? (object)(v != 0) : (object)v);
				}
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>
	/// Keeps the play state: playing while the clip's length runs, in real time, or while it loops.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float pitch = 1;
		[NonSerialized] float playTime = -1;

		public void Play()
		{
			if (enabled && clip != null)
				playTime = 0;
		}

		public void Stop()
		{
			playTime = -1;
		}

		public bool isPlaying { get { return playTime >= 0; } }

		internal void Advance(float deltaTime)
		{
			if (playTime < 0)
				return;
			playTime += deltaTime;
			if (!loop && playTime >= clip.length)
				playTime = -1;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}
}
