/*
 * Unity component that holds tile and template arrays; templates start empty.
 */
using UnityEngine;


public class UniTileTileset : MonoBehaviour
{
	public UniTileTile[] tiles;
	public UniTileTemplate[] templates = new UniTileTemplate[0];
}
