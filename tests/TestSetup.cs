using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Cydetec;
using UnityEngine;

// The stand-in's world is global, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
	/// <summary>
	/// Shared setup of every test: a fresh stand-in world and a way to run frames.
	/// </summary>
	public static class TestSetup {
		/// <summary>
		/// The repository root, found from this source file (the build output lives elsewhere).
		/// </summary>
		public static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), ".."));

		static string SourceFile([CallerFilePath] string path = null) {
			return path;
		}

		/// <summary>
		/// Resources from a folder of the repository, data in a new temporary folder, an empty
		/// world. The framework's input handlers of earlier worlds are dropped and input is on.
		/// </summary>
		public static void Start(string resources = "001_Cydetec/Resources") {
			StandIn.ResourcesFolder = Path.Combine(Root, resources);
			StandIn.DataFolder = Path.Combine(Path.GetTempPath(), "cydetec-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(StandIn.DataFolder);
			StandIn.Reset();
			foreach (FieldInfo f in typeof(InputDevice).GetFields(BindingFlags.NonPublic | BindingFlags.Static)) {
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) {
					f.SetValue(null, null);
				}
			}
			InputDevice.Enabled = true;
		}

		public static void Frames(int n) {
			for (int i = 0; i < n; i++) {
				StandIn.Frame();
			}
		}

		/// <summary>
		/// Frames until done holds, at most maxFrames, each followed by sleep ms of real time (for a
		/// server that answers in real time); fails if it never holds.
		/// </summary>
		public static void Until(Func<bool> done, int maxFrames = 1500, int sleep = 0) {
			for (int i = 0; i < maxFrames && !done(); i++) {
				StandIn.Frame();
				Thread.Sleep(sleep);
			}
			Xunit.Assert.True(done());
		}
	}
}
