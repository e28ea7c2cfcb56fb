/*
 * A Unity component that holds the ItemAsset list edited in the inspector and looks definitions up
 * by name. The indexer compares the lowercased name with each asset's name and caches the result
 * under the name as given. Add replaces an asset that has the same name. Remove and Refresh also
 * drop null entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ItemRef : MonoBehaviour
{
	[SerializeField]
	private List<ItemAsset> items = new List<ItemAsset>();
	private Dictionary<string, ItemData> itemMap = new Dictionary<string, ItemData>();

	public ItemData this[string name]
	{
		get
		{
			ItemData item;
			if (!this.itemMap.TryGetValue(name, out item))
			{
				var lowerName = name.ToLower();
				// Asset names are compared in lower case, so assets must be named in lower case to
				// be found.
				var asset = this.items.Find(i => i.name == lowerName);
				item = asset.data;
				this.itemMap[name] = item;
			}
			return item;
		}
	}

	public bool Exists(ItemData item)
	{
		return this.items.Exists(i => i.data == item);
	}

	public void Refresh()
	{
		this.items.RemoveAll(i => i == null);
	}
	
	public List<ItemData> ToList()
	{
		var list = new List<ItemData>();
		this.items.ForEach(i => list.Add(i.data));
		return list;
	}
	
	public void Add(ItemAsset item)
	{
		for (var i = 0; i < this.items.Count; i++)
		{
			if (this.items[i].name == item.name)
			{
				this.items[i] = item;
				return;
			}
		}
		this.items.Add(item);
	}
	
	public void Remove(string name)
	{
		this.items.RemoveAll(i => i == null || i.name == name);
	}
}
