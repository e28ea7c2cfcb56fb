/// <summary>
/// Whom an item or skill is aimed at, seen from its user; BattleTarget turns it into a side.
/// </summary>
public enum TargetType
{
	Enemy,
	EnemyAll,
	Friend,
	FriendAll,
	Myself,
}
