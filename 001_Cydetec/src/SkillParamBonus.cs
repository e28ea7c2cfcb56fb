/// <summary>
/// Skill bonus parameters, with None as 0 and the default.
/// </summary>
public enum SkillParamBonus
{
	None = 0,
	Power = 1,
	Technic = 2,
}
