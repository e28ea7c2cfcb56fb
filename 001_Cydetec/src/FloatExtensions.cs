using System;

/// <summary>
/// Extension methods on float.
/// </summary>
public static class FloatExtensions
{
	/// <summary>
	/// Cuts the value down to that many decimals: 0.999 with 2 gives 0.99. It works in decimal, so
	/// 0.29 stays 0.29 and does not become 0.28.
	/// </summary>
	public static float ToRoundDown(this float value, int digits)
	{
		var scale = (decimal)Math.Pow(10, digits);
		return (float)(Math.Floor((decimal)value * scale) / scale);
	}
}
