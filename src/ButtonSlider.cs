/*
 * Runs the main menu. Child buttons start pushed left in a staggered row and ease back to x = 0.
 * The whole panel slides between x -600 and -1400 to trade places with the Instructions panel, and
 * the start and quit buttons fade the camera before loading the game or quitting. While
 * showingHelp is set, the button handlers do nothing and the button easing is paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class ButtonSlider : MonoBehaviour {
	bool showingHelp = false;

	public float ButtonSlideSpeed = 4f;
	public float SlideSpeed = 1f;
	public float Offset = 40;
	GameObject mainCam;

	float slideStart = 0f;
	float slideEnd = 0f;
	float slideTimer = 0f;

	public GameObject Instructions;

	public void SlideIn() {
		slideStart = this.transform.localPosition.x;
		slideEnd = -600;
		slideTimer = 0;
	}

	public void SlideOut() {
		slideStart = this.transform.localPosition.x;
		slideEnd = -1400f;
		slideTimer = 0f;
	}

	// Use this for initialization
	void Start () {
		// Each child is moved left by the panel width plus Offset times its index, so with Offset
		// 40 the third child sits 80 units further left than the first and arrives later.
		float x = 0f;
		foreach (Transform element in transform) {
			element.position = new Vector3(
				element.position.x - ((RectTransform)transform).rect.width - x, 
				element.position.y , 
				element.position.z);
			x += Offset;
		}
		mainCam = GameObject.Find ("Main Camera");
	}
	// Update is called once per frame
	void Update () {
		if (!showingHelp) {
			foreach (Transform element in transform) {
				// Exponential easing: each frame covers a Time.deltaTime * ButtonSlideSpeed
				// fraction of the remaining gap to local x = 0.
				element.localPosition = Vector3.Lerp (element.localPosition, new Vector3 (0, element.localPosition.y, element.localPosition.z), Time.deltaTime * ButtonSlideSpeed);
			}
		}
		// Equal start and end, both 0 after the reset below, means no slide is in progress.
		if (slideStart != slideEnd) {
			if (slideTimer < 1) {
				var newPos = this.transform.localPosition;
				// slideTimer advances inside the SmoothStep call, so with SlideSpeed 1 a slide
				// takes about one second.
				newPos.x = Mathf.SmoothStep (slideStart, slideEnd, slideTimer += Time.deltaTime * SlideSpeed);
				this.transform.localPosition = newPos;
			} else {
				// Only a slide toward more negative x (SlideOut) hands over to the Instructions
				// panel and clears showingHelp; the reset then returns the slide to idle.
				if (slideStart > slideEnd) {
					Instructions.GetComponent<Instructions> ().SlideIn ();
					showingHelp = false;
				}
				slideStart = slideEnd = slideTimer = 0f;
			}
		}
	}

	public void OnClickStartGame() {
		if (!showingHelp) {
			StartCoroutine (ActuallyStartGamePls ());
		}
	}

	public void OnClickHowToPlay() {
		if (!showingHelp) {
			SlideOut ();
			showingHelp = true;
		}
	}

	public void OnClickQuitGame() {
		if (!showingHelp) {
			StartCoroutine (ActuallyQuitPls ());
		}
	}

	/// <summary>
	/// Blocking raycasts stops further clicks during the half-second pause and the fade; the scene
	/// loads once the time returned by BeginFade has passed.
	/// </summary>
	IEnumerator ActuallyStartGamePls() {
		GetComponent<CanvasGroup> ().blocksRaycasts = false;
		yield return new WaitForSeconds (0.5f);
		var fadeTime = mainCam.GetComponent<Fading> ().BeginFade (1);
		yield return new WaitForSeconds (fadeTime);
		SceneManager.LoadScene ("Game");
	}

	IEnumerator ActuallyQuitPls() {
		GetComponent<CanvasGroup> ().blocksRaycasts = false;
		var fadeTime = mainCam.GetComponent<Fading> ().BeginFade (1);
		yield return new WaitForSeconds (fadeTime);
		Application.Quit ();
	}
}
