/*
 * Keeps an inventory split into one list per ItemCategory, each capped at Max entries. A stackable
 * item is one Item holding a count, while a non-stackable item gets one Item per unit. Every Item
 * gets OnEmpty as its callback so that it can remove itself from its list. Write and Read save and
 * restore the lists, along with the party slot of each equipped item.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;

public class ItemList
{
	public ItemList(int max)
	{
		this.ItemMap = new Dictionary<ItemCategory, List<Item>>();
		this.Max = max;
	}

	/// <summary>
	/// The limit applies to each category's list separately, not to the inventory as a whole.
	/// </summary>
	private int Max { get; set; }
	private Dictionary<ItemCategory, List<Item>> ItemMap { get; set; }
	
	public Item Add(ItemName name)
	{
		return this.Add(ItemData.Get(name), 1);
	}
	
	public Item Add(ItemName name, int num)
	{
		return this.Add(ItemData.Get(name), num);
	}
	
	public void RemoveAll()
	{
		this.ItemMap = new Dictionary<ItemCategory, List<Item>>();
	}
	
	public int Number(ItemData data)
	{
		var list = GetList(data.Category);
		// The match is by ItemData reference, so it relies on ItemData.Get returning the cached
		// instance.
		var item = list.Find(i => i.Data == data);
		return item != null ? item.Number : 0;
	}
	
	public List<Item> FindAll(ItemCategory category)
	{
		return this.GetList(category).ToList();
	}
	
	public List<Item> FindAll(ItemCategory category, Predicate<Item> match)
	{
		return this.GetList(category).FindAll(match).ToList();
	}
	
	public void Sort(ItemCategory category)
	{
		var list = GetList(category);
		// Sorts ascending by the definition's Sort value.
		list.Sort((i1, i2) => i1.Data.Sort - i2.Data.Sort);
	}
	
	public bool Exists(ItemName item)
	{
		var list = this.GetList(ItemData.Get(item).Category);
		return list.Find(i => i.Data.ItemName == item) != null;
	}
	
	/// <summary>
	/// A full list rejects a new stack, and null is returned, but an existing stack grows with no
	/// cap. For a non-stackable item with Max 3, 2 entries and num 5, only one Item is added and
	/// returned, and num 0 returns null.
	/// </summary>
	private Item Add(ItemData itemData, int num)
	{
		var list = this.GetList(itemData.Category);
		if (itemData.CanStack)
		{
			var item = list.Find(i => i.Data == itemData);
			if (item == null)
			{
				if (list.Count < this.Max)
				{
					item = new Item(itemData, num, this.OnEmpty);
					list.Add(item);
				}
			}
			else
			{
				item.Number += num;
			}
			return item;
		}
		else
		{
			Item item = null;
			for (int i = 0; (i < num) && (list.Count < this.Max); i++)
			{
				item = new Item(itemData, 1, this.OnEmpty);
				list.Add(item);
			}
			return item;
		}
	}
	
	private void OnEmpty(Item item)
	{
		var list = GetList(item.Data.Category);
		list.Remove(item);
	}
	
	private List<Item> GetList(ItemCategory category)
	{
		List<Item> list;
		if (!this.ItemMap.TryGetValue(category, out list))
		{
			list = new List<Item>();
			this.ItemMap[category] = list;
		}
		return list;
	}

	public void Write(BinaryWriter bw)
	{
		// Keyの数
		bw.Write(this.ItemMap.Keys.Count);
		// The layout is: the key count, then for each category its name and item count, then for
		// each item its name and number, plus a party index for Equip. Read must follow the same
		// order.
		foreach (var category in this.ItemMap.Keys)
		{
			// ItemCategory
			bw.Write(category.ToString());
			List<Item> drink;
			// The key comes from the dictionary itself, so the fallback that writes 0 does not run
			// while it is iterated.
			if (this.ItemMap.TryGetValue(category, out drink))
			{
				// それぞれのリストの要素数
				bw.Write(drink.Count);
				foreach (var item in drink)
				{
					// Item.ItemName
					bw.Write(item.Data.ItemName.ToString());
					// Item.Number
					bw.Write(item.Number);
					if (category == ItemCategory.Equip)
					bw.Write(Party.IndexOf(item));
				}
			}
			else
			{
				bw.Write(0);
			}
		}
	}

	public void Read(BinaryReader br)
	{
		// Entries are rebuilt through Add, so the stacking rules and Max apply to loaded data as
		// well.
		RemoveAll();
		// keyの数
		int count = br.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			// ItemCategory
			ItemCategory category = (ItemCategory)Enum.Parse(typeof(ItemCategory), br.ReadString());
			// リストの要素数
			int s = br.ReadInt32();
			for (int j = 0; j < s; j++)
			{
				// ItemName
				ItemName name = (ItemName)Enum.Parse(typeof(ItemName), br.ReadString());
				var item = Add(name, br.ReadInt32());
				if (category == ItemCategory.Equip)
				{
					var index = br.ReadInt32();
					// An index of -1 marks an equip item that no party member holds.
					if (index != -1)
					{
						Party.Get(index).EquipItem = item;
					}
				}
			}
		}
	}
}
