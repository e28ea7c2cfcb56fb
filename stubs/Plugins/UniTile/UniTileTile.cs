// Stands in for UniTile's UniTileTile: a tile of a tileset (the game only keeps arrays of them).
[System.Serializable]
public class UniTileTile
{
}
