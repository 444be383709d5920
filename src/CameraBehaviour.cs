/*
 * Flies an overhead camera with WASD and the scroll wheel inside the PlayerBounds box, and turns
 * it while the right button is held. A left-button drag across the water plane becomes waves
 * through WaveManager. A wave meter refills over time, each wave spends part of it, and the
 * clamped value goes to InGameUI on every unpaused frame. Input moves Origin, and the transform
 * eases toward it.
 */
using UnityEngine;
using System.Collections;

public class CameraBehaviour : MonoBehaviour {
	public float Height = 25f;
	public float MoveSpeed = 4.0f;
	public float ZoomSpeed = 1.0f;
	public float LerpSpeed = 8.0f;

	public Vector3 Origin = Vector3.zero;

	public float WaveMeter = 1;
	public float WaveMeterAddPerSecond = 0.25f;
	public float MeterSubtractPerWave = 0.1f;
	private float nextSoundPlayTime;

	const float MouseClickThreshold = 0.0001f;

	// Update is called once per frame
	void Update () {
		// Refill is per second through deltaTime, so at 0.25 an empty meter refills in four
		// seconds; the clamp near the end of Update keeps it within 0..1.
		WaveMeter += WaveMeterAddPerSecond * Time.deltaTime;

		// Forward and right are flattened to the horizontal plane so panning does not change
		// height when the camera is tilted.
		var fwd = transform.forward;
		fwd.y = 0f;
		fwd.Normalize ();

		var right = transform.right;
		right.y = 0;
		right.Normalize ();

		var mov = Vector3.zero;

		if (Input.GetKey (KeyCode.W)) {
			mov += fwd;
		}
		if (Input.GetKey (KeyCode.S)) {
			mov -= fwd;
		}
		if (Input.GetKey (KeyCode.D)) {
			mov += right;
		}
		if (Input.GetKey (KeyCode.A)) {
			mov -= right;
		}
		if(Input.GetKey(KeyCode.LeftShift)) {
			mov *= 2f;
		}

		// Scrolling changes Height but never below 3. Pan speed scales with its square root, so at
		// Height 25 the camera pans at five times MoveSpeed.
		Height = Mathf.Max (3f, Height - Input.mouseScrollDelta.y);
		Origin += mov * Time.deltaTime * MoveSpeed * (Mathf.Max (Mathf.Sqrt (Height), 0.1f));

		// The bounds' y range limits the height, and ClosestPoint pulls the target back in
		// whenever it leaves the box.
		var bounds = PlayerBounds.GetCurrentBounds ();

		Height = Mathf.Clamp (Height, bounds.min.y, bounds.max.y);
		Origin.y = Height;

		if (!bounds.Contains (Origin)) {
			Origin = bounds.ClosestPoint (Origin);
		}

		transform.position = Vector3.Lerp (transform.position, new Vector3(Origin.x, Height, Origin.z), Time.deltaTime * LerpSpeed);

		// While paused, clicks are ignored and the meter is neither clamped nor sent to the UI.
		if (PauseTrigger.Paused) {
			return;
		}
		if (Input.GetKeyDown (KeyCode.Mouse0)) {
			StartCoroutine (ClickDragCoroutine ());
		} 
		if (Input.GetKeyDown (KeyCode.Mouse1)) {
			StartCoroutine (ClickRotateCoroutine ());
		}
		WaveMeter = Mathf.Clamp01 (WaveMeter);
		InGameUI.Instance.SetWaveMeter (WaveMeter);
	}
	IEnumerator ClickDragCoroutine() {
		var mousePos = Input.mousePosition;
		float totalDistance = 0f;
		var mouseVelocity = Vector3.zero;
		var camRay = Camera.main.ScreenPointToRay (mousePos);
		// Intersects the mouse ray with the plane y = 0: moving -origin.y / direction.y along the
		// ray brings y to zero.
		var oldHitPos = (-camRay.origin.y / camRay.direction.y) * camRay.direction + camRay.origin;

		while (Input.GetKey (KeyCode.Mouse0)) {
			mousePos = Input.mousePosition;
			camRay = Camera.main.ScreenPointToRay (mousePos);
			var hitPos = (-camRay.origin.y / camRay.direction.y) * camRay.direction + camRay.origin;
			mouseVelocity = hitPos - oldHitPos;

			var midpoint = (hitPos + oldHitPos) / 2;

			// With too little meter, the anchor follows the mouse so no long stroke builds up to
			// release later.
			if (WaveMeter < MeterSubtractPerWave) {
				oldHitPos = hitPos;
				yield return new WaitForEndOfFrame ();
				continue;
			}

			// Moves shorter than sqrt(30), about 5.5 units on the plane, keep the old anchor, so
			// small motions add up until they pass the threshold.
			if ((hitPos - oldHitPos).sqrMagnitude < 30) { // Distance threshold
				yield return new WaitForEndOfFrame ();
				continue;
			}

			WaveMeter -= MeterSubtractPerWave;

			// Sounds play at most once per 0.2 seconds of level time. Integer Random.Range(1, 4)
			// picks 1 to 3, and the format gives two digits.
			if (nextSoundPlayTime < Time.timeSinceLevelLoad) {
				SoundEffectManager.PlaySound ("WaveGenerator" + (Random.Range (1, 4).ToString ("00.##")), 0.5f);
				nextSoundPlayTime = Time.timeSinceLevelLoad + 0.2f;
			}

			oldHitPos = hitPos;
			Debug.DrawLine (camRay.origin, hitPos);
			// WaveManager.AddWave receives the midpoint of the stroke segment, the segment's
			// length and 5.
			WaveManager.AddWave (midpoint, mouseVelocity.magnitude, 5);

			var deltaPos = (Input.mousePosition - mousePos) * Time.fixedDeltaTime * (Mathf.Max (Mathf.Sqrt (Height), 0.1f)) / 4;

			totalDistance += deltaPos.sqrMagnitude;
			mousePos = Input.mousePosition;

			yield return new WaitForEndOfFrame ();
		}

		// totalDistance sums the scaled squared screen movement; a press whose sum stays under the
		// threshold is logged as a click.
		if (totalDistance < MouseClickThreshold) {
			print ("Left clicked");
		}
	}

	IEnumerator ClickRotateCoroutine() {
		var mousePos = Input.mousePosition;
		float totalDistance = 0f;

		while (Input.GetKey (KeyCode.Mouse1)) {

			// Horizontal mouse movement, scaled by sqrt(Height) and multiplied by -2, turns the
			// camera about world up.
			var deltaPos = (Input.mousePosition - mousePos) * Time.fixedDeltaTime * (Mathf.Max (Mathf.Sqrt (Height), 0.1f)) / 4 * -2;

			totalDistance += deltaPos.sqrMagnitude;
			mousePos = Input.mousePosition;
			this.transform.Rotate (Vector3.up, deltaPos.x);

			yield return new WaitForEndOfFrame ();
		}

		if (totalDistance < MouseClickThreshold) {
			print ("Right clicked");
		}
	}
}
