/*
 * Shows the end screen after SetGameOver is called. On the next Update it toggles the canvas,
 * freezes time while the canvas is visible, and writes the death count and a rank into the Stats
 * text. Paused reads the canvas state through the instance stored in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverTrigger : MonoBehaviour {

	public GameObject Canvas;
	public GameObject Stats;
	public GameObject IGUI;

	bool gameOver = false;

	static GameOverTrigger Instance;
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
		if (gameOver) {
			Canvas.SetActive (!Canvas.activeSelf);
			Time.timeScale = (Canvas.activeSelf) ? 0 : 1;
			var deathCount = IGUI.GetComponent<InGameUI> ().GetDeathCount ();
			// A count of exactly 1 reads "1 Person"; any other count, including 0, uses "People".
			var deathCountText = (deathCount == 1) ? "1 Person" : deathCount + " People";
			var deathRankText = "Benign";
			// Thresholds are checked from the highest down, so 150 reads Demonic and anything
			// under 10 stays Benign.
			if (deathCount >= 200) {
				deathRankText = "Apocalyptic";
			} else if (deathCount >= 150) {
				deathRankText = "Demonic";
			} else if (deathCount >= 100) {
				deathRankText = "Bloodthirsty";
			} else if (deathCount >= 50) {
				deathRankText = "Malevolent";
			} else if (deathCount >= 10) {
				deathRankText = "Vengeful";
			}

			Stats.GetComponentInChildren<UnityEngine.UI.Text> ().text = 
						"Killed: " + deathCountText + "\n" 
						+ "Rank: " + deathRankText;
			// Clearing the flag makes each SetGameOver call toggle the screen only once.
			gameOver = false;
		}
	}

	public void SetGameOver() {
		gameOver = true;
	}
}
