// A stand-in for the Unity engine, not Unity's code: objects, components, transforms and the
// player loop, with only the members that src/ and the host (example/) call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object {
		public string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) {
			return o != null && !((o as Component)?.gameObject ?? o).destroyed;
		}

		/// <summary>
		/// This stub takes only a GameObject and removes it at the end of the current Frame, while
		/// Unity's Destroy also takes components and assets and an optional delay.
		/// </summary>
		public static void Destroy(GameObject obj) {
			Engine.doomed.Add(obj);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject copy = Copy(source, null);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is Component component ? (T)(Object)copy.components[source.components.IndexOf(component)] : (T)(Object)copy;
		}

		static GameObject Copy(GameObject source, Transform parent) {
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			copy.components = source.components.Select(c => {
				Component k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				if (k is MonoBehaviour b) b.started = false;
				return k;
			}).ToList();
			copy.transform = (Transform)copy.components[0];
			copy.transform.children = new List<Transform>();
			copy.transform.parentTransform = null;
			copy.transform.parent = parent;
			foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			active = value;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public static GameObject Find(string path) {
			string[] names = path.Split('/');
			foreach (GameObject o in Engine.objects.Where(o => o.name == names[0])) {
				Transform t = o.transform;
				for (int i = 1; i < names.Length && t != null; i++) t = t.FindChild(names[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}

		/// <summary>
		/// A method that no behaviour has is skipped silently here, while Unity's SendMessage by
		/// default logs an error when there is no receiver.
		/// </summary>
		public void SendMessage(string method, object arg = null) {
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) b.Call(method, arg);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) {
			Engine.Step(this, routine);
		}

		internal void Call(string method, object arg = null) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			m?.Invoke(this, m.GetParameters().Length > 0 ? new[] { arg } : null);
		}
	}

	public class Transform : Component {
		Vector3 world;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// localScale and rotation are plain fields here that children do not follow, while in
		/// Unity a child scales and turns with its parent.
		/// </summary>
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			get { return world; }
			set { Move(value - world); }
		}

		void Move(Vector3 offset) {
			world = world + offset;
			foreach (Transform child in children) child.Move(offset);
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				parentTransform?.children.Add(this);
			}
		}

		public Transform FindChild(string name) {
			return children.Find(c => c.gameObject.name == name);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored in this stub, while Unity adds the named component when the script
		/// is added.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	// The stand-in's player loop, run by the host: one Frame() is one frame of 0.02 s x timeScale.
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<GameObject> doomed = new List<GameObject>();
		static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		// The components of type T on objects that are active with all their parents.
		internal static IEnumerable<T> Active<T>() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());
		}

		static List<MonoBehaviour> Live() {
			return Active<MonoBehaviour>().Where(b => b.enabled).ToList();
		}

		/// <summary>
		/// Frames here call only Start, FixedUpdate, Update and LateUpdate; Awake and OnEnable,
		/// which Unity calls, never run.
		/// </summary>
		public static void Frame() {
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Live().Where(b => !b.started)) {
				b.started = true;
				b.Call("Start");
			}
			if (Time.timeScale > 0) foreach (MonoBehaviour b in Live()) b.Call("FixedUpdate");
			foreach (Rigidbody2D body in Active<Rigidbody2D>()) {
				if (body.simulated && !body.isKinematic) body.transform.position = body.transform.position + (Vector3)body.velocity * Time.deltaTime;
			}
			foreach (MonoBehaviour b in Live()) b.Call("Update");
			foreach (var r in routines.ToList()) {
				if (r.owner.gameObject.destroyed) {
					routines.Remove(r);
				} else if (Time.time >= r.at) {
					routines.Remove(r);
					Step(r.owner, r.routine);
				}
			}
			foreach (MonoBehaviour b in Live()) b.Call("LateUpdate");
			foreach (GameObject o in doomed) {
				o.transform.parent = null;
				Remove(o);
			}
			doomed.Clear();
			Input.EndFrame();
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		internal static void Load(string scene) {
			objects.ToList().ForEach(Remove);
			routines.Clear();
			scenes[scene]();
		}

		static void Remove(GameObject o) {
			o.destroyed = true;
			objects.Remove(o);
			foreach (Transform child in o.transform.children) Remove(child.gameObject);
		}

		public static void Quit() {
			foreach (GameObject o in objects.ToList()) o.SendMessage("OnApplicationQuit");
		}
	}
}
