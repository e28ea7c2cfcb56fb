/*
 * Loads the per-stage material table from XML on first use and indexes it by stage id. Each row
 * carries five rarity tiers, each with three weighted material ids; Init groups them into one
 * ItemList per tier. GetMaterial takes a tier index from 0 to 4, such as the rarity
 * InventionStageData.GetRandomNumber returns, and draws one material from that tier by weight,
 * while GetMaterialList gives every id in the tier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

[System.Xml.Serialization.XmlTypeAttribute("row")]
public class InventionStageMaterialData
{
	private static InventionStageMaterialData[] datas;
	private static Dictionary<string , InventionStageMaterialData> dataMap;

	static InventionStageMaterialData()
	{
		datas = XmlUtils.Deserialize<InventionStageMaterialData[]>("data/invention/invention_stage_material", "rows");
		dataMap = new Dictionary<string , InventionStageMaterialData>();
		
		foreach (var data in datas)
		{
			data.Init();
			// Keyed by StageId, so a duplicate stage id makes Dictionary.Add throw inside the
			// static constructor, which surfaces as a TypeInitializationException on first use of
			// the class.
			dataMap.Add(data.StageId , data);
		}
	}
	
	public static InventionStageMaterialData Get(string unique)
	{
		if (dataMap.ContainsKey(unique))
		{
			return dataMap[unique];
		}
		else
		{
			// Callers get no fallback row; a stage with no material row stops here.
			throw new ArgumentException("[" + unique + "] was not found");
		}
	}
	
	/// <summary>
	/// ステージid
	/// </summary>
	/// <value>The stage identifier.</value>
	[System.Xml.Serialization.XmlElementAttribute("stage_id")]
	public string StageId { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate1_1")]
	public int Rate1_1 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate1_2")]
	public int Rate1_2 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate1_3")]
	public int Rate1_3 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat1_1")]
	public string Mat1_1 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat1_2")]
	public string Mat1_2 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat1_3")]
	public string Mat1_3 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate2_1")]
	public int Rate2_1 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate2_2")]
	public int Rate2_2 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate2_3")]
	public int Rate2_3 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat2_1")]
	public string Mat2_1 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat2_2")]
	public string Mat2_2 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat2_3")]
	public string Mat2_3 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate3_1")]
	public int Rate3_1 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate3_2")]
	public int Rate3_2 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate3_3")]
	public int Rate3_3 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat3_1")]
	public string Mat3_1 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat3_2")]
	public string Mat3_2 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat3_3")]
	public string Mat3_3 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate4_1")]
	public int Rate4_1 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate4_2")]
	public int Rate4_2 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate4_3")]
	public int Rate4_3 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat4_1")]
	public string Mat4_1 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat4_2")]
	public string Mat4_2 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat4_3")]
	public string Mat4_3 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate5_1")]
	public int Rate5_1 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate5_2")]
	public int Rate5_2 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("rate5_3")]
	public int Rate5_3 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat5_1")]
	public string Mat5_1 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat5_2")]
	public string Mat5_2 { get; set; }

	[System.Xml.Serialization.XmlElementAttribute("mat5_3")]
	public string Mat5_3 { get; set; }

	/// <summary>
	/// Five tier lists in rarity order, index 0 built from the Rate1/Mat1 columns through index 4
	/// from the Rate5/Mat5 columns.
	/// </summary>
	private List<ItemList> items;

	/// <summary>
	/// Every tier always gets exactly three entries, even where an id column is empty in the XML,
	/// so such a slot can still be drawn if its weight is above zero.
	/// </summary>
	private void Init()
	{
		// レアリティ０〜４
		items = new List<ItemList>();
		ItemList itemList = new ItemList();
		itemList.Add(Rate1_1, Mat1_1);
		itemList.Add(Rate1_2, Mat1_2);
		itemList.Add(Rate1_3, Mat1_3);
		items.Add(itemList);

		itemList = new ItemList();
		itemList.Add(Rate2_1, Mat2_1);
		itemList.Add(Rate2_2, Mat2_2);
		itemList.Add(Rate2_3, Mat2_3);
		items.Add(itemList);

		itemList = new ItemList();
		itemList.Add(Rate3_1, Mat3_1);
		itemList.Add(Rate3_2, Mat3_2);
		itemList.Add(Rate3_3, Mat3_3);
		items.Add(itemList);

		itemList = new ItemList();
		itemList.Add(Rate4_1, Mat4_1);
		itemList.Add(Rate4_2, Mat4_2);
		itemList.Add(Rate4_3, Mat4_3);
		items.Add(itemList);

		itemList = new ItemList();
		itemList.Add(Rate5_1, Mat5_1);
		itemList.Add(Rate5_2, Mat5_2);
		itemList.Add(Rate5_3, Mat5_3);
		items.Add(itemList);
	}

    public string GetMaterial(int number)
    {
        // The number must be 0 to 4; any other value makes the List indexer throw
        // ArgumentOutOfRangeException.
        return items[number].GetRandom().Id;
    }

    public List<string> GetMaterialList(int number)
    {
        // Returns the three ids of a tier in column order, empty ones included.
        return items[number].GetIdList();
    }

    private class Item 
	{
		public Item(int rate, string id)
		{
			Rate = rate;
			Id = id;
		}
		
		public int Rate { get; private set; }
		public string Id { get; private set; }
	}
	
	/// <summary>
	/// A weighted pool of material ids for one rarity tier.
	/// </summary>
	private class ItemList
	{
		private List<Item> items = new List<Item>();

		public void Add(int rate, string id)
		{
			items.Add(new Item(rate, id));
		}

        public List<string> GetIdList()
        {
            if (items == null || items.Count == 0)
            {
                return null;
            }

            var list = new List<string>();
            foreach (var tmp in items)
            {
                list.Add(tmp.Id);
            }

            return list;
        }
		
		public Item GetRandom()
		{
			if (items == null || items.Count == 0)
			{
				return null;
			}
			
			// Weights are summed so a single draw below the total can be walked through them.
			int total = 0;
			foreach (var item in items)
			{
				total += item.Rate;
			}
			
			if (total <= 0)
			{
				// With all weights zero or less there is nothing to weigh, so the first entry is
				// returned.
				return items[0];
			}
			
			int randomValue = Cydetec.Random.GetIntAbs(total);
			foreach (var item in items)
			{
				// Walks cumulative weights: with 50, 30 and 20 a draw of 65 passes the first (65 -
				// 50 = 15) and lands in the second because 15 < 30; a zero weight is passed over
				// whenever the draw is 0 or more.
				if (randomValue < item.Rate)
				{
					return item;
				}
				randomValue -= item.Rate;
			}
			// Reached only if the draw runs past every weight, and then the last entry is used.
			return items[items.Count - 1];
		}
	}
}
