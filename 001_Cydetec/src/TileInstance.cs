/*
 * A serializable tile placement holding an id plus rotation and flip flags. The one-argument
 * constructor gives an unrotated, unflipped tile. Clone copies all four fields into a new
 * instance, so changing the copy leaves the original unchanged.
 */
using System;

[Serializable]
public class TileInstance
{
    public enum Rotation { r0, r90,  r80, r270 };

    public int id;
    public Rotation rotation;
    public bool flippedHorizontally;  
    public bool flippedVertically;

    public TileInstance(int id)
    {
        this.id = id;
        this.rotation = Rotation.r0;
        this.flippedHorizontally = this.flippedVertically = false;
    }

    public TileInstance(int id, Rotation rotation, bool flippedHorizontally, bool flippedVertically)
    {
        this.id = id;
        this.rotation = rotation;
        this.flippedHorizontally = flippedHorizontally;
        this.flippedVertically = flippedVertically;
    }

    public TileInstance Clone()
    {
        return new TileInstance(this.id, this.rotation, this.flippedHorizontally, this.flippedVertically);
    }
    
    
};
