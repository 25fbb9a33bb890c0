// Host side of the engine stand-in: what Unity's player does around the scripts. The host (the
// example, a test) registers scenes, builds their objects with field values, holds prefabs out of
// the scene, gives pointer and keys, and steps frames. A frame runs, in order: Awake for new scene
// objects, Start, the mouse messages, Update, animation and audio time, OnGUI, then the deferred
// Destroy calls and a requested level load.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static bool inFrame;
		internal static AsyncOperation pendingOperation;
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static List<Object> toDestroy = new List<Object>();
		static string levelToLoad;
		static GameObject hovered;
		static GameObject pressed;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>
		/// The last level a script asked for, loaded or not.
		/// </summary>
		public static string requestedLevel;

		/// <summary>
		/// Exceptions thrown by scripts; as in Unity they are logged and the frame goes on.
		/// </summary>
		public static List<Exception> errors = new List<Exception>();

		/// <summary>
		/// Forgets every scene, object, asset, input and time value, as a fresh start of the player.
		/// Statics of the scripts are not touched.
		/// </summary>
		public static void Reset()
		{
			ClearScene();
			scenes.Clear();
			toDestroy.Clear();
			Resources.assets.Clear();
			errors.Clear();
			levelToLoad = null;
			requestedLevel = null;
			Time.timeScale = 1;
			Time.frameDelta = 0;
			Time.realtimeSinceStartup = 0;
			Input.pointer = Vector3.zero;
			Input.keys.Clear();
			Array.Clear(Input.buttons, 0, Input.buttons.Length);
			Input.EndFrame();
			Screen.SetResolution(1920, 1080, false);
			Screen.available = new Resolution[] { MakeResolution(1280, 720), MakeResolution(1920, 1080), MakeResolution(1600, 900) };
			Screen.showCursor = true;
			AudioListener.volume = 1;
			GUILayout.drawn.Clear();
			GUILayout.pressed = null;
			Application.loadedLevelName = null;
		}

		static Resolution MakeResolution(int w, int h)
		{
			Resolution r = new Resolution();
			r.width = w;
			r.height = h;
			r.refreshRate = 60;
			return r;
		}

		public static void SetResolutions(params Resolution[] list)
		{
			Screen.available = list;
		}

		/// <summary>
		/// Scenes get their index in the order they are registered.
		/// </summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static string SceneName(int index)
		{
			return index >= 0 && index < scenes.Count ? scenes[index].Key : index.ToString();
		}

		/// <summary>
		/// Drops every scene object and builds the named scene now; its Awake and Start come with the
		/// next frame.
		/// </summary>
		public static void LoadScene(string name)
		{
			for (int i = 0; i < scenes.Count; i++)
			{
				if (scenes[i].Key != name)
					continue;
				ClearScene();
				Application.loadedLevelName = name;
				Application.loadedLevel = i;
				scenes[i].Value();
				return;
			}
			Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void RequestLevel(string name)
		{
			requestedLevel = name;
			levelToLoad = name;
		}

		internal static void Register(GameObject go)
		{
			scene.Add(go);
		}

		/// <summary>
		/// Takes the object and its children out of the scene: Find does not see them and they get no
		/// messages; Instantiate clones them into the scene.
		/// </summary>
		public static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			scene.Remove(go);
			foreach (Transform child in go.transform.children)
				MakePrefab(child.gameObject);
		}

		/// <summary>
		/// Registers an asset under a path such as "Body/Walking/walk_00" for Resources.LoadAll.
		/// </summary>
		public static void AddResource(string path, Object asset)
		{
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			Resources.assets[path] = asset;
		}

		public static void SetMousePosition(Vector3 screenPosition)
		{
			Input.pointer = screenPosition;
		}

		public static void SetMouseButton(int button, bool down)
		{
			Input.buttons[button] = down;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				Input.keys.Add(key);
			else
				Input.keys.Remove(key);
		}

		/// <summary>
		/// The next OnGUI pass reports a press of the button with this text.
		/// </summary>
		public static void PressGUIButton(string text)
		{
			GUILayout.pressed = text;
		}

		/// <summary>
		/// What OnGUI drew in the last frame.
		/// </summary>
		public static List<string> GUIContents()
		{
			return new List<string>(GUILayout.drawn);
		}

		/// <summary>
		/// Runs one frame of deltaTime real seconds.
		/// </summary>
		public static void Step(float deltaTime)
		{
			inFrame = true;
			Time.frameDelta = deltaTime;
			Time.realtimeSinceStartup += deltaTime;

			RunAwakeAndStart();
			SendMouseEvents();
			SendToStarted(Behaviours(), "Update");
			foreach (GameObject go in scene.ToArray())
			{
				foreach (Animation a in go.GetComponents<Animation>())
					a.Advance(Time.deltaTime);
				foreach (AudioSource s in go.GetComponents<AudioSource>())
					s.Advance(deltaTime);
			}
			GUILayout.drawn.Clear();
			SendToStarted(Behaviours(), "OnGUI");
			EndFrame();
		}

		/// <summary>
		/// Steps frames of deltaTime until the seconds have passed.
		/// </summary>
		public static void Run(float seconds, float deltaTime)
		{
			for (float t = 0; t < seconds - 0.0001f; t += deltaTime)
				Step(deltaTime);
		}

		static void RunAwakeAndStart()
		{
			foreach (MonoBehaviour mb in Behaviours())
				Awake(mb);
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (mb.awoken && !mb.started && mb.enabled && !mb.destroyed)
					{
						mb.started = true;
						any = true;
						Call(mb, "Start");
					}
				}
			}
		}

		internal static void Awake(MonoBehaviour mb)
		{
			if (mb == null || mb.awoken)
				return;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		static void EndFrame()
		{
			foreach (Object o in toDestroy.ToArray())
				Remove(o);
			toDestroy.Clear();
			Input.EndFrame();
			inFrame = false;
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				LoadScene(name);
				if (pendingOperation != null)
					pendingOperation.isDone = true;
				pendingOperation = null;
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed)
						list.Add(mb);
				}
			}
			return list;
		}

		/// <summary>
		/// The pointer's object is the one whose collider, seen from Camera.main, is nearest. Enter and
		/// exit go first, then down, up (to the pressed object) and drag, then over.
		/// </summary>
		static void SendMouseEvents()
		{
			GameObject hit = null;
			Camera cam = Camera.main;
			if (cam != null)
			{
				Ray ray = cam.ScreenPointToRay(Input.mousePosition);
				RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, Vector2.zero);
				if (hits.Length > 0)
					hit = hits[0].collider.gameObject;
			}
			if (!ReferenceEquals(hovered, null) && !ReferenceEquals(hovered, hit))
			{
				if (hovered)
					Broadcast(hovered, "OnMouseExit");
				hovered = null;
			}
			if (hit != null && ReferenceEquals(hovered, null))
			{
				hovered = hit;
				Broadcast(hit, "OnMouseEnter");
			}
			if (Input.GetMouseButtonDown(0) && hit != null)
			{
				pressed = hit;
				Broadcast(hit, "OnMouseDown");
			}
			if (Input.GetMouseButtonUp(0) && pressed)
				Broadcast(pressed, "OnMouseUp");
			if (!Input.GetMouseButton(0))
				pressed = null;
			if (Input.GetMouseButton(0) && pressed)
				Broadcast(pressed, "OnMouseDrag");
			if (hit != null)
				Broadcast(hit, "OnMouseOver");
		}

		static void Broadcast(GameObject go, string message)
		{
			SendToStarted(go.components.ToArray(), message);
		}

		/// <summary>
		/// The message goes to the scripts that have started and are enabled.
		/// </summary>
		static void SendToStarted(IEnumerable<Component> components, string message)
		{
			foreach (Component c in components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.started && mb.enabled)
					Call(mb, message);
			}
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMessage(mb.GetType(), name, null);
			if (m != null && m.GetParameters().Length == 0)
				Invoke(mb, m, null);
		}

		/// <summary>
		/// Finds the message method in the script's class or its bases, private ones too. With several
		/// overloads the one whose parameter takes the value wins, then the one without parameters.
		/// </summary>
		internal static MethodInfo FindMessage(Type type, string name, object value)
		{
			string key = type.FullName + ":" + name + ":" + (value == null ? "" : value.GetType().FullName);
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				MethodInfo noParameter = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name)
						continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0)
						noParameter = m;
					else if (p.Length == 1 && value != null && p[0].ParameterType.IsInstanceOfType(value))
						found = m;
				}
				if (found == null)
					found = noParameter;
			}
			methods[key] = found;
			return found;
		}

		internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				errors.Add(e.InnerException);
				Debug.Log(e.InnerException);
			}
		}

		internal static void Destroy(Object o)
		{
			if (o != null && !toDestroy.Contains(o))
				toDestroy.Add(o);
		}

		static void Remove(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			MarkDestroyed(go);
		}

		static void ClearScene()
		{
			foreach (GameObject go in scene.ToArray())
				MarkDestroyed(go);
			hovered = pressed = null;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			scene.Remove(go);
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray())
				MarkDestroyed(child.gameObject);
		}

		/// <summary>
		/// Builds the clone hierarchy, copies the component fields as Unity's serialization does (engine
		/// state, and the public fields of scripts that hold serializable values), points references
		/// into the original at the clone, then wakes the clone's scripts.
		/// </summary>
		internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject root = CloneObjects(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			foreach (Object o in new List<Object>(map.Values))
				Awake(o as MonoBehaviour);
			return root;
		}

		static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children)
				CloneObjects(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)
						continue;
					if (t.Assembly != engine && (!f.IsPublic || !Serializable(f.FieldType)))
						continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray)
				return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Assembly == typeof(Object).Assembly);
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
				return map.ContainsKey(o) ? map[o] : o;
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}
}
