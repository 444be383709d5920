// Stand-in for the Unity engine's player loop (UnityEngine, UnityEngine.SceneManagement): time,
// input, scenes, resources and the frame that sends the messages, runs coroutines and finds trigger
// contacts. Host holds the calls that Unity's own host makes: scenes and assets are registered by
// the program that starts the game, which also sets input and runs each frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Time {
		public static float time, deltaTime, timeSinceLevelLoad, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static Vector2 mouseScrollDelta;
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public static class Screen {
		/// <summary>
		/// The screen is fixed at 1280 by 720 here, whereas Unity reports the actual screen size.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class Application {
		public static void LoadLevel(string name) { Host.pendingScene = name; }
		/// <summary>
		/// Quit only sets a flag that the running program reads, whereas Unity closes the player.
		/// </summary>
		public static void Quit() { Host.quit = true; }
	}

	public static class Resources {
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static T Load<T>(string path) where T : Object {
			return assets.TryGetValue(path, out var o) ? o as T : null;
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Nothing is drawn here, unlike Unity, which draws the line in the editor's scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	/// <summary>Immediate-mode drawing; nothing is drawn.</summary>
	public static class GUI {
		public static Color color = new Color(1, 1, 1);
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Host {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Object> destroys = new List<Object>();
		static List<Coroutine> waiting = new List<Coroutine>();
		static HashSet<Component> started = new HashSet<Component>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static float fixedTime;
		internal static string pendingScene;
		internal static bool quit;

		/// <summary>The scene last loaded, and whether Application.Quit was called.</summary>
		public static string Scene { get; private set; }
		public static bool Quitting { get { return quit; } }
		/// <summary>The scene's active objects, children included.</summary>
		public static List<GameObject> Objects { get { return scene.FindAll(g => g.activeInHierarchy); } }

		public static void AddScene(string name, Action build) { scenes[name] = build; }
		public static void AddResource(string path, Object asset) { Resources.assets[path] = asset; }

		/// <summary>A new object kept out of the scene, as a prefab asset is; its children follow.</summary>
		public static GameObject Prefab(string name) {
			var g = new GameObject(name) { asset = true };
			scene.Remove(g);
			return g;
		}

		/// <summary>Clears everything, time and input included, and loads the named scene.</summary>
		public static void Start(string name) {
			foreach (var g in scene) g.kept = false;
			Time.time = 0;
			Time.timeScale = 1;
			fixedTime = 0;
			quit = false;
			Input.held.Clear();
			destroys.Clear();
			Load(name);
		}

		public static void SetKey(KeyCode key, bool held) {
			if (held && Input.held.Add(key)) Input.down.Add(key);
			if (!held) Input.held.Remove(key);
		}

		/// <summary>One frame of dt seconds, scaled by Time.timeScale.</summary>
		public static void Frame(float dt) {
			float scaled = dt * Time.timeScale;
			Time.time += scaled;
			Time.timeSinceLevelLoad += scaled;
			Time.deltaTime = scaled;
			foreach (var b in Behaviours()) {
				if (started.Add(b)) Send(b, "Start");
			}
			while (fixedTime + Time.fixedDeltaTime <= Time.time) {
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				SendAll("FixedUpdate");
				Triggers();
			}
			Time.deltaTime = scaled;
			SendAll("Update");
			Resume(c => c.routine.Current == null || c.routine.Current is WaitForSeconds w && w.until <= Time.time);
			SendAll("OnGUI");
			Resume(c => c.routine.Current is WaitForEndOfFrame);
			Input.down.Clear();
			Input.mouseScrollDelta = new Vector2(0, 0);
			foreach (var o in destroys.ToArray()) Remove(o);
			destroys.Clear();
			if (pendingScene != null) Load(pendingScene);
		}

		static void Load(string name) {
			pendingScene = null;
			foreach (var g in scene.ToArray()) {
				if (!g.transform.root.gameObject.kept) Remove(g);
			}
			Scene = name;
			Time.timeSinceLevelLoad = 0;
			Console.WriteLine("Loaded scene: " + name);
			scenes[name]();
		}

		/// <summary>
		/// Removal sends OnDisable but never OnDestroy, which Unity sends to behaviours being
		/// destroyed.
		/// </summary>
		static void Remove(Object o) {
			if (o.destroyed) return;
			if (o is GameObject g) {
				foreach (Transform child in g.transform) Remove(child.gameObject);
				if (g.live) Message(g, "OnDisable", false);
				scene.Remove(g);
				if (g.transform.parent != null) g.transform.parent = null;
				foreach (var c in g.components) c.destroyed = true;
			} else if (o is Component c && c.gameObject.components.Remove(c) && c.gameObject.live) {
				Send(c, "OnDisable");
			}
			o.destroyed = true;
		}

		static List<MonoBehaviour> Behaviours() {
			var list = new List<MonoBehaviour>();
			foreach (var g in scene.ToArray()) {
				if (g.activeInHierarchy) {
					foreach (var c in g.components) {
						if (c is MonoBehaviour b && !b.destroyed) list.Add(b);
					}
				}
			}
			return list;
		}

		/// <summary>A message to every behaviour whose Start has run.</summary>
		static void SendAll(string message) {
			foreach (var b in Behaviours()) {
				if (started.Contains(b)) Send(b, message);
			}
		}

		internal static void Send(Component c, string message, params object[] args) {
			if (!(c is MonoBehaviour) || !c || !c.gameObject.activeInHierarchy) return;
			var key = (c.GetType(), message);
			if (!methods.TryGetValue(key, out var m)) {
				methods[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			m?.Invoke(c, m.GetParameters().Length == 0 ? null : args);
		}

		/// <summary>OnEnable or OnDisable to every component under g, children included.</summary>
		internal static void Message(GameObject g, string message, bool children) {
			foreach (var c in g.components.ToArray()) Send(c, message);
			if (message == "OnDisable") waiting.RemoveAll(w => w.owner.gameObject == g);
			if (children) {
				foreach (Transform child in g.transform) {
					if (child.gameObject.active) Message(child.gameObject, message, true);
				}
			}
		}

		internal static void Enable(GameObject g) {
			if (g.live) Message(g, "OnEnable", true);
		}

		/// <summary>Runs a coroutine to its next yield; one that is not done waits for its turn.</summary>
		internal static void Step(Coroutine c) {
			if (c.owner && c.owner.gameObject.activeInHierarchy && c.routine.MoveNext()) waiting.Add(c);
		}

		static void Resume(Predicate<Coroutine> due) {
			foreach (var c in waiting.ToArray()) {
				if (due(c) && waiting.Remove(c)) Step(c);
			}
		}

		/// <summary>
		/// Any two overlapping active boxes get OnTriggerEnter here. Unity also needs one of them
		/// to be a trigger with a Rigidbody involved, and it sends OnTriggerStay and OnTriggerExit,
		/// which never come here.
		/// </summary>
		static void Triggers() {
			var colliders = new List<Collider>();
			foreach (var g in scene) {
				var c = g.activeInHierarchy ? g.GetComponent<Collider>() : null;
				if (c != null) colliders.Add(c);
			}
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					var a = colliders[i];
					var b = colliders[j];
					if (!a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					foreach (var c in a.gameObject.components.ToArray()) Send(c, "OnTriggerEnter", b);
					foreach (var c in b.gameObject.components.ToArray()) Send(c, "OnTriggerEnter", a);
				}
			}
			touching = now;
		}

		/// <summary>Copies g and its children into the scene, pointing references inside g at the copies.</summary>
		internal static GameObject Clone(GameObject g, Transform parent) {
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(g, parent, map);
			foreach (var c in map.Values) {
				if (!(c is Component)) continue;
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out var m)) f.SetValue(c, m);
					}
				}
			}
			return copy;
		}

		static GameObject CloneTree(GameObject g, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(g.name) { active = g.active, layer = g.layer };
			map[g] = copy;
			copy.components.Clear();
			foreach (var c in g.components) {
				var cc = (Component)c.MemberwiseCopy();
				cc.gameObject = copy;
				if (cc is Transform t) {
					t.children = new List<Transform>();
					t.parent = parent;
				}
				if (cc is Renderer r) r._material = new Material(r._material);
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in g.transform) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string name) { Application.LoadLevel(name); }
	}
}
