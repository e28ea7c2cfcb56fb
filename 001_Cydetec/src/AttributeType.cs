/// <summary>
/// Attribute types, with None as 0 and so the enum's default value.
/// </summary>
public enum AttributeType
{
  None = 0,
  Normal = 1,
  Energy = 2,
  Mind = 3,
}
