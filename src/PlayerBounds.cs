/*
 * Publishes one Bounds box for other scripts through Instance, which is found on first use. An
 * extra copy destroys its own component at start, and callers get an empty Bounds when there is no
 * instance.
 */
using UnityEngine;

public class PlayerBounds : MonoBehaviour {
	private static PlayerBounds _inst;
	public static PlayerBounds Instance {
		get {
			if (!_inst) {
				_inst = FindObjectOfType<PlayerBounds> ();
			}
			return _inst;
		}
		set {
			_inst = value;
		}
	}
	public Bounds Bounds;

	public static Bounds GetCurrentBounds() {
		if (Instance) {
			return Instance.Bounds;
		} else {
			return new Bounds ();
		}
	}

	// Use this for initialization
	void Start () {
		if (Instance && Instance != this) {
			Destroy (this);
			return;
		}
		Instance = this;
	}
}
