namespace Cydetec {

	/// <summary>
	/// Where a thing of a given size starts when anchored at pos: its left edge for GetX, its top
	/// edge for GetY (the virtual screen's y grows downwards).
	/// </summary>
	public static class AnchorExtension {
		// Anchor values run column by column: left, center, right, each top, center, bottom.
		public static float GetX(this Anchor anchor, float pos, float size) {
			return pos - size * ((int)anchor / 3) / 2f;
		}

		public static float GetY(this Anchor anchor, float pos, float size) {
			return pos - size * ((int)anchor % 3) / 2f;
		}
	}
}
