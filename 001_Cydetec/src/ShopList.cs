/*
 * Holds the shop's stock as a static ItemList, with each category capped at 128 entries. Add skips
 * any name already present, so each item appears at most once, and Write and Read pass straight
 * through to the list.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class ShopList
{
	static ShopList()
	{
		ItemList = new ItemList(128);
	}
	
	private static ItemList ItemList { get; set; }

	public static void Add(ItemName name)
	{
		if (!ItemList.Exists(name))
		{
			ItemList.Add(name);
		}
	}
	
	public static void RemoveAll()
	{
		ItemList.RemoveAll();
	}

	public static List<Item> FindAll(ItemCategory category)
	{
		return ItemList.FindAll(category).ToList();
	}

	public static void Write(BinaryWriter bw)
	{
		ItemList.Write(bw);
	}
	
	public static void Read(BinaryReader br)
	{
		ItemList.Read(br);
	}
}
