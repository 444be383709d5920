/*
 * Scatters random rock prefabs over the player bounds, enlarged by 80 in size (40 per side). It
 * samples Perlin noise on a grid spaced Granularity units apart and spawns a rock wherever the
 * noise exceeds spawnThreshold.
 */
using UnityEngine;

public class RockGen : MonoBehaviour {
	public Renderer rend;
	public GameObject[] rocks;
	public float spawnThreshold = 0.9f;
	public float Frequency = 10.0f;
	public int Granularity = 5;

	// Use this for initialization
	void Start () {
		rend = gameObject.GetComponent<Renderer>();

		var bounds = PlayerBounds.GetCurrentBounds ();
		bounds.Expand (80);

		var minx = (int)(bounds.min.x);
		var minz = (int)(bounds.min.z);

		for (int x = minx; x < bounds.max.x; x += Granularity) {
			for (int z = minz; z < bounds.max.z; z += Granularity) {
				// Coordinates are divided by the box's maximum before being scaled by Frequency,
				// so the noise pattern stretches with the size of the bounds.
				float xPer = x / bounds.max.x;
				float zPer = z / bounds.max.z;
				var perl = Mathf.PerlinNoise (xPer * Frequency, zPer * Frequency);
				if (perl > spawnThreshold) {
					SpawnRock (x, z);
				}
			}
		}
	}

	public void SpawnRock(float x, float z) {
		// Integer Random.Range excludes its upper end, so any element of rocks can be chosen;
		// every rock is placed at height 1.
		var rock = rocks[Random.Range(0, rocks.Length)];
		Instantiate (rock, new Vector3 (x, 1, z), Quaternion.identity);
	}
}
