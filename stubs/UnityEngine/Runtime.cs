// Stand-in for the Unity engine (UnityEngine): values, time, input, screen, application, PlayerPrefs, resources,
// sound, animators, particles and the camera, as far as the game's scripts and the host call them. A sound that
// plays prints `sound: NAME` while the listener's volume is above 0; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2 (0, 0); } }

		public static Vector2 right { get { return new Vector2 (1, 0); } }

		public static Vector2 up { get { return new Vector2 (0, 1); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y); } }

		public static Vector2 operator - (Vector2 a, Vector2 b) {
			return new Vector2 (a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator * (Vector2 a, float d) {
			return new Vector2 (a.x * d, a.y * d);
		}

		public static Vector2 Lerp (Vector2 a, Vector2 b, float t) {
			return new Vector2 (Mathf.Lerp (a.x, b.x, t), Mathf.Lerp (a.y, b.y, t));
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return new Vector3 (Mathf.Lerp (a.x, b.x, t), Mathf.Lerp (a.y, b.y, t), Mathf.Lerp (a.z, b.z, t));
		}
	}

	public struct Quaternion {
		/// <summary>
		/// Unity's identity is the rotation (0, 0, 0, 1), while this stub's struct has no
		/// components and returns a bare default.
		/// </summary>
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color (0, 0, 0); } }
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {
		public static float Abs (float f) {
			return Math.Abs (f);
		}

		public static int Abs (int i) {
			return Math.Abs (i);
		}

		public static int Min (int a, int b) {
			return Math.Min (a, b);
		}

		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Clamp (t, 0, 1);
		}

		public static float Clamp (float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}

		public static float Ceil (float f) {
			return (float)Math.Ceiling (f);
		}

		public static float Floor (float f) {
			return (float)Math.Floor (f);
		}

		public static float Sign (float f) {
			return f >= 0 ? 1 : -1;
		}
	}

	public static class Random {
		static readonly System.Random generator = new System.Random ();

		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	// A fixed 1/60 s a frame.
	public static class Time {
		public static int frameCount;

		public static float deltaTime { get { return 1 / 60f; } }

		public static float time { get { return frameCount / 60f; } }
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	public enum KeyCode {
		Escape
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		internal static bool held, up, escape;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		/// <summary>
		/// The button argument is ignored in this stub, so one held flag answers for every button,
		/// whereas Unity reports each mouse button separately.
		/// </summary>
		public static bool GetMouseButton (int button) {
			return held;
		}

		public static bool GetMouseButtonUp (int button) {
			return up;
		}

		/// <summary>
		/// The key argument is ignored here, unlike Unity, so the one escape flag answers for any
		/// key asked about.
		/// </summary>
		public static bool GetKeyDown (KeyCode key) {
			return escape;
		}
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Screen {
		public static int width = 1080, height = 1920, sleepTimeout;
	}

	public class AsyncOperation {
		public float progress;
		internal int scene;

		// The progress rises over four frames, then the scene loads at the end of that frame.
		internal void Tick () {
			progress += 0.25f;
			if (progress >= 1) {
				Engine.loading.Remove (this);
				Engine.sceneToLoad = scene;
			}
		}
	}

	public static class Application {
		public static int targetFrameRate;

		/// <summary>
		/// Only logs the URL in this stub, where Unity opens it.
		/// </summary>
		public static void OpenURL (string url) {
			Debug.Log ("open url: " + url);
		}

		public static AsyncOperation LoadLevelAsync (int index) {
			AsyncOperation op = new AsyncOperation { scene = index };
			Engine.loading.Add (op);
			return op;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	// In memory, written through to the host's file, a line a key: key<TAB>int|string<TAB>value.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		static string path;

		public static int GetInt (string key, int defaultValue = 0) {
			return values.TryGetValue (key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "") {
			return values.TryGetValue (key, out object v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey (string key) {
			return values.ContainsKey (key);
		}

		public static void SetInt (string key, int value) {
			values [key] = value;
			Save ();
		}

		public static void SetString (string key, string value) {
			values [key] = value;
			Save ();
		}

		static void Save () {
			if (path != null) {
				File.WriteAllLines (path, values.Select (p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
			}
		}

		// Empties the prefs, then reads the file when one is named; later changes are written to it.
		public static void Load (string file) {
			values.Clear ();
			path = file;
			if (file != null && File.Exists (file)) {
				foreach (string[] f in File.ReadAllLines (file).Select (l => l.Split ('\t', 3))) {
					values [f [0]] = f [1] == "int" ? (object)int.Parse (f [2]) : f [2];
				}
			}
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		// The TextAsset of Resources/NAME.txt beside the program, null when there is none.
		public static Object Load (string path) {
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists (file) ? new TextAsset { name = path, text = File.ReadAllText (file) } : null;
		}
	}

	public class Font : Object {
	}

	public class AudioClip : Object {
		public float length;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1;
		public bool ignoreListenerPause;

		public void PlayOneShot (AudioClip clip) {
			if (clip != null && AudioListener.volume > 0) {
				Debug.Log ("sound: " + clip.name);
			}
		}

		public void Play () {
			PlayOneShot (clip);
		}

		/// <summary>
		/// An empty body in this stub, while Unity's Pause pauses the clip that is playing.
		/// </summary>
		public void Pause () {
		}
	}

	// A store of parameters: a bool never set is false; the last trigger is kept.
	public class Animator : Behaviour {
		internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		internal string trigger;

		public void SetTrigger (string name) {
			trigger = name;
		}

		public void SetBool (string name, bool value) {
			bools [name] = value;
		}

		public bool GetBool (string name) {
			return bools.TryGetValue (name, out bool value) && value;
		}
	}

	// Plays when it wakes, as a burst does.
	public class ParticleSystem : Component {
		void Awake () {
			Play ();
		}

		public void Play () {
			Debug.Log ("particles: " + gameObject.name);
		}
	}

	public class CanvasGroup : Component {
		public float alpha = 1;
		public bool blocksRaycasts = true;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag ("MainCamera");
				return go == null ? null : go.GetComponent<Camera> ();
			}
		}

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			float width = orthographicSize * Screen.width / Screen.height;
			return new Vector3 (transform.position.x + (p.x * 2 / Screen.width - 1) * width, transform.position.y + (p.y * 2 / Screen.height - 1) * orthographicSize, p.z);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// The scene is built at the end of the frame.
		public static void LoadScene (string name) {
			Engine.sceneToLoad = Array.FindIndex (Engine.scenes, s => s.name == name);
		}
	}
}

namespace UnityEngine.Audio {
	public class AudioMixer : Object {
	}
}
