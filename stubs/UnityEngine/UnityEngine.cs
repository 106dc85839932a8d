// A plain stand-in for the Unity engine, which is not rebuilt here: only what the scripts, example/ and the tests call,
// and Application.Frame, which runs one frame of Unity's player loop for the host.
#pragma warning disable 660, 661
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool dead;
		static bool gone(Object o) => o is null || o.dead;
		public static bool operator ==(Object a, Object b) => gone(a) ? gone(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !gone(o);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var g = (GameObject)original;
			// Each component is a shallow copy whose fields still point at the original's objects,
			// whereas Unity redirects references inside the copied object to the copy.
			var c = new GameObject(g.name + "(Clone)") { cs = g.cs.Select(k => (Component)k.MemberwiseClone()).ToList() };
			c.cs.ForEach(k => k.gameObject = c);
			c.transform.position = position;
			c.transform.rotation = rotation;
			return c;
		}

		/// <summary>
		/// Only a GameObject can be destroyed here; Unity also destroys a single component or
		/// asset.
		/// </summary>
		public static void Destroy(Object obj, float t = 0) => Application.due.Add((obj, Time.time + t));
	}

	public class GameObject : Object
	{
		public static List<GameObject> all = new();
		internal List<Component> cs = new();
		public string tag;
		public bool activeSelf = true;
		public GameObject(string name) { this.name = name; AddComponent<Transform>(); all.Add(this); }
		public Transform transform => (Transform)cs[0];
		public Renderer renderer => GetComponent<Renderer>();
		public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; cs.Add(c); return c; }
		public T GetComponent<T>() => cs.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type t) => cs.FirstOrDefault(t.IsInstanceOfType);
		/// <summary>
		/// Only the flag changes: children stay active and no OnEnable or OnDisable is sent, unlike
		/// Unity.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeSelf && g.name == name);
		/// <summary>
		/// A tag nobody uses gives null in this stub, unlike Unity, which throws for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.activeSelf && g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();
	}

	public class MonoBehaviour : Component { internal bool started; }

	public class Transform : Component
	{
		public Transform parent;
		N.Vector3 local;
		N.Quaternion localRotation = N.Quaternion.Identity;
		public Vector3 position
		{
			get => parent is null ? local : parent.position + parent.rotation * (Vector3)local;
			set => local = parent is null ? value : N.Vector3.Transform(value - parent.position, N.Quaternion.Inverse(parent.rotation.q));
		}
		public Quaternion rotation
		{
			get => new() { q = parent is null ? localRotation : parent.rotation.q * localRotation };
			set => localRotation = parent is null ? value.q : N.Quaternion.Inverse(parent.rotation.q) * value.q;
		}
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
		public void LookAt(Transform target) => LookAt(target.position);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new(0, 1, 0);
		public float magnitude => ((N.Vector3)this).Length();
		public static implicit operator N.Vector3(Vector3 v) => new(v.x, v.y, v.z);
		public static implicit operator Vector3(N.Vector3 v) => new(v.X, v.Y, v.Z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => (N.Vector3)a + (N.Vector3)b;
		public static Vector3 operator -(Vector3 a, Vector3 b) => (N.Vector3)a - (N.Vector3)b;
		public static Vector3 operator *(Vector3 a, float d) => (N.Vector3)a * d;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		const float rad = MathF.PI / 180;
		public static Quaternion AngleAxis(float angle, Vector3 axis) => new() { q = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * rad) };
		public static Quaternion Euler(float x, float y, float z) =>
			new() { q = AngleAxis(y, Vector3.up).q * AngleAxis(x, new(1, 0, 0)).q * AngleAxis(z, new(0, 0, 1)).q };
		public static Quaternion LookRotation(Vector3 f) => Euler(-MathF.Asin(f.y / f.magnitude) / rad, MathF.Atan2(f.x, f.z) / rad, 0);
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new() { q = N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)) };
		public static Vector3 operator *(Quaternion r, Vector3 v) => N.Vector3.Transform(v, r.q);
	}

	public struct Ray { public Vector3 origin, direction; }

	public struct RaycastHit { }
	public class Collision { }

	// A sphere around the object's position.
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			// hit stays empty, unlike Unity, which fills in the point, normal and distance.
			hit = default;
			N.Vector3 m = ray.origin - transform.position;
			float b = N.Vector3.Dot(m, ray.direction), d = b * b - m.LengthSquared() + radius * radius;
			return d >= 0 && MathF.Sqrt(d) >= b && -b - MathF.Sqrt(d) <= maxDistance;
		}
	}

	// A pinhole camera looking along its forward, with the screen's centre at (0, 0).
	public class Camera : Component
	{
		const float focal = 500;
		/// <summary>
		/// Takes the first camera of any object, unlike Unity, which takes the enabled camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main => GameObject.all.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c is not null);
		public Ray ScreenPointToRay(Vector3 p) =>
			new() { origin = transform.position, direction = N.Vector3.Normalize(transform.rotation * new Vector3(p.x / focal, p.y / focal, 1)) };
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = N.Vector3.Transform(p - transform.position, N.Quaternion.Inverse(transform.rotation.q));
			return new(l.x / l.z * focal, l.y / l.z * focal, l.z);
		}
	}

	// No gravity, mass 1: a force is the impulse of one frame.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool freezeRotation;
		public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
		/// <summary>
		/// The position is ignored, so no spin results, unlike Unity, where an off-centre force
		/// also adds torque.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);
	}

	public class Renderer : Component { public bool enabled = true; }
	public class TextMesh : Component { public string text; }

	public class AudioClip : Object { public float length; }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;

		// Plays the clip from an object of its own at the point, which is destroyed when the clip ends.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			var g = new GameObject("One shot audio");
			g.transform.position = position;
			var a = g.AddComponent<AudioSource>();
			a.clip = clip;
			a.Play();
			Destroy(g, clip.length);
		}
	}

	public static class Mathf { public const float Infinity = float.PositiveInfinity; }

	public static class Random { public static int Range(int min, int max) => System.Random.Shared.Next(min, max); }
	/// <summary>
	/// deltaTime is fixed at 0.02, unlike Unity's, which varies from frame to frame.
	/// </summary>
	public static class Time { public static float time, deltaTime = 0.02f; }

	// The host sets the mouse: buttonDown for one frame, button while held, and the axes.
	public static class Input
	{
		public static bool buttonDown, button;
		public static float mouseX, mouseY;
		public static Vector3 mousePosition;
		/// <summary>
		/// The button number is ignored, so every button reads the same flags.
		/// </summary>
		public static bool GetMouseButtonDown(int b) => buttonDown;
		public static bool GetMouseButton(int b) => button;
		public static float GetAxis(string axis) => axis == "Mouse X" ? mouseX : axis == "Mouse Y" ? mouseY : 0;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> prefs = new();
		public static int GetInt(string key) => prefs.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	/// <summary>
	/// Does nothing here, unlike Unity, which unloads the assets nothing refers to.
	/// </summary>
	public static class Resources { public static void UnloadUnusedAssets() { } }

	public static class Handheld { public static void Vibrate() { } public static void ClearShaderCache() { } } // no device here

	public static class Application
	{
		public static string loadedLevelName;
		public static Action<string> build; // the host builds the named level's objects
		static string next;
		internal static List<(Object o, float t)> due = new();
		static readonly HashSet<(Collider, Collider)> touching = new();

		public static void LoadLevel(string name) => next = name;

		// One frame of the player loop: Start once, Update, physics, LateUpdate, due Destroys; a level that was asked for
		// is loaded at the end.
		public static void Frame()
		{
			load();
			Time.time += Time.deltaTime;
			send("Start");
			send("Update");
			// Physics runs after Update here; Unity steps physics and sends collision messages
			// before Update.
			physics();
			send("LateUpdate");
			foreach (var d in due.ToArray())
				if (d.t <= Time.time) { due.Remove(d); kill((GameObject)d.o); }
			load();
		}

		static void load()
		{
			if (next is null) return;
			foreach (var g in GameObject.all.ToArray()) kill(g);
			due.Clear();
			touching.Clear();
			loadedLevelName = next;
			next = null;
			build(loadedLevelName);
			send("Start");
		}

		static void kill(GameObject g)
		{
			g.dead = true;
			g.cs.ForEach(c => c.dead = true);
			GameObject.all.Remove(g);
		}

		static void send(string message)
		{
			foreach (var g in GameObject.all.ToArray())
				foreach (var b in g.cs.OfType<MonoBehaviour>().ToArray())
					if (g.activeSelf && !g.dead && (message == "Start" ? !b.started && (b.started = true) : b.started))
						call(b, message);
		}

		static void call(MonoBehaviour b, string message, params object[] args) =>
			b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);

		// Spheres that start to touch in this frame, at their closest during the step, get OnCollisionEnter on both sides
		// (one of them needs a rigidbody); a body stops at the first that it meets.
		static void physics()
		{
			var cs = GameObject.all.Where(g => g.activeSelf).Select(g => g.GetComponent<Collider>()).Where(c => c is not null).ToList();
			var meet = new List<(float t, Collider a, Collider b)>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					if (a.rigidbody is null && b.rigidbody is null) continue;
					N.Vector3 p = a.transform.position - b.transform.position, v = (speed(a) - speed(b)) * Time.deltaTime;
					float t = v == N.Vector3.Zero ? 0 : Math.Clamp(-N.Vector3.Dot(p, v) / v.LengthSquared(), 0, 1);
					if ((p + v * t).Length() >= a.radius + b.radius) touching.Remove((a, b));
					else if (!touching.Contains((a, b))) meet.Add((t, a, b));
				}
			var stop = new Dictionary<Collider, float>();
			float at(Collider c) => c.rigidbody is null ? 1 : stop.GetValueOrDefault(c, 1);
			var hits = new List<(float t, Collider a, Collider b)>();
			foreach (var m in meet.OrderBy(m => m.t))
				if (at(m.a) >= m.t && at(m.b) >= m.t && touching.Add((m.a, m.b)))
				{
					stop[m.a] = stop[m.b] = m.t;
					hits.Add(m);
				}
			foreach (var c in cs.Where(c => c.rigidbody is not null))
				c.transform.position += c.rigidbody.velocity * (Time.deltaTime * at(c));
			foreach (var (t, a, b) in hits)
				foreach (var m in a.gameObject.cs.Concat(b.gameObject.cs).OfType<MonoBehaviour>().ToArray())
					call(m, "OnCollisionEnter", new Collision());
		}

		static Vector3 speed(Collider c) => c.rigidbody?.velocity ?? default;
	}
}
