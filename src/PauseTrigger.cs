using UnityEngine;

public class PauseTrigger : MonoBehaviour {
    public GameObject Canvas;

	static PauseTrigger Instance;
	/// <summary>
	/// Valid only after Start has set Instance.
	/// </summary>
	public static bool Paused {
		get {
			return Instance.Canvas.activeSelf;
		}
	}

	// Use this for initialization
	void Start () {
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	    // Escape toggles the pause canvas and freezes or restores time to match.
	    if (Input.GetKeyDown(KeyCode.Escape))
	    {
            Canvas.SetActive(!Canvas.activeSelf);
            Time.timeScale = (Canvas.activeSelf) ? 0 : 1;
        }
	}
}
