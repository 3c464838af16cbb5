/*
 * Steps a sprite-sheet animation through a grid of tiles by changing the material's texture scale
 * and offset. Frames advance left to right, then top to bottom. After cycleCount full passes it
 * stops on the last tile, unless it loops forever, and can then destroy its object.
 */
using System;

using UnityEngine;


[Serializable]
public class UVAnimationTile {
	public float xTile = 1;
	public float yTile = 1;
}

[Serializable]
public class UVAnimator : MonoBehaviour {
	public float cycleTime = 1.0f;
	public int cycleCount = 1;
	public bool infiniteLoops;
	public bool autoDestruct;
	/// <summary>
	/// Frame coordinates are 1-based, column x and row y.
	/// </summary>
	Vector2 frame = new Vector2(1, 1);
	float tempTime;
	int count = 1;
	bool stopped;
	public UVAnimationTile uvTile;
	public void Update ()
	{
		if (uvTile.xTile > 0 && uvTile.yTile > 0 && stopped == false) {
			var totalTiles = (int) (uvTile.xTile * uvTile.yTile);
			// Each tile is shown for cycleTime divided by the tile count; a 2 by 2 grid with
			// cycleTime 1 advances every 0.25 seconds.
			if (Time.time > tempTime + cycleTime / totalTiles) {
				frame.x = frame.x + 1;
				if (frame.x > uvTile.xTile) {
					frame.x = 1;
					frame.y = frame.y + 1;
					if (frame.y > uvTile.yTile) {
						frame.y = 1;
						count++;
						if (count > cycleCount && infiniteLoops == false) {
							stopped = true;
							frame.x = uvTile.xTile;
							frame.y = uvTile.yTile;
							if (autoDestruct)
								UnityEngine.Object.Destroy(gameObject);
						}
					}
				}
				tempTime = Time.time;
			}
			renderer.material.mainTextureScale = new Vector2(1 / uvTile.xTile, 1 / uvTile.yTile);
			// Rows count down from the top because UV origin is bottom-left. In a 2 by 2 grid,
			// frame (1,1) gives offset (0, 0.5), the top-left tile.
			renderer.material.mainTextureOffset = new Vector2(1 / uvTile.xTile * (frame.x - 1), 1 - 1 / uvTile.yTile * (frame.y));
		}
	}
}
