/*
 * Loads a weighted table of rows from XML on first use, each pairing a Rate weight with a Count.
 * GetRandom draws one row by weight, returning null for an empty table and the first row when
 * weights sum to zero or less.
 */
using System;
using UnityEngine;
using Cydetec;

[System.Xml.Serialization.XmlTypeAttribute("row")]
public class InventionStageMaterialRateData
{
	private static InventionStageMaterialRateData[] datas;
	
	static InventionStageMaterialRateData()
	{
		datas = XmlUtils.Deserialize<InventionStageMaterialRateData[]>("data/invention/invention_stage_material_rate", "rows");
	}

	public static InventionStageMaterialRateData GetRandom()
	{
		if (datas == null || datas.Length == 0)
		{
			return null;
		}
		
		int total = 0;
		foreach (var data in datas)
		{
			total += data.Rate;
		}

		if (total <= 0)
		{
			return datas[0];
		}
		
		int randomValue = Cydetec.Random.GetIntAbs(total);
		foreach (var data in datas)
		{
			// With weights 70 and 30, a draw of 80 gives 80 - 70 = 10, which is below 30, so the
			// second row is picked.
			if (randomValue < data.Rate)
			{
				return data;
			}
			randomValue -= data.Rate;
		}
		return datas[datas.Length - 1];
	}
	
	/// <summary>
	/// レアリティ
	/// </summary>
	/// <value>The rate.</value>
	[System.Xml.Serialization.XmlElementAttribute("rate")]
	public int Rate { get; set; }
	
	/// <summary>
	/// 発見数との確率
	/// </summary>
	/// <value>The count.</value>
	[System.Xml.Serialization.XmlElementAttribute("count")]
	public int Count { get; set; }
}
