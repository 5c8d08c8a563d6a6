// Stand-in for the Unity engine's built-in components and assets: sound, renderers, colliders, 2D physics
// (a point test on the 2D colliders), the orthographic camera, textures and materials. Plain: nothing is drawn or heard.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Material : Object { public Texture mainTexture; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Renderer : Behaviour
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}
	public class MeshRenderer : Renderer { }

	public class Collider : Behaviour { }
	public class BoxCollider : Collider { }

	public class Collider2D : Behaviour
	{
		internal virtual bool Contains(Vector2 p) { return false; }

		// the point in the collider's own frame, scale taken out
		internal Vector2 Local(Vector2 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * ((Vector3)p - transform.position);
			var s = transform.lossyScale;
			return new Vector2(v.x / s.x, v.y / s.y);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override bool Contains(Vector2 p)
		{
			var l = Local(p);
			return Math.Abs(l.x) <= size.x / 2 && Math.Abs(l.y) <= size.y / 2;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override bool Contains(Vector2 p)
		{
			var l = Local(p);
			return l.x * l.x + l.y * l.y <= radius * radius;
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 force;
		public float torque;
		public void AddForce(Vector2 f) { force = new Vector2(force.x + f.x, force.y + f.y); }
		public void AddTorque(float t) { torque += t; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
	}

	public static class Physics2D
	{
		// the scripts cast along the view: the first enabled 2D collider of an active object under the point
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			// Raycast here ignores direction and returns the first enabled 2D collider, in scene
			// order, that holds the origin point; Unity casts a ray and returns the nearest hit
			// along it.
			return new RaycastHit2D
			{
				collider = Engine.SceneObjects(false).SelectMany(go => go.components.OfType<Collider2D>()).FirstOrDefault(c => c.enabled && c.Contains(origin))
			};
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor;

		public static Camera main
		{
			get
			{
				var cameras = Engine.SceneObjects(false).SelectMany(go => go.components.OfType<Camera>()).Where(c => c.enabled).ToList();
				// This stub picks the camera named Main Camera and falls back to any enabled
				// camera; Unity's Camera.main looks for the MainCamera tag instead.
				return cameras.FirstOrDefault(c => c.name == "Main Camera") ?? cameras.FirstOrDefault();
			}
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var local = new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * Aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((local.x / (orthographicSize * Aspect) + 1) / 2 * Screen.width, (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
		}
	}
}
