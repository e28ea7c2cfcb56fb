namespace Cydetec {

	/// <summary>
	/// Settings of the application: the size the layouts were made for, the frame rate (0 leaves
	/// Unity's own) and the debug switch.
	/// </summary>
	public static class AppInfo {
		public static bool Debug { get; set; }

		public static int FrameRate { get; set; } = 60;

		public static float Width { get; set; } = 640;

		public static float Height { get; set; } = 960;
	}
}
