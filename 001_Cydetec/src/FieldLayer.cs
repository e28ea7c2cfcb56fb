/// <summary>
/// Layer names passed to UIUniMap.GetLayer, including the switch layer searched for numbered
/// points.
/// </summary>
public static class FieldLayer
{
	public static readonly string Event = "event";
	public static readonly string Switch = "switch";
}
