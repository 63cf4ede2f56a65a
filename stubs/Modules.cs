// A stand-in for the Unity engine, not Unity's code: physics, animation, sound, camera, input,
// saves, scenes and UI events, with only the members that src/ and the host (example/) call.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	// No gravity and no collision response: contacts come from the host.
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;
		public bool simulated = true;
		public float gravityScale = 1;

		// With a mass of 1, a force acts for one physics step of 0.02 s.
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
			velocity = (Vector3)velocity + (Vector3)force * (mode == ForceMode2D.Impulse ? 1 : 0.02f);
		}
	}

	public class Collider2D : Behaviour { }

	public class CapsuleCollider2D : Collider2D { }

	public class Collision2D {
		public GameObject gameObject;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		// Each collider is a circle of radius 0.5 around its object's position.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {
			float length = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y), nearest = float.MaxValue;
			RaycastHit2D hit = new RaycastHit2D();
			foreach (Collider2D c in Engine.Active<Collider2D>().Where(c => c.enabled)) {
				float dx = c.transform.position.x - origin.x, dy = c.transform.position.y - origin.y;
				float along = (dx * direction.x + dy * direction.y) / length, half = 0.25f - (dx * dx + dy * dy - along * along);
				if (half < 0) continue;
				float enter = System.Math.Max(0, along - (float)System.Math.Sqrt(half));
				if (along + System.Math.Sqrt(half) >= 0 && enter <= distance && enter < nearest) {
					nearest = enter;
					hit.collider = c;
				}
			}
			return hit;
		}
	}

	// A trigger reads true until it is reset.
	public class Animator : Behaviour {
		public Dictionary<string, bool> parameters = new Dictionary<string, bool>();

		public void SetTrigger(string name) {
			parameters[name] = true;
		}

		public void ResetTrigger(string name) {
			parameters[name] = false;
		}

		public void SetBool(string name, bool value) {
			parameters[name] = value;
		}

		public bool GetBool(string name) {
			return parameters.TryGetValue(name, out bool value) && value;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}
	}

	// The screen is 1280 x 720.
	public class Camera : Behaviour {
		public float orthographicSize;

		public static Camera main {
			get { return Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 point) {
			Vector3 at = transform.position;
			return new Vector3(at.x + (point.x - 640) / 360 * orthographicSize, at.y + (point.y - 360) / 360 * orthographicSize, at.z + point.z);
		}
	}

	public enum KeyCode { Space }

	public enum TouchPhase { Began }

	public struct Touch {
		public TouchPhase phase;
	}

	// A key down, a key up and a tap last one frame.
	public static class Input {
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static bool tapped;
		public static Vector3 mousePosition;

		public static int touchCount { get { return tapped ? 1 : 0; } }

		public static bool GetKey(string key) {
			return held.Contains(key);
		}

		public static bool GetKeyDown(string key) {
			return down.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return down.Contains(key.ToString().ToLower());
		}

		public static bool GetKeyUp(string key) {
			return up.Contains(key);
		}

		public static Touch GetTouch(int index) {
			return new Touch { phase = TouchPhase.Began };
		}

		public static void Press(string key) {
			held.Add(key);
			down.Add(key);
		}

		public static void Release(string key) {
			held.Remove(key);
			up.Add(key);
		}

		public static void Tap(Vector3 point) {
			tapped = true;
			mousePosition = point;
		}

		internal static void EndFrame() {
			down.Clear();
			up.Clear();
			tapped = false;
		}
	}

	// Kept in a plain file in the working directory, so that what a run saves is there at the next.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		public static void SetInt(string key, int value) {
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value) {
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key) {
			return prefs.TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : 0;
		}

		public static float GetFloat(string key) {
			return prefs.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0;
		}

		public static void DeleteAll() {
			prefs.Clear();
			Save();
		}

		static void Set(string key, string value) {
			prefs[key] = value;
			Save();
		}

		static void Save() {
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// Scenes are not files: every object of the current scene is destroyed, then the host's
	// builder for that name runs.
	public static class SceneManager {
		public static void LoadScene(string name) {
			Engine.Load(name);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp(PointerEventData eventData);
	}
}

// The ads service: nothing in src/ calls it (Monetize has empty bodies), so this empty namespace,
// which lets `using UnityEngine.Advertisements;` compile, is its whole stand-in.
namespace UnityEngine.Advertisements { }
