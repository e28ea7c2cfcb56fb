/// <summary>
/// Four kinds of hit number, with Damage as 0 and the default.
/// </summary>
public enum HitNumberType
{
	Damage = 0,
	Critical = 1,
	Hp = 2,
	Mp = 3
}
