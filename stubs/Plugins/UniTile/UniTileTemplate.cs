// Stands in for UniTile's UniTileTemplate: a saved group of tiles (the game only keeps arrays of them).
[System.Serializable]
public class UniTileTemplate
{
}
