// Stand-in for the Unity engine (UnityEngine.dll): its objects, components and the life of a script.
// Plain: only what the scripts and the example host call. Engine.cs drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, NotEditable = 8, HideAndDontSave = 13 }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		public HideFlags hideFlags;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj)
		{
			// In this stub Destroy takes effect at once: the object reads as dead, and a component
			// leaves its object, before the call returns; Unity delays the destruction until after
			// the current Update loop.
			if (!Alive(obj)) return;
			if (obj is GameObject go) Engine.DestroyTree(go);
			else if (obj is Component c && !(c is Transform))
			{
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour mb) mb.coroutines.Clear();
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		public static Object Instantiate(Object original)
		{
			// A non-GameObject comes back uncloned here, as the same object; Unity's Instantiate
			// on a component clones its whole GameObject and returns the copy's component.
			if (!(original is GameObject go)) return original;
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(go, map);
			copy.name = go.name + "(Clone)";
			foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			Engine.roots.Add(copy);
			Engine.Awaken(copy);
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Instantiate(original) as GameObject;
			if (copy != null) { copy.transform.position = position; copy.transform.rotation = rotation; }
			return copy;
		}

		static GameObject CloneTree(GameObject go, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(go.name, false) { layer = go.layer, active = go.active, hideFlags = go.hideFlags };
			map[go] = copy;
			map[go.transform] = copy.transform;
			foreach (var c in go.components)
			{
				if (c is Transform) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (var child in go.transform.children)
				CloneTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
			return copy;
		}

		// The component's fields are copied, not the engine's state of a script; references inside the
		// copied tree point at the copies.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform t)
			{
				var tt = (Transform)to;
				tt.localPosition = t.localPosition; tt.localRotation = t.localRotation; tt.localScale = t.localScale;
				return;
			}
			if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
			// This stub copies every instance field, private and non-serialized ones included;
			// Unity's Instantiate copies only serialized fields, so other fields start at their
			// defaults there.
			for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(from);
					if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
					f.SetValue(to, v);
				}
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.ArrayOf(type, Engine.SceneObjects(false).SelectMany(go => go.components));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// In this stub the root of the target's hierarchy is kept even when the target is not
			// a root; Unity applies DontDestroyOnLoad only to root GameObjects or components on
			// them.
			if (go != null) go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, asset;
		public int layer;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (inScene) Engine.roots.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Engine.Awaken(this);
			// In this stub, deactivation stops the coroutines of every script in the tree but
			// calls no OnDisable; Unity also calls OnDisable on each enabled script.
			if (was && !activeInHierarchy)
				foreach (var mb in transform.GetComponentsInTree<MonoBehaviour>()) mb.coroutines.Clear();
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (var child in transform.children)
			{
				var found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			// Unity's serializer gives public lists and arrays an empty value
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
					f.SetValue(c, Activator.CreateInstance(f.FieldType, f.FieldType.IsArray ? new object[] { 0 } : new object[0]));
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.Awaken(mb);
			return c;
		}

		public static GameObject Find(string name)
		{
			var parts = name.Split('/');
			if (parts.Length > 1)
			{
				var root = Engine.roots.FirstOrDefault(r => r.name == parts[0] && r.activeInHierarchy && !r.destroyed);
				var t = root?.transform.Find(string.Join("/", parts.Skip(1)));
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return Engine.SceneObjects(false).FirstOrDefault(go => go.name == name);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
			{
				var m = Engine.FindMethod(mb.GetType(), methodName);
				// A name that no script on the object defines is silently skipped in this stub;
				// Unity's SendMessage logs an error by default when there is no receiver.
				if (m != null) Engine.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				// Only enabling calls a script back in this stub; setting enabled to false calls
				// no OnDisable, which Unity would call.
				if (value && this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) Engine.Invoke(mb, "OnEnable");
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal float resumeTime;
		internal int resumeFrame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { routine = routine };
			coroutines.Add(co);
			Engine.Advance(this, co);
			return co;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public Vector3 lossyScale
		{
			get
			{
				var s = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		Vector3 TransformPoint(Vector3 p)
		{
			var s = lossyScale;
			return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			var s = lossyScale;
			var v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}

		// as in Unity 4, the world position, rotation and scale stay when the parent changes
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				bool was = gameObject.activeInHierarchy;
				SetParentRaw(value);
				var ps = value == null ? Vector3.one : value.lossyScale;
				position = pos;
				rotation = rot;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
				if (!was) Engine.Awaken(gameObject);
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parentTransform = value;
			if (value != null) value.children.Add(this);
			else Engine.roots.Add(gameObject);
		}

		internal IEnumerable<T> GetComponentsInTree<T>()
		{
			return gameObject.components.OfType<T>().Concat(children.ToList().SelectMany(c => c.GetComponentsInTree<T>()));
		}
	}
}
