namespace Cydetec {
	/// <summary>
	/// Linear is 0; every other entry is an In, Out or InOut curve.
	/// </summary>
	public enum EasingFunc {
		Linear = 0,
		InExpo,
		OutExpo,
		InOutExpo,
		InBounce,
		OutBounce,
		InOutBounce,
		InBack,
		OutBack,
		InOutBack,
		InCirc,
		OutCirc,
		InOutCirc,
		InElastic,
		OutElastic,
		InOutElastic,
	}
}
