/*
 * Slides the help panel between x -600 and -1400 with the same timer scheme as ButtonSlider. When
 * a slide toward -1400 finishes, it asks ButtonSlider to slide the buttons back in.
 */
using UnityEngine;

public class Instructions : MonoBehaviour {
	public GameObject ButtonManager;
	float slideStart = 0f;
	float slideEnd = 0f;
	float slideTimer = 0f;

	public float SlideSpeed = 1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (slideStart != slideEnd) {
			if (slideTimer < 1) {
				var newPos = this.transform.localPosition;
				newPos.x = Mathf.SmoothStep (slideStart, slideEnd, slideTimer += Time.deltaTime * SlideSpeed);
				this.transform.localPosition = newPos;
			} else {
				if (slideStart > slideEnd) {
					ButtonManager.GetComponent<ButtonSlider> ().SlideIn ();
				}
				slideStart = slideEnd = slideTimer = 0;
			}
		}
	}

	public void SlideIn() {
		// slideTimer is not reset here, so a new slide depends on the zeroing done when the
		// previous one finished.
		slideStart = this.transform.localPosition.x;
		slideEnd = -600;
	}

	public void SlideOut() {
		slideStart = this.transform.localPosition.x;
		slideEnd = -1400;
	}
}
