/*
 * Wraps a TileLayer as a CydetecBehaviour whose y coordinates run from the bottom row, converting
 * them to the layer's row order with GetY. CreateLayer adds the component to the layer's own
 * object, then offsets and rotates the layer transform.
 */
using UnityEngine;
using Cydetec;

public class UniLayer : Cydetec.CydetecBehaviour
{
	TileLayer tileLayer;
	
	public string LayerName { get{ return tileLayer.name;}}
	
	public override float Width
	{
		get { return tileLayer.layerSize.x * tileLayer.tileSize.x;}
	}
	public override float Height
	{
		get { return tileLayer.layerSize.y * tileLayer.tileSize.y;}
	}

	public Vector2 LayerSize { get{ return tileLayer.layerSize;}}
    public Vector2 TileSize { get { return tileLayer.tileSize; } }
	
	public int this[int x, int y]
	{
		get{ return tileLayer.GetTileId (x, GetY (y));}
	}
	
	public static UniLayer CreateLayer (TileLayer layer)
	{
		var map = layer.gameObject.AddComponent<UniLayer>();
		map.tileLayer = layer;


        layer.transform.localPosition = new Vector3(0, layer.tileSize.y * layer.layerSize.y, -layer.transform.localPosition.z);
        
        layer.transform.localEulerAngles = new Vector3(0, 180, -180);
        return map;
	}

	/// <summary>
	/// レイヤー内の指定の番号のタイルの位置を見つける
	/// レイヤーの原点は左下
	/// </summary>
	/// <returns>The find.</returns>
	/// <param name="index">Index.</param>
	public Vector2 Find(int index)
	{
		for(int y = 0; y < (int)tileLayer.layerSize.y; y ++)
		{
			for(int x = 0; x < (int)tileLayer.layerSize.x; x ++)
			{
				if(this[x, y] == index)
				{
					return new Vector2(x, y);
				}
			}
		}
		// Also returned when nothing matches, so a miss looks the same as a tile found at (0, 0).
		return Vector2.zero;
	}

    public bool HasBox(int x, int y)
    {
        // Coordinates outside the layer count as blocked.
        if(x < 0 || y < 0 || x >= LayerSize.x || y >= LayerSize.y)
        {
            return true;
        }
        return tileLayer.HasBox(x, GetY(y));
    }
	
	int GetY(int y)
	{
		// For example, with 10 rows, y 0 maps to row 9 and y 9 maps to row 0.
		return (int)tileLayer.layerSize.y - y - 1;
	}
}
