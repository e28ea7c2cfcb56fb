// Stands in for the MiTUtility device plug-in: free storage and the app's bundle version.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class MiTUtility
{
	/// <summary>
	/// Free bytes on the drive that holds Application.persistentDataPath.
	/// </summary>
	public static long StorageFreeSize {
		get {
			// The data folder may not exist yet: its nearest existing parent is on the same drive.
			var dir = new DirectoryInfo(Path.GetFullPath(Application.persistentDataPath));
			while (!dir.Exists && dir.Parent != null) {
				dir = dir.Parent;
			}
			return new DriveInfo(dir.FullName).AvailableFreeSpace;
		}
	}

	/// <summary>
	/// The game assembly's version ("Assembly-CSharp" when loaded, else the program's own).
	/// </summary>
	public static string BundleVersion {
		get {
			var game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Assembly-CSharp") ?? Assembly.GetEntryAssembly();
			return game.GetName().Version.ToString();
		}
	}
}
