// Stand-in for Unity 4's static services that src/ uses: Time, Input, Screen, Application, Resources,
// Debug and GUILayout. Their values come from the host (Host.cs); nothing here touches a device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Space = 32,
		KeypadEnter = 271,
		F1 = 282
	}

	public static class Time
	{
		internal static float frameDelta;

		public static float timeScale = 1;

		/// <summary>
		/// The frame's time, scaled by timeScale.
		/// </summary>
		public static float deltaTime { get { return frameDelta * timeScale; } }

		/// <summary>
		/// Real seconds since the start, not scaled.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Input
	{
		internal static Vector3 pointer;
		internal static bool[] buttons = new bool[3];
		internal static bool[] buttonsLastFrame = new bool[3];
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysLastFrame = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return pointer; } }

		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !buttonsLastFrame[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && buttonsLastFrame[button]; }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysLastFrame.Contains(key); }

		/// <summary>
		/// A key or a mouse button went down this frame.
		/// </summary>
		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in keys)
				{
					if (!keysLastFrame.Contains(k))
						return true;
				}
				for (int i = 0; i < buttons.Length; i++)
				{
					if (GetMouseButtonDown(i))
						return true;
				}
				return false;
			}
		}

		internal static void EndFrame()
		{
			Array.Copy(buttons, buttonsLastFrame, buttons.Length);
			keysLastFrame = new HashSet<KeyCode>(keys);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static bool fullScreen;
		public static bool showCursor = true;
		internal static Resolution[] available = new Resolution[0];

		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = width;
				r.height = height;
				r.refreshRate = 60;
				return r;
			}
		}

		public static Resolution[] resolutions { get { return (Resolution[])available.Clone(); } }

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		/// <summary>
		/// Loads at the end of the frame: every scene object is dropped and the registered scene built.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Host.RequestLevel(name);
		}

		public static void LoadLevel(int index)
		{
			Host.RequestLevel(Host.SceneName(index));
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Host.RequestLevel(name);
			AsyncOperation op = new AsyncOperation();
			Host.pendingOperation = op;
			return op;
		}

		/// <summary>
		/// Logs the address; nothing is opened.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class Resources
	{
		internal static SortedDictionary<string, Object> assets = new SortedDictionary<string, Object>(StringComparer.Ordinal);

		/// <summary>
		/// The assets under the folder, in name order.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (KeyValuePair<string, Object> pair in assets)
			{
				T t = pair.Value as T;
				if (t != null && pair.Key.StartsWith(path + "/", StringComparison.Ordinal))
					list.Add(t);
			}
			return list.ToArray();
		}
	}

	public static class Debug
	{
		/// <summary>
		/// One line on standard output.
		/// </summary>
		public static void Log(object message)
		{
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}
	}

	/// <summary>
	/// Immediate-mode layout: what OnGUI draws is kept for the host, and a button reports the press
	/// that the host gives it.
	/// </summary>
	public static class GUILayout
	{
		internal static List<string> drawn = new List<string>();
		internal static string pressed;
		static int horizontal;

		public static void Label(string text)
		{
			drawn.Add(text);
		}

		public static bool Button(string text)
		{
			drawn.Add(text);
			if (pressed != text)
				return false;
			pressed = null;
			return true;
		}

		public static void BeginHorizontal()
		{
			horizontal++;
		}

		public static void EndHorizontal()
		{
			if (horizontal == 0)
				throw new InvalidOperationException("EndHorizontal without BeginHorizontal");
			horizontal--;
		}
	}
}
