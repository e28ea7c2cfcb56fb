using UnityEngine;

namespace Cydetec {
	public static class RectExtensions {
		/// <summary>
		/// The smallest rect holding both.
		/// </summary>
		public static Rect Union(this Rect a, Rect b) {
			float x = Mathf.Min(a.x, b.x);
			float y = Mathf.Min(a.y, b.y);
			return new Rect(x, y, Mathf.Max(a.xMax, b.xMax) - x, Mathf.Max(a.yMax, b.yMax) - y);
		}
	}
}
