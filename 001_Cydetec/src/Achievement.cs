/*
 * Tracks progress on the shared achievement table held by DataRef. Each entry's Number counts
 * toward its Require, and Unlock advances every unachieved entry that carries one of the given
 * tags. An entry that reaches Require queues a notification and adds its point to Party.GrowPoint.
 * Number is not among the serialized fields, so progress is kept in memory and is persisted
 * through Write and Read. AchievementNotification is created on first use, survives scene loads,
 * and shows queued entries one panel at a time from a coroutine.
 */
using UnityEngine;
using Cydetec;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

[Serializable]
public class Achievement
{
	#region SerializeField
	[SerializeField] private string index;
	[SerializeField] private List<string> tags;
	[SerializeField] private int require;
	[SerializeField] private int rank;
	[SerializeField] private bool isTotal;
	[SerializeField] private int point;
	#endregion

	#region properties
	/// <summary>
	/// Every static method works on this one array, so a change to any entry's Number is seen by
	/// every later caller.
	/// </summary>
	static Achievement[] Achievements { get { return DataRef.Instance.Achievements.data; } }
	public string Index { get { return index; } private set { index = value; } }
	List<string> Tags { get { return tags; } set { tags = value; } }
	public int Require { get { return require; } private set { require = value; } }
	public int Rank { get { return rank; } private set { rank = value; } }
	public bool IsTotal { get { return isTotal; } private set { isTotal = value; } }
	public int Point { get { return point; } private set { point = value; } }
	public string Name { get { return TextResources.GetString("achievements", "name" + Index); } }
	public string Description { get { return TextResources.GetString("achievements", "description" + Index); } }
	public bool IsAchieved { get { return Number >= Require; } }
	public bool IsNew { get; set; }
	public int Number { get; private set; }
	#endregion
	#region method
	public static void Unlock(int number, params string[] tags)
	{
		// Achieved entries are filtered out first, so each one is granted, notified and counted
		// toward GrowPoint only once. With no tags nothing matches, because ContainsTag returns
		// false for an empty array.
		Achievement[] achievements = System.Array.FindAll(Achievements, (Achievement a) =>
		{
			return !a.IsAchieved && a.ContainsTag(tags);
		});
		// Sorting by Index fixes the order in which notifications are queued when one call
		// completes several entries.
		Array.Sort(achievements, (a1, a2) => a1.Index.CompareTo(a2.Index));
		foreach (var achieve in achievements) {
			// Total entries accumulate and others take the latest value, both capped at Require.
			// With Require 10, a total entry at 7 given 5 becomes min(10, 12) = 10 and is
			// achieved, while a non-total entry given 5 becomes 5 whatever its previous Number
			// was.
			achieve.Number = Mathf.Min(achieve.Require, achieve.IsTotal ? achieve.Number + number : number);
			// Entries that stay short of Require get IsNew false here; only the ones completed by
			// this call are marked new.
			achieve.IsNew = achieve.IsAchieved;
			if (achieve.IsAchieved) {
				AchievementNotification.Add(achieve);
				Party.GrowPoint += achieve.point;
			}
		}
	}
	public static Achievement[] UnlockedArray()
	{
		return System.Array.FindAll(Achievements, a => a.IsAchieved);
	}
	public static Achievement[] ToArray()
	{
		return Achievements.ToArray();
	}
	/// <summary>
	/// Sets progress directly, with no notifications, no GrowPoint change and IsNew left as it was;
	/// UnlockAll below behaves the same way.
	/// </summary>
	public static void LockAll()
	{
		Array.ForEach(Achievements, a => a.Number = 0);
	}
	public static void UnlockAll()
	{
		Array.ForEach(Achievements, a => a.Number = a.Require);
	}
	#region save
	/// <summary>
	/// The layout is the entry count, then an Index string and a Number int per entry, which is the
	/// order Read consumes.
	/// </summary>
	public static void Write(BinaryWriter bw)
	{
		bw.Write(Achievements.Length);
		foreach (var achieve in Achievements) {
			bw.Write(achieve.Index);
			bw.Write(achieve.Number);
		}
	}
	/// <summary>
	/// Entries are matched by Index rather than by position; achievements absent from the save keep
	/// their current Number, and saved entries the data no longer has are skipped.
	/// </summary>
	public static void Read(BinaryReader br)
	{
		int count = br.ReadInt32();
		for (int i = 0; i < count; i++) {
			string index = br.ReadString();
			Achievement achieve = Array.Find(Achievements, a => a.Index == index);
			int number = br.ReadInt32();
			if (achieve != null) achieve.Number = number;
		}
	}
	#endregion
	#endregion
	/// <summary>
	/// True when at least one of the given tags is in this entry's list; an empty array gives
	/// false.
	/// </summary>
	public bool ContainsTag(string[] tags)
	{
		foreach (var tag in tags) {
			if (Tags.Contains(tag)) return true;
		}
		return false;
	}
}
public class AchievementNotification : MonoBehaviour
{
	private static AchievementNotification instance;
	private bool IsAnimation { get; set; }
	private List<Achievement> Achievements { get; set; }
	/// <summary>
	/// Built on first use on a new GameObject kept across scene loads, so the queue and the running
	/// coroutine outlive the scene that triggered them.
	/// </summary>
	private static AchievementNotification Instance {
		get {
			if (instance == null) {
				instance = new GameObject("AchievementNotification").AddComponent<AchievementNotification>();
				instance.Achievements = new List<Achievement>();
				DontDestroyOnLoad(instance);
			}
			return instance;
		}
	}
	public static void Add(Achievement achievement)
	{
		Instance.Achievements.Add(achievement);
		// A running coroutine keeps taking items from the queue while IsAnimation is set, so a new
		// one is started only when no panel is showing.
		if (!Instance.IsAnimation) Instance.StartCoroutine(Instance.StartNotification());
	}
	private System.Collections.IEnumerator StartNotification()
	{
		// Loops once per frame until the queue is empty and the last panel has faded out.
		// IsAnimation is set before the panel is requested, so later frames do not create a second
		// panel while the first is being set up.
		while (Achievements.Count > 0 || IsAnimation) {
			if (!IsAnimation) {
				IsAnimation = true;
				UIPanel.CreatePanelFromScene("achievement_unlock", (UIPanel p) => {
					// The entry leaves the queue only when the panel callback runs, not when the
					// panel is requested.
					var achieve = Achievements.RemoveFirst();
					UIView view = p["achievement"];
					(view["label_bg"] as UILabel).Text = TextResources.GetString("window", "achieve_unlock");
					(view["label_name"] as UILabel).Text = achieve.Name;
					// %P in the localized text is replaced with the achievement's Point value.
					string get = TextResources.GetString("window", "achieve_get").Replace("%P", achieve.Point.ToString());
					(view["label_get"] as UILabel).Text = get;
					UIApplication.Add(p);
					p.ColorA = 0f;
					p.To(Easing.Linear, "time", 0.5f, "alpha", 1);
					// The second tween targets alpha 0 with a 3.5 delay. Its callback removes the
					// panel and clears IsAnimation, which lets the loop show the next queued
					// entry.
					p.To((o) => {
						p.RemoveSelf();
						IsAnimation = false;
					}, Easing.Linear, "delay", 3.5f, "time", 1, "alpha", 0);
				});
			}
			yield return 0;
		}
	}
}
