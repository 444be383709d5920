/*
 * Fills the attached terrain's heightmap once at start with ridged multifractal noise from
 * LibNoise. The noise is weighted so the middle of the map stands higher than the edges. A Seed of
 * 0 is replaced by a random one below 100000.
 */
using UnityEngine;
using System;
using LibNoise.Generator;

public class ProceduralTerrain : MonoBehaviour {
	public int Seed;
	public float Frequency = 2.0f;
	public float Lacunarity = 2.0f;
	public RidgedMultifractal NoiseModule;

	// Use this for initialization
	void Start () {
		if (Seed == 0)
		{
			Seed = UnityEngine.Random.Range(0, 100000); 
		}

		NoiseModule = new RidgedMultifractal () { Seed = Seed, Frequency = Frequency, Lacunarity = Lacunarity };

		UpdateTerrain ();
	}

	void UpdateTerrain() {
		Terrain terrain = GetComponent<Terrain>();
		TerrainData terrainData = terrain.terrainData;

		double min = 0;
		double max = 0;
		var terrainMap = new float[terrainData.heightmapWidth,terrainData.heightmapHeight];


		var center = new Vector2 (terrainData.heightmapWidth / 2, terrainData.heightmapHeight / 2);
		// maxDist is half the distance from the corner to the center; a 513 by 513 map gives
		// center (256, 256) and maxDist about 181.
		var maxDist = center.magnitude / 2;
		
		for (int x = 0; x < terrainData.heightmapWidth; x ++)
		{
			for (int z = 0; z < terrainData.heightmapHeight; z++)
			{
				var d = new Vector2 (x, z);
				// The weight is 0.6 minus distance over maxDist, clamped to 0..0.1, plus 0.2. That
				// is 0.3 within 0.5 maxDist of the center, 0.2 beyond 0.6 maxDist, and linear
				// between.
				double delta = Math.Max(Math.Min (0.6 - Vector2.Distance (d, center) / maxDist, 0.1), 0) + 0.2;
				// Sampled from 0 to 1 across the heightmap: gradient noise is zero at whole numbers.
				delta *= NoiseModule.GetValue((double)x / terrainData.heightmapWidth, (double)z / terrainData.heightmapHeight, (double)(x+z) / terrainData.heightmapWidth);
				terrainMap[x, z] = (float)delta;
				// min and max start at 0, so the logged range always includes zero.
				min = Mathf.Min ((float)min, (float)delta);
				max = Mathf.Max ((float)max, (float)delta);
			}
		}

		Debug.Log(min + ", " + max);

		terrainData.SetHeights (0,0,terrainMap);
	}
}
