/*
 * Provides grid helpers for Direction: unit offsets with y increasing downward, applying an
 * offset, opposite directions, and choosing a direction toward a target cell.
 */
using UnityEngine;
public static class DirectionExtensions
{
    public static Vector2 Position(this Direction dir)
    {
        switch (dir)
        {
            case Direction.Up:
                return new Vector2(0, -1);
            case Direction.Down:
                return new Vector2(0, 1);
            case Direction.Left:
                return new Vector2(-1, 0);
            case Direction.Right:
                return new Vector2(1, 0);
        }
        // Any value outside the four listed, such as Direction.None, gives a zero offset.
        return new Vector2(0, 0);
    }

    public static Vector2 Apply(this Direction dir, Vector2 position)
    {
        return dir.Position() + position;
    }

    public static Direction Reverse(this Direction dir)
    {
        switch (dir)
        {
            case Direction.Up:
                return Direction.Down;
            case Direction.Down:
                return Direction.Up;
            case Direction.Left:
                return Direction.Right;
            case Direction.Right:
                return Direction.Left;
        }
        // Values other than the four listed have no opposite and map to Direction.None.
        return Direction.None;
    }

    public static Direction Toward(this Direction dir, int x1, int y1, int x2, int y2)
    {
        // A horizontal difference takes priority over a vertical one: from (2,5) toward (4,3)
        // gives Right, while from (2,5) toward (2,3) gives Up.
        if (x1 < x2)
        {
            return Direction.Right;
        }
        else if (x1 > x2)
        {
            return Direction.Left;
        }
        if (y1 < y2)
        {
            return Direction.Down;
        }
        else if (y1 > y2)
        {
            return Direction.Up;
        }
        // When both cells are the same, the current direction is kept.
        return dir;
    }
}
