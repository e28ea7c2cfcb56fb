/*
 * Static store of invention progress: owned inventions with counts and completed flags, material
 * counts, and per-group bonus flags, all keyed by string id. Get, GetMaterial and IsGroupCompleted
 * create a default entry on a miss, so lookups also grow the dictionaries, and Write saves those
 * entries. Write and Read handle the three dictionaries in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Cydetec;

public static class InventionBag
{
	static InventionBag()
	{
		Inventions = new Dictionary<string, Invention>();
		Materials = new Dictionary<string, InventionMaterial>();
		GroupBonusCompleted = new Dictionary<string, bool>();
	}

	/// <summary>
	/// Read calls this first so loaded data replaces the current state rather than merging with it.
	/// </summary>
	public static void Clear()
	{
		Inventions.Clear();
		Materials.Clear();
		GroupBonusCompleted.Clear();
	}

	#region 発明

	private static Dictionary<string, Invention> Inventions { get; set; }

	public static Invention Get(string id)
	{
		if (!Inventions.ContainsKey(id)) {
			Add(id, 0);
		}
		return Inventions[id];
	}

	public static bool Create(string id)
	{
		var data = InventionData.Get(id);

		// When AppInfo.Debug and GameDebug.InventionAllways are both set, one is granted without
		// checking or spending materials.
		if (AppInfo.Debug && GameDebug.InventionAllways) {
			Add(id, 1);
			return true;
		}

		// Every material is checked before any is spent, so a shortfall returns false with nothing
		// deducted.
		for (var i = 0; i < data.Materials.Count; i++) {
			var mat = InventionBag.GetMaterial(data.Materials[i]);
			if (mat.Count < data.MaterialCounts[i]) {
				return false;
			}
		}

		for (var i = 0; i < data.Materials.Count; i++) {
			var mat = InventionBag.GetMaterial(data.Materials[i]);
			mat.Count -= data.MaterialCounts[i];
		}

		Add(id, 1);
		return true;
	}

	public static void Add(string id, int count)
	{
		Add(InventionData.Get(id), count);
	}

	/// <summary>
	/// Adds to an existing count, which Invention clamps, or creates an entry with Completed false.
	/// </summary>
	public static void Add(InventionData data, int count)
	{
		if (Inventions.ContainsKey(data.Id)) {
			Inventions[data.Id].Count += count;
		} else {
			Inventions.Add(data.Id, new Invention(data, count, false));
		}
	}

	public static void SetComplete(string id, bool completed)
	{
		Add(InventionData.Get(id), completed);
	}

	/// <summary>
	/// Changes only Completed; a new entry starts with count 0.
	/// </summary>
	public static void Add(InventionData data, bool completed)
	{
		if (Inventions.ContainsKey(data.Id)) {
			Inventions[data.Id].Completed = completed;
		} else {
			Inventions.Add(data.Id, new Invention(data, 0, completed));
		}
	}

	public static void Set(string id, int count, bool completed)
	{
		Set(InventionData.Get(id), count, completed);
	}

	/// <summary>
	/// Overwrites both fields, unlike the Add overloads, which add to the count.
	/// </summary>
	public static void Set(InventionData data, int count, bool completed)
	{
		if (Inventions.ContainsKey(data.Id)) {
			Inventions[data.Id].Count = count;
			Inventions[data.Id].Completed = completed;
		} else {
			Inventions.Add(data.Id, new Invention(data, count, completed));
		}
	}
	#endregion

	#region 素材
	private static Dictionary<string, InventionMaterial> Materials { get; set; }

	/// <summary>
	/// Counts material kinds held, not units: ids whose Count is above zero.
	/// </summary>
	public static int GetMaterialCount()
	{
		var num = 0;
		foreach (var mat in Materials.Values) {
			if (mat.Count > 0) {
				num++;
			}
		}
		return num;
	}

	public static InventionMaterial GetMaterial(string id)
	{
		if (!Materials.ContainsKey(id)) {
			AddMaterial(id, 0);
		}
		return Materials[id];
	}

	public static void AddMaterial(string id, int count = 1)
	{
		if (Materials.ContainsKey(id)) {
			Materials[id].Count += count;
		} else {
			Materials.Add(id, new InventionMaterial(id, count));
		}
	}

	#endregion

	#region グループ
	private static Dictionary<string, bool> GroupBonusCompleted { get; set; }


	public static bool IsGroupCompleted(string id)
	{
		if (!GroupBonusCompleted.ContainsKey(id)) {
			GroupBonusCompleted.Add(id, false);
		}
		return GroupBonusCompleted[id];
	}

	public static void SetGroupCompleted(string id, bool completed)
	{
		if (GroupBonusCompleted.ContainsKey(id)) {
			GroupBonusCompleted[id] = completed;
		} else {
			GroupBonusCompleted.Add(id, completed);
		}
	}

	public static int GetCompleteCount()
	{
		var num = 0;
		foreach (var inv in Inventions.Values) {
			if (inv.Completed) {
				num++;
			}
		}
		return num;
	}

	public static int GetCompleteCount(string groupId)
	{
		var num = 0;
		foreach (var inv in Inventions.Values) {
			if (inv.Data.SetId == groupId && inv.Completed) {
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Only inventions already in the dictionary are checked, so a group with no entries here
	/// counts as completable unless its flag is set.
	/// </summary>
	public static bool CanGroupCompleted(string groupId)
	{
		if (IsGroupCompleted(groupId)) {
			return false;
		}
		foreach (var inv in Inventions.Values) {
			if (inv.Data.SetId == groupId && !inv.Completed) {
				return false;
			}
		}
		return true;
	}

	public static int GetCompleteGroupCount()
	{
		var num = 0;
		foreach (var g in GroupBonusCompleted.Values) {
			if (g) {
				num++;
			}
		}
		return num;
	}

	#endregion

	#region writer reader

	/// <summary>
	/// Each section is an Int32 entry count, then each entry's id string and values: count and
	/// completed for inventions, count for materials, the flag for groups.
	/// </summary>
	public static void Write(BinaryWriter bw)
	{
		// 発明
		bw.Write(Inventions.Keys.Count);
		foreach (var k in Inventions.Keys) {
			bw.Write(k.ToString());
			bw.Write(Inventions[k].Count);
			bw.Write(Inventions[k].Completed);
		}

		// 素材
		bw.Write(Materials.Keys.Count);
		foreach (var k in Materials.Keys) {
			bw.Write(k.ToString());
			bw.Write(Materials[k].Count);
		}

		// グループボーナス
		bw.Write(GroupBonusCompleted.Keys.Count);
		foreach (var k in GroupBonusCompleted.Keys) {
			bw.Write(k.ToString());
			bw.Write(GroupBonusCompleted[k]);
		}

	}

	/// <summary>
	/// Must read exactly Write's order and types; entries go through Set, AddMaterial and
	/// SetGroupCompleted, so invention counts pass through Invention's 0..99 clamp.
	/// </summary>
	public static void Read(BinaryReader br)
	{
		Clear();
		var count = br.ReadInt32();
		for (var i = 0; i < count; i++) {
			Set(br.ReadString(), br.ReadInt32(), br.ReadBoolean());
		}
		count = br.ReadInt32();
		for (var i = 0; i < count; i++) {
			AddMaterial(br.ReadString(), br.ReadInt32());
		}
		count = br.ReadInt32();
		for (var i = 0; i < count; i++) {
			SetGroupCompleted(br.ReadString(), br.ReadBoolean());
		}
	}
	#endregion
}
