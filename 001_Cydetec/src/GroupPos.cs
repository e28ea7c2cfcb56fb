/*
 * Holds an x, y pair whose CompareTo sorts by y first, then by x.
 */
using System;

// struct for ordering by rendering
public struct GroupPos : IComparable<GroupPos>
{
    public int x;
    public int y;

    public GroupPos(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
    
    public int CompareTo(GroupPos other)
    {
        int result = this.y.CompareTo(other.y);

        // The rows differ, so x is never checked: (5,1) sorts before (0,2).
        if (result != 0) return result;

        return x.CompareTo(other.x);
    }
};
