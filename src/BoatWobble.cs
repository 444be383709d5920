/*
 * Bobs and rocks a boat around the pose it had at start, using three angles fed through sine and
 * cosine, until GameStarting is called. From then on it sinks by tilting and dropping a little
 * more each frame. Start records the pose that every wobble frame is built from.
 */
using UnityEngine;

public class BoatWobble : MonoBehaviour {
	public float WobbleYSpeed = 3.88f;
	public float WobbleRotRSpeed = 0.86f;
	public float WobbleRotUSpeed = 1.63f;
	public float WobbleYIntensity = 0.07f;
	public float WobbleRotRIntensity = 3.34f;
	public float WobbleRotUIntensity = 0.57f;
	public float SinkDuration = 5;
	Vector3 origPos = Vector3.zero;
	Quaternion origRot = Quaternion.identity;

	float angleY = 0;
	float angleRotR = 0;
	float angleRotU = 0;

	bool isStarting = false;
	float startTime;

	// Use this for initialization
	void Start () {
		origPos = transform.position;
		origRot = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isStarting) {
			// Angles step a fixed amount per frame rather than scaling by Time.deltaTime; for
			// example, 3.88 / 100 adds 0.0388 radians each frame.
			angleY += WobbleYSpeed / 100;
			angleRotR += WobbleRotRSpeed / 100;
			angleRotU += WobbleRotUSpeed / 100;

			transform.position = origPos + new Vector3 (0, Mathf.Sin(angleY) * WobbleYIntensity);
			// Rotation is rebuilt from origRot every frame, so the tilt stays within plus or minus
			// WobbleRotRIntensity and WobbleRotUIntensity degrees instead of accumulating.
			transform.rotation = origRot * Quaternion.AngleAxis (Mathf.Sin (angleRotR) * WobbleRotRIntensity, transform.right) * Quaternion.AngleAxis (Mathf.Cos (angleRotU) * WobbleRotUIntensity, transform.up);
		} else {
			// t is 0 when GameStarting runs and 1 after SinkDuration seconds. SmoothStep(0.1, 1,
			// t) clamps, so the per-frame tilt grows from 0.1 to 1 degree and the drop from 0.002
			// to 0.02 units, then stays there.
			float t = (Time.time - startTime) / SinkDuration;
			transform.rotation = transform.rotation * Quaternion.AngleAxis (Mathf.SmoothStep(0.1f, 1f, t), transform.right);
			transform.position -= Vector3.up * Mathf.SmoothStep (0.1f, 1f, t) / 50;
		}
	}

	public void GameStarting() {
		isStarting = true;
		startTime = Time.time;
		SoundEffectManager.PlaySoundAtTime ("BoatCollision09", 1.6f);
	}
}
