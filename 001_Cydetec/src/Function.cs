/// <summary>
/// Function choices, with None as 0 and the default.
/// </summary>
public enum Function
{
	None = 0,
	Invention = 1,
	Reset = 2
}
