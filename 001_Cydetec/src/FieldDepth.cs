/// <summary>
/// Float depth constants from 10 to 9000, where Character sits just one above Land and Camera is
/// far beyond the rest.
/// </summary>
public static class FieldDepth
{
	public const float Land = 10f;
	public const float Character = 11f;
	public const float Effect = 100f;
	public const float Cutin = 300f;
	public const float Ambient = 400f;
	public const float Cursor = 500f;
	public const float Fade = 550f;
	public const float Dialogue = 600f;
	public const float Camera = 9000f;
}
