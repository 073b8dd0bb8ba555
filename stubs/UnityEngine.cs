// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which is not
// rebuilt here: only the members that the game's scripts call, and the few that the start needs to play
// the engine's part (Engine.Frame, Engine.Prefab, Input.Press, SceneManager.Register, Application.Quit).
// No rendering, no sound, no physics beyond hit tests on boxes one unit wide.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	// The engine's loop, run by the host: the scene's objects, frames, Invoke and coroutines.
	public static class Engine {
		internal static readonly List<GameObject> scene = new List<GameObject> ();
		static readonly List<GameObject> toDestroy = new List<GameObject> ();
		static readonly List<Timer> timers = new List<Timer> ();
		static double time;
		static long order;

		class Timer {
			public double due;
			public long order;
			public MonoBehaviour owner;
			public Action run;
		}

		// A prefab: an object outside the scene, for Object.Instantiate to copy.
		public static GameObject Prefab (string name) {
			return new GameObject (name, false);
		}

		// One frame of that many seconds: Start, Update, what Invoke and coroutines wait for, then the
		// objects destroyed and the scene loaded in it.
		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			List<MonoBehaviour> live = scene.Where (go => go.activeSelf).SelectMany (go => go.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (MonoBehaviour b in live) {
				if (!b.started && IsLive (b)) {
					b.started = true;
					Send (b, "Start");
				}
			}
			foreach (MonoBehaviour b in live) {
				if (b.started && IsLive (b)) Send (b, "Update");
			}
			List<Timer> due = timers.Where (t => t.due <= time).OrderBy (t => t.due).ThenBy (t => t.order).ToList ();
			foreach (Timer t in due) {
				if (timers.Remove (t)) Call (t.run);
			}
			while (toDestroy.Count > 0) {
				GameObject go = toDestroy [0];
				toDestroy.RemoveAt (0);
				Unload (go);
			}
			SceneManagement.SceneManager.LoadPending ();
			Input.EndFrame ();
		}

		static bool IsLive (MonoBehaviour b) {
			return b.enabled && b.gameObject.activeSelf && !b.gameObject.destroyed;
		}

		internal static void Destroy (GameObject go) {
			toDestroy.Add (go);
		}

		// Takes every object out of the scene, as unloading it does.
		internal static void Clear () {
			foreach (GameObject go in scene.ToList ()) Unload (go);
		}

		static void Unload (GameObject go) {
			if (go.destroyed || !go.inScene) return;
			go.destroyed = true;
			scene.Remove (go);
			timers.RemoveAll (t => t.owner.gameObject == go);
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ()) {
				if (b.awake) Send (b, "OnDestroy");
			}
		}

		// Awake for the behaviours of an active scene object that have not had it.
		internal static void Wake (GameObject go) {
			if (!go.inScene || !go.activeSelf) return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToList ()) {
				if (!b.awake) {
					b.awake = true;
					Send (b, "Awake");
				}
			}
		}

		internal static void Schedule (MonoBehaviour owner, float seconds, Action run) {
			timers.Add (new Timer { due = time + seconds, order = order++, owner = owner, run = run });
		}

		// Runs a coroutine to its next yield, and again once the WaitForSeconds it yields has passed.
		internal static void Step (MonoBehaviour owner, IEnumerator routine) {
			if (!routine.MoveNext ()) return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			Schedule (owner, wait != null ? wait.seconds : 0, () => Step (owner, routine));
		}

		// A message or Invoke target: a method of that name without parameters, private ones too.
		internal static MethodInfo Method (Type type, string name) {
			return type.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		}

		static void Send (MonoBehaviour b, string message) {
			MethodInfo method = Method (b.GetType (), message);
			if (method != null) Call (() => method.Invoke (b, null));
		}

		// An exception in a script is reported and the frame goes on, as in the engine.
		static void Call (Action run) {
			try {
				run ();
			} catch (Exception e) {
				Console.Error.WriteLine (e is TargetInvocationException ? e.InnerException : e);
			}
		}

		internal static T HitBox<T> (Vector3 point) where T : Behaviour {
			foreach (GameObject go in scene) {
				T box = go.activeSelf ? go.GetComponent<T> () : null;
				Vector3 p = go.transform.position;
				if (box != null && box.enabled && Math.Abs (point.x - p.x) <= 0.5f && Math.Abs (point.y - p.y) <= 0.5f) return box;
			}
			return null;
		}
	}

	public class Object {
		public virtual string name { get; set; }

		public static GameObject Instantiate (GameObject original) {
			return original.Clone ();
		}

		// Takes the object out of the scene at the end of the frame.
		public static void Destroy (GameObject obj) {
			Engine.Destroy (obj);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal readonly bool inScene;
		internal bool destroyed;

		public bool activeSelf { get; private set; }

		public GameObject (string name) : this (name, true) {
		}

		internal GameObject (string name, bool inScene) {
			this.name = name;
			this.inScene = inScene;
			activeSelf = true;
			transform = AddComponent<Transform> ();
			if (inScene) Engine.scene.Add (this);
		}

		public void SetActive (bool value) {
			activeSelf = value;
			Engine.Wake (this);
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type) {
			Component component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			Engine.Wake (this);
			return component;
		}

		// The active scene objects with that tag.
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.scene.Where (go => go.activeSelf && go.tag == tag).ToArray ();
		}

		// The first active scene object of that name, or null.
		public static GameObject Find (string name) {
			return Engine.scene.FirstOrDefault (go => go.activeSelf && go.name == name);
		}

		internal GameObject Clone () {
			GameObject copy = new GameObject (name + "(Clone)");
			copy.tag = tag;
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			foreach (Component c in components) {
				if (c != transform) copy.components.Add (c.CopyTo (copy));
			}
			Engine.Wake (copy);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}

		// A copy with the same field values, on another object.
		internal Component CopyTo (GameObject owner) {
			Component copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			MonoBehaviour b = copy as MonoBehaviour;
			if (b != null) b.awake = b.started = false;
			return copy;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.Euler (0, 0, 0);

		// Turns the object in place by that angle about the axis; the turn is kept as Euler angles.
		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			float length = (float)Math.Sqrt (axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			Vector3 e = rotation.eulerAngles;
			rotation = Quaternion.Euler (e.x + axis.x / length * angle, e.y + axis.y / length * angle, e.z + axis.z / length * angle);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;

		// Calls the method of that name after that many seconds of scaled time.
		public void Invoke (string methodName, float time) {
			MethodInfo method = Engine.Method (GetType (), methodName);
			if (method == null) {
				Console.Error.WriteLine ("Invoke: " + GetType ().Name + " has no method " + methodName + "; not called");
				return;
			}
			Engine.Schedule (this, time, () => method.Invoke (this, null));
		}

		public void StartCoroutine (IEnumerator routine) {
			Engine.Step (this, routine);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		// At 0 Invoke, coroutines and movement stand still.
		public static float timeScale = 1;

		public static float deltaTime { get; internal set; }
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();

		// From min up to, not including, max.
		public static int Range (int min, int max) {
			return random.Next (min, max);
		}

		// From min up to and including max.
		public static float Range (float min, float max) {
			return min + (max - min) * (float)(random.Next () / (double)(int.MaxValue - 1));
		}
	}

	public static class Application {
		public static bool isMobilePlatform;

		// Ends the play: every scene object is unloaded.
		public static void Quit () {
			Engine.Clear ();
		}
	}

	public enum TouchPhase { Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static bool pressed;

		public static Vector3 mousePosition { get; private set; }

		public static int touchCount {
			get { return pressed && Application.isMobilePlatform ? 1 : 0; }
		}

		public static bool GetMouseButtonDown (int button) {
			return pressed && button == 0;
		}

		public static Touch GetTouch (int index) {
			return new Touch { position = mousePosition, phase = TouchPhase.Ended };
		}

		// A press of the mouse at that point for the next frame; on a mobile platform also a touch
		// that ends in that frame.
		public static void Press (Vector3 point) {
			pressed = true;
			mousePosition = point;
		}

		internal static void EndFrame () {
			pressed = false;
		}
	}

	// The screen maps one to one onto world x and y.
	public class Camera {
		public static readonly Camera main = new Camera ();

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			return position;
		}

		public Ray ScreenPointToRay (Vector3 position) {
			return new Ray { origin = position };
		}
	}

	// A ray into the screen from origin.
	public struct Ray {
		public Vector3 origin;
	}

	public class Collider : Behaviour {
	}

	public class BoxCollider : Collider {
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		public static bool Raycast (Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit { collider = Engine.HitBox<BoxCollider> (ray.origin) };
			return hitInfo.collider != null;
		}
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
	}

	public struct RaycastHit2D {
		public Collider2D collider;

		public static implicit operator bool (RaycastHit2D hit) {
			return hit.collider != null;
		}
	}

	public static class Physics2D {
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction) {
			return new RaycastHit2D { collider = Engine.HitBox<BoxCollider2D> (origin) };
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2 (0, 0); }
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3 (0, 0, 0); }
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
			float distance = (float)Math.Sqrt (dx * dx + dy * dy + dz * dz);
			if (distance <= maxDistanceDelta || distance == 0) return target;
			float f = maxDistanceDelta / distance;
			return new Vector3 (current.x + dx * f, current.y + dy * f, current.z + dz * f);
		}

		// Positions that lie closer than 0.00001 are equal.
		public static bool operator == (Vector3 a, Vector3 b) {
			float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
			return dx * dx + dy * dy + dz * dz < 1e-10f;
		}

		public static bool operator != (Vector3 a, Vector3 b) {
			return !(a == b);
		}

		public override bool Equals (object other) {
			return other is Vector3 && this == (Vector3)other;
		}

		public override int GetHashCode () {
			return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode ();
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	// A rotation kept as its Euler angles, each from 0 up to 360.
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3 (Wrap (x), Wrap (y), Wrap (z)) };
		}

		static float Wrap (float angle) {
			return (angle % 360 + 360) % 360;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color (1, 1, 1, 1); }
		}
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c) {
			return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public class Material : Object {
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	// Plays until stopped: a placeholder clip has no length.
	public class AudioSource : Behaviour {
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public class MeshRenderer : Behaviour {
		public Material material;
	}

	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}

	public class Toggle : Behaviour {
		public bool isOn;
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static string toLoad;

		// The host names the code that builds a scene's objects.
		public static void Register (string sceneName, Action build) {
			scenes [sceneName] = build;
		}

		// At the end of the frame every scene object is unloaded and the named scene is built again.
		public static void LoadScene (string sceneName) {
			toLoad = sceneName;
		}

		internal static void LoadPending () {
			if (toLoad == null) return;
			Action build = scenes [toLoad];
			toLoad = null;
			Engine.Clear ();
			build ();
		}
	}
}
