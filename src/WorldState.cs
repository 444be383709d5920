using UnityEngine;

/// <summary>
/// Creates a w by h grid of tile states, filled with Empty unless init is false, in which case
/// every tile stays 0.
/// </summary>
public class WorldState {
	public enum TileState : int {
		Empty = 1,
		Blocked = 2,
		Occupied = 4,

		Neighborhood = 8
	}
	public TileState[,] Tiles = null;
	public WorldState(int w, int h, bool init = true) {
		Tiles = new TileState[w, h];
		if (init) {
			for (int x = 0; x < w; ++x) {
				for (int y = 0; y < h; ++y) {
					Tiles [x, y] = TileState.Empty;
				}
			}
		}
	}
}
