// Stand-in for the Unity engine's objects (UnityEngine, UnityEngine.UI): game objects, components,
// the transform hierarchy and the plain components the game uses. Nothing is drawn, heard or
// simulated by a physics engine: renderers, sounds and colliders only hold what the game reads.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		/// <summary>
		/// Only this bool conversion treats a destroyed object as gone, and comparing with null
		/// does not. Unity's overloaded == also counts a destroyed object as null.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }
		internal object MemberwiseCopy() { return MemberwiseClone(); }

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object o) { Host.destroys.Add(o); }
		/// <summary>
		/// Only a GameObject is accepted here, whereas Unity also takes a component and keeps its
		/// game object.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { ((GameObject)o).transform.root.gameObject.kept = true; }
		public static T FindObjectOfType<T>() where T : Object {
			foreach (var g in Host.scene) {
				if (g.activeInHierarchy) {
					foreach (var c in g.components) {
						if (c is T t && !c.destroyed) return t;
					}
				}
			}
			return null;
		}
		public static T Instantiate<T>(T original) where T : Object {
			// Only a GameObject can be copied here, whereas Unity also copies a component by
			// copying its game object.
			var g = Host.Clone(original as GameObject, null);
			g.name = original.name + "(Clone)";
			Host.Enable(g);
			return g as T;
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			var g = Instantiate(original) as GameObject;
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g as T;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept, asset;
		public int layer;
		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Host.scene.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool live { get { return activeInHierarchy && !transform.root.gameObject.asset; } }

		public void SetActive(bool value) {
			if (active == value) return;
			bool was = live;
			if (was && !value) Host.Message(this, "OnDisable", true);
			active = value;
			if (!was && live) Host.Message(this, "OnEnable", true);
		}

		/// <summary>A RectTransform takes the place of the Transform, as it does for UI objects.</summary>
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			if (c is Transform) {
				components[0] = c;
				return c;
			}
			components.Add(c);
			// Awake is never sent here, whereas Unity sends it to a new component before OnEnable.
			if (live) Host.Send(c, "OnEnable");
			return c;
		}
		public T GetComponent<T>() {
			foreach (var c in components) {
				if (c is T t && !c.destroyed) return t;
			}
			return default(T);
		}
		public T GetComponentInChildren<T>() {
			if (!activeInHierarchy) return default(T);
			var t = GetComponent<T>();
			if (t != null) return t;
			foreach (Transform child in transform) {
				t = child.gameObject.GetComponentInChildren<T>();
				if (t != null) return t;
			}
			return default(T);
		}
		public T GetComponentInParent<T>() {
			for (var p = transform; p != null; p = p.parent) {
				var t = p.gameObject.GetComponent<T>();
				if (t != null) return t;
			}
			return default(T);
		}
		public static GameObject Find(string name) {
			// The whole name must match here, whereas Unity also accepts a path with slashes.
			return Host.scene.Find(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set {
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				if (root.gameObject.asset) Host.scene.Remove(gameObject);
			}
		}
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : _parent.rotation.Inverse() * (value - _parent.position); }
		}
		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : _parent.rotation.Inverse() * value; }
		}
		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value, Vector3.up); }
		}
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform {
		public Rect rect;
	}

	public class MonoBehaviour : Component {
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { owner = this, routine = routine };
			Host.Step(c);
			return c;
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
	}

	public class WaitForSeconds {
		internal float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	public class WaitForEndOfFrame { }

	public enum KeyCode { A, D, S, W, Escape, LeftShift, Mouse0, Mouse1 }

	public enum CameraClearFlags { SolidColor }

	public enum RenderTextureFormat { ARGBFloat }

	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) { }
	}

	public static class LayerMask {
		static List<string> layers = new List<string> { "Default" };
		public static int NameToLayer(string name) {
			// An unknown name is added as a new layer here, whereas Unity returns -1 for it.
			if (!layers.Contains(name)) layers.Add(name);
			return layers.IndexOf(name);
		}
		public static int GetMask(params string[] names) {
			int mask = 0;
			foreach (var n in names) mask |= 1 << NameToLayer(n);
			return mask;
		}
	}

	/// <summary>A perspective camera; ScreenPointToRay casts through fieldOfView and the screen.</summary>
	public class Camera : Component {
		public float fieldOfView = 60;
		public CameraClearFlags clearFlags;
		public Color backgroundColor;
		public int cullingMask;
		public bool orthographic;
		public float orthographicSize;
		public RenderTexture targetTexture;

		public static Camera main {
			// The camera is found here by the object name "Main Camera", whereas Unity takes the
			// first enabled camera tagged MainCamera.
			get { return GameObject.Find("Main Camera")?.GetComponent<Camera>(); }
		}

		public Ray ScreenPointToRay(Vector3 p) {
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float x = (p.x / Screen.width * 2 - 1) * h * Screen.width / Screen.height;
			float y = (p.y / Screen.height * 2 - 1) * h;
			return new Ray { origin = transform.position, direction = (transform.rotation * new Vector3(x, y, 1)).normalized };
		}
	}

	/// <summary>Holds its own material; nothing is drawn, so it is never visible.</summary>
	public class Renderer : Component {
		internal Material _material = new Material((Shader)null);
		public Material material { get { return _material; } }
		public bool isVisible { get { return false; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
	}

	/// <summary>A box; trigger contacts are found by the frame loop where two boxes begin to overlap.</summary>
	public class Collider : Component {
		public Vector3 size = Vector3.one;
		internal Bounds bounds { get { return new Bounds(transform.position, size); } }
		public Vector3 ClosestPointOnBounds(Vector3 p) { return bounds.ClosestPoint(p); }
	}

	public class Shader : Object {
		/// <summary>
		/// Any name gives a new shader here, whereas Unity returns null when no shader has that
		/// name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		Dictionary<string, object> values = new Dictionary<string, object>();
		public Material(Shader shader) { }
		internal Material(Material m) { values = new Dictionary<string, object>(m.values); }
		public void SetFloat(string key, float value) { values[key] = value; }
		public float GetFloat(string key) { return values.TryGetValue(key, out var v) ? (float)v : 0; }
		public void SetTexture(string key, Texture value) { values[key] = value; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture {
		public static Texture2D blackTexture { get; } = new Texture2D { name = "black" };
	}

	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { }
		public bool Create() { return true; }
		public void DiscardContents() { }
	}

	public class Mesh : Object { }

	public class Terrain : Component {
		public TerrainData terrainData;
	}

	public class TerrainData : Object {
		public int heightmapWidth, heightmapHeight;
		internal float[,] heights;
		/// <summary>
		/// The x and y offsets are ignored here and the whole heightmap is replaced, whereas Unity
		/// writes the values starting at that offset.
		/// </summary>
		public void SetHeights(int x, int y, float[,] values) { heights = values; }
	}

	public class ParticleSystem : Component {
		public struct MainModule {
			public float duration;
		}
		public MainModule main;
	}

	public class AudioClip : Object { }

	/// <summary>There is no audio device: each sound played is printed.</summary>
	public class AudioSource : Component {
		public AudioClip clip;
		public float time;
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { Debug.Log("Sound: " + clip?.name); }
		public void Play() { Debug.Log("Sound: " + clip?.name + " from " + time + " s"); }
	}

	public class CanvasGroup : Component {
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}

	public class RawImage : Component {
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}
}
