// Stands in for Unity 4's engine API: the host's entry points (not Unity API).
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public static class StandIn
	{
		// The code page 932 that Mono has built in comes from .NET's provider.
#pragma warning disable CA2255
		[ModuleInitializer]
#pragma warning restore CA2255
		internal static void Start() { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); }

		public static string ResourcesFolder { get; set; }
		public static string DataFolder { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin");

		public static void Frame() { Engine.Frame(); }
		public static void Touch(int fingerId, Vector2 screenPosition, bool down) { Input.Queue(fingerId, screenPosition, down); }
		public static void Key(KeyCode key) { Input.QueueKey(key); }
		public static void Reset() { Engine.Reset(); }

		// The application goes to or returns from the background (OnApplicationPause),
		// whether Application.Quit was called, and the URLs Application.OpenURL was given.
		public static void Pause(bool paused) { Engine.SendAll("OnApplicationPause", paused); }
		public static bool QuitCalled { get { return Application.quitCalled; } }
		public static IList<string> OpenedURLs { get { return Application.openedURLs.AsReadOnly(); } }
	}
}
