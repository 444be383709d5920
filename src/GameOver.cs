/*
 * Handles the game-over screen's buttons: restart, main menu or quit. Each coroutine blocks
 * further clicks and resets the time scale to 1, because the end screen froze time and
 * WaitForSeconds would never finish. It acts once the fade is done.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameOver : MonoBehaviour {

	public void OnClickStartGame() {
		StartCoroutine (ActuallyStartGamePls ());
	}

	/// <summary>
	/// Despite its name, this button loads the Main Menu scene.
	/// </summary>
	public void OnClickHowToPlay() {
		StartCoroutine (ActuallyMainMenuPls ());
	}

	public void OnClickQuitGame() {
		StartCoroutine (ActuallyQuitPls ());
	}

	IEnumerator ActuallyStartGamePls() {
		GetComponent<CanvasGroup> ().blocksRaycasts = false;
		Time.timeScale = 1;
		var fadeTime = FindObjectOfType<Fading> ().BeginFade (1);
		yield return new WaitForSeconds (fadeTime);
		SceneManager.LoadScene ("Game");
	}

	IEnumerator ActuallyMainMenuPls() {
		GetComponent<CanvasGroup> ().blocksRaycasts = false;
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
