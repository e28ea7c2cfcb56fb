/// <summary>
/// Four directions plus None, which is 0 and so default(Direction).
/// </summary>
public enum Direction
{
    None = 0,
    Up = 1,
    Down = 2,
    Left = 3,
    Right = 4,
};
