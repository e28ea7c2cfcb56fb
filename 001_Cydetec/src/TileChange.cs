/// <summary>
/// Pairs a tile position with the new tile id to place there, and both constructors build the same
/// TilePos.
/// </summary>
public struct TileChange
{
    public TilePos pos;
    public int newTile;

    public TileChange(TilePos pos, int newTile)
    {
        this.pos = pos;
        this.newTile = newTile;
    }

    public TileChange(int tileX, int tileY, int newTile)
    {
        this.pos = new TilePos(tileX, tileY);
        this.newTile = newTile;
    }

};
