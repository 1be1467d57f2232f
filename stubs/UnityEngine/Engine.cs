// Stand-in for the Unity engine (UnityEngine): objects, components, frames, coroutines, scenes and input, so
// that the game's scripts run on this machine. It draws nothing. Engine is the driver that the host and the
// tests call: one frame at a time, the pointer, keys and touches of the next frame, the scenes, a fresh start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object equals null and is false, as in Unity.
		public static implicit operator bool (Object o) {
			return !(o is null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b) {
			return a ? ReferenceEquals (a, b) : !b;
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static T Instantiate<T> (T original) where T : Object {
			return (T)(Object)Engine.Clone ((GameObject)(Object)original);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			T copy = Instantiate (original);
			((GameObject)(Object)copy).transform.position = position;
			return copy;
		}

		public static void Destroy (Object obj, float t = 0) {
			// Only whole GameObjects can be destroyed here, at the end of the first frame whose
			// time reaches the delay; Unity's Destroy also takes a single component and removes
			// just that, where this cast would throw.
			Engine.doomed.Add (((GameObject)obj, Time.time + t));
		}

		public static void DestroyImmediate (Object obj) {
			Engine.DestroyNow ((GameObject)obj);
		}

		public static void DontDestroyOnLoad (Object obj) {
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.kept = true;
		}

		public static T FindObjectOfType<T> () where T : Object {
			return Engine.objects.Where (o => o.inScene && o.activeInHierarchy).SelectMany (o => o.components).OfType<T> ().FirstOrDefault ();
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool active = true, prefab, kept;

		public GameObject (string name = "New Game Object") {
			this.name = name;
			// Every object gets a RectTransform here, so casting any transform to RectTransform
			// works; in Unity a new GameObject has a plain Transform.
			transform = new RectTransform { gameObject = this };
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		// Objects under a prefab that the host made stay out of the scene: they never run and are never found.
		internal bool inScene { get { return transform.parent == null ? !prefab : transform.parent.gameObject.inScene; } }

		/// <summary>
		/// Activation only runs Awake on components not yet woken; Unity also calls OnEnable on
		/// activation and OnDisable on deactivation, which this stub never calls.
		/// </summary>
		public void SetActive (bool value) {
			active = value;
			if (value && inScene && activeInHierarchy) {
				foreach (Component c in GetComponentsInChildren<Component> ()) {
					c.Wake ();
				}
			}
		}

		public T AddComponent<T> () where T : Component, new () {
			T c = new T { gameObject = this };
			components.Add (c);
			if (inScene && activeInHierarchy) {
				c.Wake ();
			}
			return c;
		}

		// Only components and interfaces can be asked for; anything else throws, as in Unity.
		public T GetComponent<T> () {
			if (!typeof (Component).IsAssignableFrom (typeof (T)) && !typeof (T).IsInterface) {
				throw new ArgumentException ("GetComponent requires that the requested component '" + typeof (T).Name + "' derives from MonoBehaviour or Component or is an interface.");
			}
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> () {
			return GetComponentsInChildren<T> ().FirstOrDefault ();
		}

		// The object first, then its children in order, skipping inactive ones.
		public T[] GetComponentsInChildren<T> () {
			if (!activeInHierarchy) {
				return new T[0];
			}
			return components.OfType<T> ().Concat (transform.children.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		/// <summary>
		/// An unknown tag simply finds nothing here; Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.objects.FirstOrDefault (o => o.tag == tag && o.inScene && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awake, started;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () {
			return gameObject.GetComponentInChildren<T> ();
		}

		public T[] GetComponentsInChildren<T> () {
			return gameObject.GetComponentsInChildren<T> ();
		}

		// Calls a method of the script by name, private ones too, as the engine does; an exception is logged.
		internal object Call (string method, params object[] args) {
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.GetTypeArray (args), null);
			try {
				return m == null ? null : m.Invoke (this, args);
			} catch (TargetInvocationException e) {
				Debug.Log (e.InnerException);
				return null;
			}
		}

		internal void Wake () {
			if (!awake) {
				awake = true;
				Call ("Awake");
			}
		}

		public override string ToString () {
			return gameObject.name + " (" + GetType ().Name + ")";
		}

		internal Component Copy () {
			return (Component)MemberwiseClone ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		internal List<Transform> children = new List<Transform> ();

		public Transform parent { get; private set; }

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children [index];
		}

		/// <summary>
		/// worldPositionStays is ignored: there is a single position and nothing is recomputed,
		/// unlike Unity, which changes the local position to keep the world one.
		/// </summary>
		public void SetParent (Transform p, bool worldPositionStays = true) {
			if (parent != null) {
				parent.children.Remove (this);
			}
			parent = p;
			if (p != null) {
				p.children.Add (this);
			}
		}
	}

	public class RectTransform : Transform {
		public Rect rect;
		public Vector2 anchoredPosition;
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) {
			if (GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) {
				Debug.Log ("Trying to Invoke method: " + GetType ().Name + "." + methodName + " couldn't be called.");
				return;
			}
			Engine.routines.Add (new Engine.Routine { owner = this, name = methodName, invoke = true, wakeAt = Time.time + time });
		}

		public void CancelInvoke (string methodName) {
			Engine.routines.RemoveAll (r => ReferenceEquals (r.owner, this) && r.invoke && r.name == methodName);
		}

		public void StartCoroutine (IEnumerator routine) {
			Engine.Routine r = new Engine.Routine { owner = this, steps = routine };
			Engine.routines.Add (r);
			r.Step ();
		}

		public void StartCoroutine (string methodName, object value = null) {
			Engine.Routine r = new Engine.Routine { owner = this, name = methodName, steps = (IEnumerator)(value == null ? Call (methodName) : Call (methodName, value)) };
			Engine.routines.Add (r);
			r.Step ();
		}

		// Stops only the coroutines started by that name, as in Unity.
		public void StopCoroutine (string methodName) {
			Engine.routines.RemoveAll (r => ReferenceEquals (r.owner, this) && !r.invoke && r.name == methodName);
		}

		public static void print (object message) {
			Debug.Log (message);
		}
	}

	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public string name;
			public bool invoke, endOfFrame;
			public IEnumerator steps;
			public float wakeAt;
			public int frame;

			public void Step () {
				frame = Time.frameCount;
				if (invoke) {
					routines.Remove (this);
					owner.Call (name);
					return;
				}
				bool more;
				try {
					more = steps.MoveNext ();
				} catch (Exception e) {
					Debug.Log (e);
					more = false;
				}
				if (!more) {
					routines.Remove (this);
					return;
				}
				endOfFrame = steps.Current is WaitForEndOfFrame;
				wakeAt = steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			}
		}

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Routine> routines = new List<Routine> ();
		internal static readonly List<(GameObject obj, float time)> doomed = new List<(GameObject, float)> ();
		internal static readonly List<AsyncOperation> loading = new List<AsyncOperation> ();
		internal static int sceneToLoad = -1;

		// The scenes by build index, each with the code that builds it.
		public static (string name, Action build)[] scenes;
		public static string scene;

		/// <summary>
		/// Of the per-frame messages only Start and Update are sent; Unity also sends LateUpdate,
		/// FixedUpdate and others, which scripts here never receive.
		/// </summary>
		public static void Frame () {
			Time.frameCount++;
			foreach (AsyncOperation op in loading.ToArray ()) {
				op.Tick ();
			}
			MonoBehaviour[] live = objects.ToArray ().SelectMany (o => o.components.ToArray ()).OfType<MonoBehaviour> ().ToArray ();
			foreach (MonoBehaviour b in live) {
				if (!b.started && Runs (b)) {
					b.started = true;
					b.Call ("Start");
				}
			}
			foreach (MonoBehaviour b in live) {
				if (b.started && Runs (b)) {
					b.Call ("Update");
				}
			}
			foreach (Routine r in routines.ToArray ()) {
				if (!r.endOfFrame && r.frame < Time.frameCount && Time.time >= r.wakeAt && routines.Contains (r)) {
					r.Step ();
				}
			}
			foreach (Routine r in routines.Where (r => r.endOfFrame).ToArray ()) {
				if (routines.Contains (r)) {
					r.Step ();
				}
			}
			foreach (var d in doomed.Where (d => d.time <= Time.time).ToArray ()) {
				doomed.Remove (d);
				DestroyNow (d.obj);
			}
			if (sceneToLoad >= 0) {
				int index = sceneToLoad;
				sceneToLoad = -1;
				Load (index);
			}
			Input.up = false;
			Input.escape = false;
			Input.touches = new Touch[0];
		}

		static bool Runs (MonoBehaviour b) {
			return !b.destroyed && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;
		}

		// Every object that DontDestroyOnLoad does not keep goes, then the scene is built.
		public static void Load (int index) {
			foreach (GameObject go in objects.ToArray ()) {
				if (go.transform.parent == null && !go.kept) {
					DestroyNow (go);
				}
			}
			scene = scenes [index].name;
			scenes [index].build ();
		}

		public static GameObject Prefab (string name) {
			return new GameObject (name) { prefab = true };
		}

		// The pointer of the next frames: held or not, where; letting go makes GetMouseButtonUp true for one frame.
		public static void Pointer (bool held, Vector2 at) {
			Input.up = Input.held && !held;
			Input.held = held;
			Input.mousePosition = new Vector3 (at.x, at.y, 0);
		}

		public static void Escape () {
			Input.escape = true;
		}

		public static void Touch (TouchPhase phase, Vector2 at) {
			Input.touches = new[] { new Touch { phase = phase, position = at } };
		}

		// Starts afresh: all objects gone, PlayerPrefs emptied, the clock at zero.
		public static void Reset () {
			foreach (GameObject go in objects.ToArray ()) {
				DestroyNow (go);
			}
			routines.Clear ();
			doomed.Clear ();
			loading.Clear ();
			sceneToLoad = -1;
			Time.frameCount = 0;
			Input.held = Input.up = Input.escape = false;
			Input.touches = new Touch[0];
			AudioListener.volume = 1;
			PlayerPrefs.Load (null);
		}

		internal static void DestroyNow (GameObject go) {
			if (go.destroyed) {
				return;
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				DestroyNow (child.gameObject);
			}
			foreach (Component c in go.components) {
				if (c is MonoBehaviour && c.awake) {
					c.Call ("OnDestroy");
				}
				c.destroyed = true;
			}
			go.transform.SetParent (null);
			go.destroyed = true;
			objects.Remove (go);
			routines.RemoveAll (r => ReferenceEquals (r.owner.gameObject, go));
		}

		// A copy of the object, its children and its components with their field values; references within
		// the copied objects, and button listeners on them, point at the copies.
		internal static GameObject Clone (GameObject original) {
			Dictionary<object, object> map = new Dictionary<object, object> ();
			GameObject copy = Copy (original, map);
			foreach (Component k in Descendants (copy).SelectMany (o => o.components)) {
				Remap (k, map);
			}
			foreach (Component k in Descendants (copy).SelectMany (o => o.components)) {
				if (k.gameObject.activeInHierarchy) {
					k.Wake ();
				}
			}
			return copy;
		}

		static GameObject Copy (GameObject original, Dictionary<object, object> map) {
			GameObject copy = new GameObject (original.name) { tag = original.tag, active = original.active };
			copy.transform.position = original.transform.position;
			copy.transform.localScale = original.transform.localScale;
			map [original] = copy;
			map [original.transform] = copy.transform;
			foreach (Component c in original.components) {
				// Every field is copied, private and unserialized ones too, and listeners added in
				// code come along to the copy; Unity's Instantiate copies only serialized fields
				// and drops listeners added at run time.
				Component k = c.Copy ();
				k.gameObject = copy;
				k.awake = k.started = false;
				map [c] = k;
				copy.components.Add (k);
			}
			foreach (Transform child in original.transform.children) {
				Copy (child.gameObject, map).transform.SetParent (copy.transform);
			}
			return copy;
		}

		static IEnumerable<GameObject> Descendants (GameObject go) {
			return new[] { go }.Concat (go.transform.children.SelectMany (c => Descendants (c.gameObject)));
		}

		static void Remap (Component k, Dictionary<object, object> map) {
			for (Type t = k.GetType (); t != typeof (Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue (k);
					if (v is UI.Button.ButtonClickedEvent e) {
						UI.Button.ButtonClickedEvent copy = new UI.Button.ButtonClickedEvent ();
						foreach (Action a in e.calls) {
							copy.AddListener (a.Target != null && map.TryGetValue (a.Target, out object target) ? (Action)Delegate.CreateDelegate (typeof (Action), target, a.Method) : a);
						}
						f.SetValue (k, copy);
					} else if (v != null && map.TryGetValue (v, out object mapped)) {
						f.SetValue (k, mapped);
					}
				}
			}
		}
	}
}
