/*
 * Nine anchor positions, grouped by column, numbered 0 through 8.
 */
namespace Cydetec {
	public enum Anchor {
		LeftTop = 0,
		LeftCenter,
		LeftBottom,
		CenterTop,
		Center,
		CenterBottom,
		RightTop,
		RightCenter,
		RightBottom,
	}
}
