using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// アイテム所持クラス
/// </summary>
public static class ItemBag
{
	static ItemBag()
	{
		// Capacity is fixed when the type is first used.
		ItemList = new ItemList(GameSettings.ItemMax);
	}
	
	/// <summary>
	/// アイテムリスト
	/// </summary>
	/// <value>The purchase item data list.</value>
	private static ItemList ItemList { get; set; }

	/// <summary>
	/// アイテムを一つ加える
	/// </summary>
	/// <param name="name">Name.</param>
	public static void Add(ItemName name)
	{
		Add(name, 1);
	}

	/// <summary>
	/// アイテムを追加する
	/// </summary>
	/// <param name="num">Number.</param>
	/// <returns>The entry added to, or null when the category had no room.</returns>
	public static Item Add(ItemName name, int num)
	{
		var item = ItemList.Add(name, num);
		// The achievement key is the lower-cased enum name, with the added amount passed along.
		Achievement.Unlock(num, name.ToString().ToLower());
		return item;
	}

	/// <summary>
	/// 空きがあるかどうか
	/// </summary>
	/// <returns><c>true</c>, if empty was ised, <c>false</c> otherwise.</returns>
	public static bool IsEmpty(ItemCategory category)
	{
		var list = ItemList.FindAll(category);
		// Counts stacks, not units, against the limit, so true means a new stack fits.
		return list.Count < GetMax(category);
	}
    /// <summary>
    /// アイテムの最大数
    /// </summary>
    /// <returns>The max.</returns>
    public static int GetMax(ItemCategory category)
    {
        // The category is ignored; every category shares the same limit.
        return GameSettings.ItemMax;
    }

	public static int Number(ItemData data)
	{
		return ItemList.Number(data);
	}

	/// <summary>
	/// ソートして取得する
	/// </summary>
	/// <returns>The all.</returns>
	/// <param name="category">Category.</param>
	public static List<Item> FindAll(ItemCategory category)
	{
		// Sorting happens first so the returned lists come back in order; both overloads reorder
		// the bag as a side effect.
		Sort(category);
		return ItemList.FindAll(category).ToList();
	}

    /// <summary>
	/// ソートして取得する
	/// </summary>
	/// <returns>The all.</returns>
	/// <param name="category">Category.</param>
	/// <param name="match">Match.</param>
	public static List<Item> FindAll(ItemCategory category, Predicate<Item> match)
	{
		Sort(category);
		return ItemList.FindAll(category, match);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public static void Sort(ItemCategory category)
	{
		ItemList.Sort(category);
	}

	/// <summary>
	/// アイテムデータの書き込み
	/// </summary>
	/// <param name="bw">Bw.</param>
	public static void Write(BinaryWriter bw)
    {
		// Write and Read must stay in the same place in the save sequence for saves to load.
		ItemList.Write(bw);
	}

	/// <summary>
	/// アイテムデータの読み込み
	/// </summary>
	public static void Read(BinaryReader br)
    {
		ItemList.Read(br);
    }
}
