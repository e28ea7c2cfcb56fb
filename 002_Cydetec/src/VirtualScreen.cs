using UnityEngine;

namespace Cydetec {

	/// <summary>
	/// The screen in layout units: the whole AppInfo layout fits, and the real screen's aspect
	/// widens the other side, e.g. layout 640 x 960 on a 640 x 1136 screen gives 640 x 1136.
	/// </summary>
	public static class VirtualScreen {
		public static float Width { get; private set; }

		public static float Height { get; private set; }

		public static float CenterX { get { return Width / 2; } }

		public static float CenterY { get { return Height / 2; } }

		/// <summary>
		/// How much wider and taller this screen is than the layout.
		/// </summary>
		public static float HorizontalRatio { get { return Width / AppInfo.Width; } }

		public static float VerticalRatio { get { return Height / AppInfo.Height; } }

		public static Rect rect { get { return new Rect(0, 0, Width, Height); } }

		static VirtualScreen() {
			Update();
		}

		public static void Update() {
			float aspect = (float)Screen.height / Screen.width;
			if (aspect >= AppInfo.Height / AppInfo.Width) {
				Width = AppInfo.Width;
				Height = AppInfo.Width * aspect;
			} else {
				Height = AppInfo.Height;
				Width = AppInfo.Height / aspect;
			}
		}
	}
}
