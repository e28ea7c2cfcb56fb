/*
 * Pairs an invention's static definition with the player's owned count and completed flag, and
 * checks its unlock state and materials against InventionBag.
 */
using System;
using System.Linq;
using UnityEngine;

public class Invention
{
	public Invention(InventionData data, int num, bool completed)
	{
		Data = data;
		Count = num;
		Completed = completed;
	}

	private int count;
	static readonly int MaxCount = 99;

	public InventionData Data { get; private set; }
	public int Count {
		get {
			return count;
		}
		set {
			// Values outside 0..99 are clamped, e.g. 97 plus 5 stores 99.
			count = Mathf.Clamp(value, 0, MaxCount);
		}
	}


	public bool Completed { get; set; }

	public bool Opened {
		get {
			if (Data.OpenSetId == "-1") {
				return true;
			}
			return InventionBag.IsGroupCompleted(Data.OpenSetId);
		}
	}

	public bool IsEnoughMaterial()
	{
		// Materials and MaterialCounts are read as index-aligned lists.
		for (var i = 0; i < Data.Materials.Count; i++) {
			var mat = InventionBag.GetMaterial(Data.Materials[i]);
			if (mat.Count < Data.MaterialCounts[i]) {
				return false;
			}
		}
		return true;
	}
}
