/// <summary>
/// Enemy ranks from normal to last boss, and left/right face variants, with None as 0 for faces.
/// </summary>
public enum EnemyType
{
    Normal = 0,
    Boss = 1,
    LastBoss = 2,
};

public enum Face
{
    None = 0,
    NormalL = 1,
    NormalR = 2,
    AngryL = 3,
    AngryR = 4,
    LaughL = 5,
    LaughR = 6,
    ConfuseL = 7,
    ConfuseR = 8,
    DownL = 9,
    DownR = 10,
};
