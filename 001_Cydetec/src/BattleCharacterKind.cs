/// <summary>
/// Tells player from enemy battle characters, using the values 0 and 1.
/// </summary>
public enum BattleCharacterKind
{
  Player = 0,
  Enemy = 1,
}
