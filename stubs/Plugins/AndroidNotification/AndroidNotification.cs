// Stands in for the Android local-notification device plug-in: records what is scheduled and how often shown ones were cleared.
using System;
using System.Collections.Generic;

public static class AndroidNotification
{
	static readonly Dictionary<string, KeyValuePair<DateTime, string>> scheduled = new Dictionary<string, KeyValuePair<DateTime, string>>();

	/// <summary>Pending notifications: unique key -> (fire time, message).</summary>
	public static IReadOnlyDictionary<string, KeyValuePair<DateTime, string>> Scheduled { get { return scheduled; } }
	/// <summary>How often the shown notifications were cleared.</summary>
	public static int ClearCount { get; private set; }

	/// <summary>A second notification with the same key replaces the first.</summary>
	public static void Schedule(string unique, long seconds, string message)
	{
		scheduled[unique ?? string.Empty] = new KeyValuePair<DateTime, string>(DateTime.Now.AddSeconds(seconds), message);
	}

	public static void Cancel(string unique)
	{
		scheduled.Remove(unique ?? string.Empty);
	}

	public static void CancelAll()
	{
		scheduled.Clear();
	}

	public static void ClearAll()
	{
		ClearCount++;
	}
}
