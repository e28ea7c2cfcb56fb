/// <summary>
/// Invention bonus kinds, with None as 0 and the default.
/// </summary>
public enum InventionBonusId
{
	None = 0,
	TimeCrunch = 1,
	MedalCount = 2,
	Rarity = 3
}
