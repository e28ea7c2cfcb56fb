// Stands in for UniTile's TileLayer: one layer of a tile map, its size, tile ids and collision boxes.
using UnityEngine;

public class TileLayer : MonoBehaviour
{
	/// <summary>Cells across (x) and down (y).</summary>
	public Vector2 layerSize;
	/// <summary>Size of one tile in dots.</summary>
	public Vector2 tileSize;
	/// <summary>Tile id per cell, row by row from the top row (index y * width + x); negative = empty.</summary>
	public int[] tiles;
	/// <summary>Whether a cell holds a collision box, laid out as tiles.</summary>
	public bool[] boxes;

	int Index(int x, int y)
	{
		int w = (int)layerSize.x;
		return x < 0 || y < 0 || x >= w || y >= (int)layerSize.y ? -1 : y * w + x;
	}

	/// <summary>The cell's tile id, -1 for an empty cell or one outside the layer.</summary>
	public int GetTileId(int x, int y)
	{
		int i = Index(x, y);
		return i >= 0 && tiles != null && i < tiles.Length ? tiles[i] : -1;
	}

	public bool HasBox(int x, int y)
	{
		int i = Index(x, y);
		return i >= 0 && boxes != null && i < boxes.Length && boxes[i];
	}
}
