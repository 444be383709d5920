/*
 * Runs the in-game HUD: a countdown that ticks once per second and triggers the game-over screen
 * at zero, a death counter, and a wave meter whose display eases toward a target value. Other
 * scripts reach it through Instance, which is found on first use, and set the targets. Update
 * moves the displayed meter and scrolls a RawImage to show it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameUI : MonoBehaviour {
	private static InGameUI _inst;
	public static InGameUI Instance { get {
			if (!_inst) {
				_inst = FindObjectOfType<InGameUI> ();
			}
			return _inst;
		} }
	int deathCount;
	/// <summary>
	/// Starts at 301 because the coroutine decrements before it displays, so the first label reads
	/// 5:00.
	/// </summary>
	int timeLeft = 301;

	float waveMeter = 1;
	float destWaveMeter = 1;

	public Text deathCountText;
	public Text timeLeftText;
	public GameObject GameOverScreen;

	// Use this for initialization
	void Start () {
		StartCoroutine (UpdateTimeLeft ());
	}
	
	// Update is called once per frame
	void Update () {
		if (waveMeter != destWaveMeter) {
			// Each frame closes a Time.deltaTime * 10 share of the gap to the target.
			waveMeter = Mathf.Lerp (waveMeter, destWaveMeter, Time.deltaTime * 10);
			UpdateWaveUI ();
		}
	}

	IEnumerator UpdateTimeLeft() {
		while (timeLeft > 0) {
			timeLeft--;
			timeLeftText.text = "Time Left   " + timeLeft / 60 + ":" + (timeLeft % 60).ToString ("00");
			yield return new WaitForSeconds (1);
		}
		GameOverScreen.GetComponent<GameOverTrigger> ().SetGameOver ();
	}
	void UpdateDeathCountUI() {
		deathCountText.text = deathCount + "  Deaths";
	}

	void UpdateWaveUI() {
		var rect = GetComponentInChildren<RawImage> ().uvRect;
		// A meter of 1 gives UV y -0.25 and a meter of 0 gives 0.25, scrolling the texture by half
		// its height across the full range.
		rect.y = ((1 - waveMeter) - 0.5f) /2;
		GetComponentInChildren<RawImage> ().uvRect = rect;
	}

	public void SetDeathCount(int deaths) {
		deathCount = deaths;
		UpdateDeathCountUI ();
	}

	public void AddToDeathCount(int deaths) {
		deathCount += deaths;
		UpdateDeathCountUI ();
	}

	public int GetDeathCount() {
		return deathCount;
	}

	public void SetWaveMeter(float wave) {
		destWaveMeter = Mathf.Clamp01 (wave);
	}

	public void AddToWaveMeter(float wave) {
		// Builds on the currently displayed value, not the pending target.
		destWaveMeter = (waveMeter + wave);
		destWaveMeter = Mathf.Clamp01 (destWaveMeter);
	}

	public float GetWaveMeter() {
		return destWaveMeter;
	}
}
