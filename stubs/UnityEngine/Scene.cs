// Stand-in for Unity's scene side: Object, GameObject, Component, Transform, MonoBehaviour, and Engine,
// the engine's own loop (the objects in the scene, the level builders, input, frames, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive(true);
			return copy;
		}

		/// <summary>
		/// Removal is immediate here and no OnDisable or OnDestroy is sent; Unity destroys after
		/// the current Update loop and sends both.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Component c = obj as Component;
			if (c != null)
				c.gameObject.components.Remove(c);
			else
				Engine.objects.RemoveAll(g => g.transform.IsChildOf(((GameObject)obj).transform));
		}

		public static void DontDestroyOnLoad(Object target) { Engine.kept.Add((GameObject)target); }

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (!Engine.building && activeInHierarchy)
				Engine.Wake(c);
			return c;
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy)
				Engine.Toggle(this, value);
		}

		/// <summary>
		/// With no method of that name nothing happens here; Unity's default SendMessage logs an
		/// error when no receiver takes the call.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, methodName, value == null ? new object[0] : new[] { value });
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject g = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, layer = layer, activeSelf = parent != null && activeSelf };
			g.transform.parent = parent;
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			g.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => c != transform))
				g.components.Add(c.Clone(g));
			foreach (Transform child in transform.children)
				child.gameObject.Copy(g.transform);
			return g;
		}

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
		/// <summary>
		/// Any tag string is accepted here, giving null when no active object has it; Unity throws
		/// for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		internal virtual Component Clone(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field here, so setting it keeps localPosition and the world position moves with
		/// the new parent; setting Unity's parent property keeps the world position instead.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// Parents' localScale plays no part here, though Unity scales a child's position by
			// it.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		internal IEnumerable<Transform> children { get { return Engine.objects.Select(g => g.transform).Where(t => t.parent == this).ToList(); } }

		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public Transform FindChild(string name) { return children.FirstOrDefault(t => t.name == name); }
		internal bool IsChildOf(Transform t) { return this == t || (parent != null && parent.IsChildOf(t)); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (awoken && gameObject.activeInHierarchy)
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}

		public void StartCoroutine(string methodName)
		{
			Engine.Routine r = new Engine.Routine { owner = this, body = (IEnumerator)Engine.Call(this, methodName) };
			Engine.routines.Add(r);
			r.Resume();
		}

		public static void print(object message) { Console.WriteLine(message); }

		internal override Component Clone(GameObject owner)
		{
			MonoBehaviour b = (MonoBehaviour)base.Clone(owner);
			b.awoken = b.started = false;
			return b;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, float> input = new Dictionary<string, float>();
		internal static Dictionary<string, float> lastInput = new Dictionary<string, float>();
		internal static List<GameObject> kept = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static Action[] levels;
		internal static int frame;
		internal static bool building;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float at;

			public void Resume()
			{
				if (!body.MoveNext()) { routines.Remove(this); return; }
				WaitForSeconds w = body.Current as WaitForSeconds;
				at = Time.time + (w == null ? 0.001f : w.seconds);
			}
		}

		/// <summary>A fresh start: empty scene, time 0, no input, no PlayerPrefs; levelBuilders[n] builds level n.</summary>
		public static void Reset(params Action[] levelBuilders)
		{
			objects.Clear(); kept.Clear(); routines.Clear(); input.Clear(); lastInput.Clear(); PlayerPrefs.values.Clear();
			frame = 0;
			levels = levelBuilders;
		}

		internal static void Load(int level)
		{
			objects.RemoveAll(g => !kept.Any(k => g.transform.IsChildOf(k.transform)));
			Application.loadedLevel = level;
			building = true;
			levels[level]();
			building = false;
			foreach (Component c in Object.FindObjectsOfType<Component>())
				Wake(c);
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled) Call(b, "OnEnable");
		}

		internal static void Toggle(GameObject g, bool on)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
			{
				if (on && !b.awoken) Wake(b);
				else if (b.awoken && b.enabled) Call(b, on ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in g.transform.children)
				if (child.gameObject.activeSelf) Toggle(child.gameObject, on);
		}

		/// <summary>Calls a message by name, public or not, on the class or its bases; none is no error.</summary>
		internal static object Call(object target, string name, params object[] args)
		{
			string key = target.GetType() + "." + name + args.Length;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			return m == null ? null : m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static bool Alive(MonoBehaviour b) { return objects.Contains(b.gameObject) && b.gameObject.components.Contains(b); }

		static void Pass(string message)
		{
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (!b.awoken || !b.enabled || !b.gameObject.activeInHierarchy || !Alive(b)) continue;
				if (message != "Start") Call(b, message);
				else if (!b.started) { b.started = true; Call(b, "Start"); }
			}
		}

		/// <summary>One frame: Start for new behaviours, FixedUpdate, the physics step, Update, then coroutines.</summary>
		public static void Step()
		{
			frame++;
			Pass("Start");
			Pass("FixedUpdate");
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
			{
				body.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			// No LateUpdate pass follows here; Unity calls LateUpdate on enabled behaviours after
			// all Update calls.
			Pass("Update");
			foreach (Routine r in routines.ToList())
			{
				if (!Alive(r.owner)) routines.Remove(r);
				else if (Time.time >= r.at - 1e-4f) r.Resume();
			}
			lastInput = new Dictionary<string, float>(input);
		}
	}
}
