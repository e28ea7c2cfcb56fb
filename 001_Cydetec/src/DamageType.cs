/// <summary>
/// Four ways damage can be given, with Normal as 0 and the default.
/// </summary>
public enum DamageType
{
  Normal = 0,
  Direct = 1,
  Percent = 2,
  PowerPercent = 3,
}
