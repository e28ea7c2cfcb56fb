using UnityEngine;
using Cydetec;

/// <summary>
/// 発明の素材情報
/// </summary>
public class InventionMaterial
{
	public string Id;
	/// <summary>
	/// Backing field, kept within 0 to MaxCount by the Count setter.
	/// </summary>
	private int count;

	public InventionMaterial(string id, int num)
	{
		Id = id;
		// Goes through the setter, so a constructor value above 99 or below 0 is clamped.
		Count = num;
	}
	/// <summary>
	/// 正式な名前
	/// </summary>
	/// <value>The display name.</value>
	public string DisplayName
	{
		get
		{
			return GetDisplayName(Id);
		}
	}

	private static readonly int MaxCount = 99;

	/// <summary>
	/// 個数
	/// </summary>
	/// <value>The count.</value>
	public int Count
	{
		get
		{
			return count;
		}
		set
		{
			// Values outside 0..99 are clamped silently, so excess material is lost, not kept.
			count = Mathf.Clamp(value, 0, MaxCount);
		}
	}

	/// <summary>
	/// 素材のIDから正式名称を得る
	/// </summary>
	/// <returns>The display name.</returns>
	/// <param name="id">Identifier.</param>
	public static string GetDisplayName(string id)
	{
		// Null or empty ids map to the shared "none" text entry.
		if (string.IsNullOrEmpty(id))
		{
			return TextResources.GetString("invention_material_names", "none");
		}
		return TextResources.GetString("invention_material_names", "mat" + id);
	}
}
