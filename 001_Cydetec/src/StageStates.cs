/// <summary>
/// Steps of stage 3's invention event (stage3.invevent): 1 once Bulma's invention scene is armed,
/// 2 after the invention, while the way to the castle is still the question, 3 once it is done.
/// </summary>
public static class Stage3
{
	public static class InvEvent
	{
		public const int Question = 2;
	}
}

/// <summary>
/// Stage 6's count of lost balls (stage6.lostball): -1 before the quest, 1 when the balls are
/// placed, one more per ball found, 5 when all four are back.
/// </summary>
public static class Stage6
{
	public static class LostBall
	{
		public const int Init = -1;
		public const int End = 5;
	}
}

/// <summary>
/// Steps of the aunt's errand in stage 10 (stage10.aunt_state), in the order the map scripts set them.
/// </summary>
public static class Stage10
{
	public static class AuntState
	{
		public const int Init = 0;
		public const int MilkExchanged = 1;
		public const int FruitsRecovered = 2;
		public const int YamchaTalked = 3;
	}
}
