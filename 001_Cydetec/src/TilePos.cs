/*
 * A tile coordinate pair sorted by row and then by column: CompareTo checks y and uses x only when
 * the rows tie.
 */
using System;

public struct TilePos : IComparable<TilePos>
{
    public int x;
    public int y;

    public TilePos(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public int CompareTo(TilePos other)
    {
        int result = this.y.CompareTo(other.y);

        if (result != 0) return result;

        return x.CompareTo(other.x);
    }
};
