/// <summary>
/// A character's type in the attack-versus-defence rate table. None (zero) is unset and reads as
/// Random; the other names are parsed from the data and, in lower case, name views of "chara_type".
/// </summary>
public enum StrongPointType
{
	None = 0,
	Random,
	Master,
	Speed,
	Technic,
}
