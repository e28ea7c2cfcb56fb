// Stands in for the Unity player: the first scene's object with StartScreen, then frames fed with typed input.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Cydetec;
using UnityEngine;
using Object = UnityEngine.Object;

// Arguments: [resources folder] [data folder]. Input lines: tap X Y, back, wait SECONDS, quit (the end of input quits too).
// Besides the game's log it prints the objects and saved files that come and go, and the sound and notification state when it changes.
static class Program
{
	static void Main(string[] args)
	{
		StandIn.ResourcesFolder = args.Length > 0 ? args[0] : FindResources();
		StandIn.DataFolder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "cydetec-player");
		new GameObject("Start").AddComponent<StartScreen>();
		seen = Objects();
		files = Files();

		var input = new BlockingCollection<string>();
		new Thread(() => {
			for (string l; (l = Console.ReadLine()) != null;) input.Add(l);
			input.CompleteAdding();
		}) { IsBackground = true }.Start();

		float wait = 0;
		while (!StandIn.QuitCalled) {
			string line = null;
			if (wait <= 0 && !input.TryTake(out line) && input.IsCompleted) return;
			var cmd = (line ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (cmd.Length > 0 ? cmd[0] : "") {
				case "": break;
				case "tap":
					var p = new Vector2(Number(cmd[1]), Number(cmd[2]));
					StandIn.Touch(0, p, true);
					wait -= Frame();
					StandIn.Touch(0, p, false);
					break;
				case "back": StandIn.Key(KeyCode.Escape); break;
				case "wait": wait = Number(cmd[1]); break;
				case "quit": Application.Quit(); return;
				default: Console.WriteLine("? " + line); break;
			}
			wait -= Frame();
		}
	}

	static GameObject[] seen;
	static string[] files;
	static string state;

	// Runs one frame, prints what changed and lets its step of real time pass; returns the step
	static float Frame()
	{
		float start = Time.realtimeSinceStartup;
		StandIn.Frame();
		float step = Time.realtimeSinceStartup - start;
		Changes(ref seen, Objects(), o => "object " + o.name);
		Changes(ref files, Files(), f => "file " + f);
		var now = string.Format(CultureInfo.InvariantCulture, "debug {0}; volume bgm {1} se {2}; notifications scheduled {3} cleared {4}",
			AppInfo.Debug, SoundPlayer.BgmVolume, SoundPlayer.SeVolume, AndroidNotification.Scheduled.Count, AndroidNotification.ClearCount);
		if (now != state) Console.WriteLine(state = now);
		Thread.Sleep((int)(step * 1000));
		return step;
	}

	static GameObject[] Objects()
	{
		return (GameObject[])Object.FindObjectsOfType(typeof(GameObject));
	}

	static string[] Files()
	{
		var dir = Application.persistentDataPath;
		return Directory.Exists(dir) ? Directory.GetFiles(dir).Select(Path.GetFileName).ToArray() : new string[0];
	}

	static void Changes<T>(ref T[] before, T[] now, Func<T, string> name)
	{
		foreach (var n in now.Except(before)) Console.WriteLine("+ " + name(n));
		foreach (var n in before.Except(now)) Console.WriteLine("- " + name(n));
		before = now;
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// 001_Cydetec/Resources beside this program's source, else under the current directory
	static string FindResources([CallerFilePath] string source = "")
	{
		var path = Path.Combine(Path.GetDirectoryName(source), "..", "..", "001_Cydetec", "Resources");
		return Directory.Exists(path) ? Path.GetFullPath(path) : Path.GetFullPath(Path.Combine("001_Cydetec", "Resources"));
	}
}
