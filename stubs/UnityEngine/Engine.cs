// Stand-in for the Unity engine: the frame loop, scene loading, Resources, PlayerPrefs, Input and the
// other static services the scripts call. The class Engine is for the host (the example program):
// it steps frames, builds the scene that Application.LoadLevel names, registers assets and resets all.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly SortedDictionary<string, Object> assets = new SortedDictionary<string, Object>(StringComparer.Ordinal);
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool loading;
		internal static int frame;

		/// <summary>
		/// Each Step adds this fixed amount to Time.time, unlike Unity, where frame time follows
		/// real time.
		/// </summary>
		public static float DeltaTime = 1f / 30f;
		public static string PrefsPath = "PlayerPrefs.txt";
		public static Action<string> SceneBuilder;
		public static bool QuitRequested;

		public static void Reset()
		{
			foreach (var go in roots.ToList()) DestroyTree(go);
			roots.Clear();
			assets.Clear();
			frame = 0;
			Time.time = 0;
			DeltaTime = 1f / 30f;
			PlayerPrefs.values = null;
			Input.Clear();
			Input.held.Clear();
			QuitRequested = false;
			UnityEngine.Advertisements.Advertisement.Reset();
			AdColony.Reset();
			IMobileSdkAdsUnityPlugin.Reset();
		}

		// a prefab: an object of the assets, not of the scene; its scripts wake in its copies
		public static GameObject AddPrefab(string path)
		{
			var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false) { asset = true };
			assets[path] = go;
			return go;
		}

		public static void AddAsset(string path, Object asset)
		{
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			assets[path] = asset;
		}

		public static void Step()
		{
			frame++;
			Time.time += DeltaTime;
			var behaviours = SceneObjects(false).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
			foreach (var mb in behaviours)
				if (Runs(mb) && !mb.started) { mb.started = true; Invoke(mb, "Start"); }
			foreach (var mb in behaviours)
				if (Runs(mb) && mb.started) Invoke(mb, "Update");
			foreach (var mb in behaviours)
				foreach (var co in mb.coroutines.ToList())
					if (!mb.destroyed && co.resumeFrame < frame && Time.time >= co.resumeTime - 1e-4f) Advance(mb, co);
			Input.Clear();
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		internal static void LoadLevel(string name)
		{
			foreach (var go in roots.ToList()) if (!go.keep) DestroyTree(go);
			var kept = roots.ToList();
			loading = true;
			try { SceneBuilder?.Invoke(name); }
			finally { loading = false; }
			foreach (var go in roots.Except(kept).ToList()) Awaken(go);
		}

		internal static IEnumerable<GameObject> SceneObjects(bool inactiveToo)
		{
			foreach (var root in roots.ToList())
				foreach (var go in Tree(root, inactiveToo)) yield return go;
		}

		// those of the objects that are of the type, in an array of that type, as Unity returns them
		internal static Object[] ArrayOf(Type type, IEnumerable<Object> objects)
		{
			var found = objects.Where(type.IsInstanceOfType).ToArray();
			var array = Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return (Object[])array;
		}

		internal static IEnumerable<GameObject> Tree(GameObject go, bool inactiveToo)
		{
			if (go.destroyed || !inactiveToo && !go.active) yield break;
			yield return go;
			foreach (var child in go.transform.children.ToList())
				foreach (var c in Tree(child.gameObject, inactiveToo)) yield return c;
		}

		internal static void DestroyTree(GameObject go)
		{
			foreach (var child in go.transform.children.ToList()) DestroyTree(child.gameObject);
			foreach (var c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) mb.coroutines.Clear();
			}
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			roots.Remove(go);
		}

		internal static void Awaken(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var mb in go.transform.GetComponentsInTree<MonoBehaviour>().ToList()) Awaken(mb);
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			// While a scene is being built, added components wake only after the builder returns.
			// In Unity, AddComponent on an active object runs Awake at once.
			if (loading || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Invoke(mb, "Awake"); }
			if (mb.enabled) Invoke(mb, "OnEnable");
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		internal static void Invoke(MonoBehaviour mb, string name)
		{
			var m = FindMethod(mb.GetType(), name);
			if (m != null) Call(mb, m, null);
		}

		// as Unity does, an exception in a script is logged and the frame goes on
		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Console.WriteLine("Exception: " + e.InnerException); return null; }
		}

		internal static void Advance(MonoBehaviour mb, Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Console.WriteLine("Exception: " + e); more = false; }
			if (!more) { mb.coroutines.Remove(co); return; }
			co.resumeFrame = frame;
			co.resumeTime = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.DeltaTime; } }
		public static float time { get; internal set; }
	}

	public enum RuntimePlatform { WindowsEditor, Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		public static int targetFrameRate;
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		/// <summary>
		/// Quit only sets a flag for the host, unlike Unity, where it closes the player.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; Console.WriteLine("Application.Quit"); }
		/// <summary>
		/// The URL is only printed here, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 480;
		public static int height { get; private set; } = 854;
		/// <summary>
		/// Only the size is kept in this stub; unlike Unity, fullscreen and the refresh rate are
		/// ignored.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.assets.TryGetValue(path, out var a) ? a : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static Object[] LoadAll(string path, Type type)
		{
			return Engine.ArrayOf(type, Engine.assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value));
		}
		public static T[] LoadAll<T>(string path) where T : Object { return (T[])LoadAll(path, typeof(T)); }

		// the objects of the scene, inactive ones too, and the assets
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var objects = Engine.SceneObjects(true).Concat(Engine.assets.Values.OfType<GameObject>().SelectMany(a => Engine.Tree(a, true)));
			return Engine.ArrayOf(type, objects.SelectMany(go => go.components.Cast<Object>().Prepend(go)).Concat(Engine.assets.Values.Where(a => !(a is GameObject))));
		}
	}

	// kept in a file, a line a key: key, tab, value
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values;

		static Dictionary<string, string> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(Engine.PrefsPath))
				foreach (var line in File.ReadAllLines(Engine.PrefsPath))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
				}
			return values;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values().TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return Values().TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values().TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values()[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values()[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values()[key] = value; }
		public static void Save() { File.WriteAllLines(Engine.PrefsPath, Values().Select(p => p.Key + "\t" + Uri.EscapeDataString(p.Value))); }
	}

	public enum KeyCode { Escape, Menu }
	public enum TouchPhase { Began, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// what the host sets for the frame to come; touches, buttons and keys last one frame
	public static class Input
	{
		public static Vector3 mousePosition;
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly List<string> buttonsDown = new List<string>(), buttonsUp = new List<string>();
		public static readonly List<KeyCode> keys = new List<KeyCode>();

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }
		// held from the frame of its down to the frame before its up
		public static bool GetButton(string buttonName) { return (held.Contains(buttonName) || GetButtonDown(buttonName)) && !GetButtonUp(buttonName); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		internal static readonly HashSet<string> held = new HashSet<string>();

		internal static void Clear() { held.UnionWith(buttonsDown); held.ExceptWith(buttonsUp); touches.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); keys.Clear(); }
	}
}
