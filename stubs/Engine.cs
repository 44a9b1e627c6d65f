// Stand-in for the Unity engine, not the engine itself: objects, components, prefabs, scenes and
// the frame loop, only as far as the game's scripts and the console start (example/) use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object counts as false, as in the engine.
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public override string ToString() { return name; }

		/// <summary>Copies a prefab with its children; references into the prefab point into the copy.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone((GameObject)original, null, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						object v = f.GetValue(c);
						if (v is Object o && map.ContainsKey(o)) f.SetValue(c, map[o]);
						else if (v is Object[] a)
						{
							Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
							for (int i = 0; i < a.Length; i++) b.SetValue(!(a[i] is null) && map.ContainsKey(a[i]) ? map[a[i]] : a[i], i);
							f.SetValue(c, b);
						}
					}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (GameObject g in Engine.Tree(copy).ToList()) Engine.Send(g, "Awake");
			return copy;
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			map[source] = copy;
			copy.components.Clear();
			foreach (Component c in source.components)
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				map[c] = k;
				copy.components.Add(k);
			}
			copy.transform = (Transform)map[source.transform];
			copy.transform.children = new List<Transform>();
			copy.transform.parent = null;
			if (!(parent is null)) copy.transform.SetParent(parent);
			foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Only a GameObject can be passed here; a component throws InvalidCastException, while
		/// Unity's Destroy also removes single components.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) { Engine.destroys.Add(((GameObject)obj, Time.time + t)); }

		public static void DontDestroyOnLoad(Object target)
		{
			foreach (GameObject g in Engine.Tree((GameObject)target)) g.kept = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, kept;

		/// <summary>A new object joins the scene; the host takes prefabs out with Engine.Prefab.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes here; OnEnable and OnDisable are not called as in Unity.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component
		{
			// Awake is not called here. In Unity, AddComponent on an active object runs Awake at
			// once; here Awake comes from LoadScene or Instantiate.
			var c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public enum Space { Self }

	/// <summary>Position is kept as an offset from the parent; rotation is each object's own.</summary>
	public class Transform : Component
	{
		public Transform parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Vector3 position
		{
			// World position is the parent's position plus the offset, ignoring the parent's
			// rotation and scale, and a child's rotation is not combined with its parent's, unlike
			// Unity.
			get { return parent is null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent is null ? value : value - parent.position; }
		}

		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }

		public void SetParent(Transform p)
		{
			// The transform stays in its old parent's children and keeps its local offset, so its
			// world position moves; Unity's SetParent detaches it from the old parent and keeps
			// the world position.
			parent = p;
			p.children.Add(this);
		}

		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { rotation = rotation * Quaternion.Euler(x, y, z); }

		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }

		public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }

		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>The host's side: scenes, prefabs and frames, 60 a second.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		internal static List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<(GameObject target, float at)> destroys = new List<(GameObject, float)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static int scene = -1;
		internal static int? pendingScene;

		/// <summary>Forgets every object, timer and input: a fresh start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList()) Kill(g);
			routines.Clear(); invokes.Clear(); destroys.Clear(); touching.Clear(); scenes.Clear();
			scene = -1;
			pendingScene = null;
			Time.time = 0f;
			Random.generator = new System.Random(0);
			Input.Reset();
		}

		/// <summary>Takes a built object and its children out of the scene; its behaviours never run.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject g in Tree(go)) objects.Remove(g);
			return go;
		}

		public static void LoadScene(int n)
		{
			foreach (GameObject g in objects.Where(g => !g.kept).ToList()) Kill(g);
			pendingScene = null;
			scene = n;
			var before = new HashSet<GameObject>(objects);
			scenes[n]();
			foreach (GameObject g in objects.Where(g => !before.Contains(g)).ToList()) Send(g, "Awake");
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds * 60f); i++) Frame();
		}

		public static void Frame()
		{
			Input.NextFrame();
			List<MonoBehaviour> live = Behaviours().ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started && Alive(b))) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in live.Where(b => b.started && Alive(b))) Call(b, "Update");
			foreach (MonoBehaviour b in live.Where(b => b.started && Alive(b))) Call(b, "OnGUI");
			foreach (var r in routines.ToList().Where(e => e.at <= Time.time))
			{
				routines.Remove(r);
				if (r.owner) Step(r.owner, r.routine);
			}
			foreach (var i in invokes.ToList().Where(e => e.at <= Time.time))
			{
				invokes.Remove(i);
				if (i.owner) Call(i.owner, i.method);
			}
			foreach (Rigidbody rb in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				rb.transform.position += rb.velocity * Time.deltaTime;
				// No gravity is applied, unlike a Unity Rigidbody with gravity on.
				rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * (Time.deltaTime * 57.29578f)) * rb.transform.rotation;
			}
			Triggers();
			foreach (var d in destroys.ToList().Where(e => e.at <= Time.time))
			{
				destroys.Remove(d);
				Kill(d.target);
			}
			Time.time += Time.deltaTime;
			if (pendingScene.HasValue) LoadScene(pendingScene.Value);
		}

		// Colliders are boxes compared on x and z; a pair that begins to overlap tells both objects.
		static void Triggers()
		{
			Collider[] cs = Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Length; i++)
				for (int j = i + 1; j < cs.Length; j++)
				{
					Vector3 a = cs[i].transform.position, b = cs[j].transform.position;
					// Boxes are compared on x and z only, with no Rigidbody or trigger flag
					// needed, and no exit or stay messages follow, unlike Unity.
					if (Math.Abs(a.x - b.x) * 2f >= cs[i].size.x + cs[j].size.x || Math.Abs(a.z - b.z) * 2f >= cs[i].size.z + cs[j].size.z) continue;
					now.Add((cs[i], cs[j]));
					if (touching.Contains((cs[i], cs[j]))) continue;
					Send(cs[i].gameObject, "OnTriggerEnter", cs[j]);
					Send(cs[j].gameObject, "OnTriggerEnter", cs[i]);
				}
			touching = now;
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			return new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>();
		}

		static bool Alive(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		static void Kill(GameObject go)
		{
			if (!(go.transform.parent is null)) go.transform.parent.children.Remove(go.transform);
			foreach (GameObject g in Tree(go).ToList())
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				objects.Remove(g);
			}
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
		}

		internal static void Send(GameObject g, string method, params object[] args)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, method, args);
		}

		static void Call(MonoBehaviour b, string method, params object[] args)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}
}
