/// <summary>
/// Condition targets are either the player (0) or an enemy (1).
/// </summary>
public enum ConditionTargetType
{
  Player = 0,
  Enemy = 1,
}
