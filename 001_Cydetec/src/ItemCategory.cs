/// <summary>
/// Item categories, with None as 0 and the default.
/// </summary>
public enum ItemCategory
{
  None = 0,
  Normal = 1,
  Battle = 2,
  Equip = 3,
}
