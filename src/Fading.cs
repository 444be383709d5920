using UnityEngine;

/// <summary>
/// Full-screen black overlay on the camera. It fades out when its scene starts, and BeginFade(1)
/// fades it in before a scene change or quit.
/// </summary>
public class Fading : MonoBehaviour {
	public float FadeTime = 0.8f;

	float alpha = 1f;
	int fadeDir = -1;

	void Start () {
		BeginFade (-1);
	}

	// The level moves each frame toward opaque (1) or clear (-1).
	void OnGUI () {
		alpha = Mathf.Clamp01 (alpha + fadeDir * Time.deltaTime / FadeTime);
		GUI.color = new Color (0, 0, 0, alpha);
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), Texture2D.blackTexture);
	}

	/// <summary>
	/// Starts a fade in (1) or out (-1) and returns the seconds it takes.
	/// </summary>
	public float BeginFade (int direction) {
		fadeDir = direction;
		return FadeTime;
	}
}
