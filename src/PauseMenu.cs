/*
 * Handles the pause menu's buttons. Resume hides the parent canvas and restores time. The other
 * two buttons restore time, block clicks and fade out, then load the main menu or quit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour {
	public void OnClickStartGame() {
		transform.parent.gameObject.SetActive (false);
		Time.timeScale = 1;
	}

	public void OnClickHowToPlay() {
		StartCoroutine (ActuallyMainMenuPls ());
	}

	public void OnClickQuitGame() {
		StartCoroutine (ActuallyQuitPls ());
	}

	IEnumerator ActuallyMainMenuPls() {
		GetComponent<CanvasGroup> ().blocksRaycasts = false;
		// Time must run again before the wait, because WaitForSeconds uses scaled time and would
		// never finish at scale 0.
		Time.timeScale = 1;
		var fadeTime = FindObjectOfType<Fading> ().BeginFade (1);
		yield return new WaitForSeconds (fadeTime);
		SceneManager.LoadScene ("Main Menu");
	}

	IEnumerator ActuallyQuitPls() {
		GetComponent<CanvasGroup> ().blocksRaycasts = false;
		Time.timeScale = 1;
		var fadeTime = FindObjectOfType<Fading> ().BeginFade (1);
		yield return new WaitForSeconds (fadeTime);
		Application.Quit ();
	}
}
