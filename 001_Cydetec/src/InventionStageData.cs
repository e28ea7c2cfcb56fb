using System;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

[System.Xml.Serialization.XmlTypeAttribute("row")]
public class InventionStageData
{
	/// <summary>
	/// Kept in file order; StateCount depends on that order.
	/// </summary>
	private static InventionStageData[] datas;
	private static Dictionary<string , InventionStageData> dataMap;
	
	static InventionStageData()
	{
		datas = XmlUtils.Deserialize<InventionStageData[]>("data/invention/invention_stage", "rows");
		dataMap = new Dictionary<string , InventionStageData>();
		
		foreach (var data in datas)
		{
			data.Init();
			// A duplicate stage Id throws from Add during type initialization.
			dataMap.Add(data.Id , data);
		}
	}
	
	public static InventionStageData Get(string unique)
	{
		if (dataMap.ContainsKey(unique))
		{
			return dataMap[unique];
		}
		else
		{
			throw new ArgumentException("[" + unique + "] was not found");
		}
	}

	/// <summary>
	/// 開放されているステージ数
	/// </summary>
	/// <value>The state count.</value>
	public static int StateCount
	{
		get
		{
			int total = 0;
            // Counts open stages from the start and stops at the first closed one, so a later open
            // stage after a closed one is not counted.
            foreach (var data in datas)
            {
                if (!data.Opened)
                {
					return total;
				}
				++total;
			}
			return total;
		}
	}
	
	/// <summary>
	/// 開放済みかどうかの判定
	/// </summary>
	/// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
	public bool Opened
	{
		get
		{
			if (AppInfo.Debug && GameDebug.InventionStageOpen)
			{
				return true;
			}
			// "-1" marks a stage open from the start, needing no completed set.
			if (OpenSetId == "-1")
			{
				return true;
			}
			return InventionBag.IsGroupCompleted(OpenSetId);
		}
	}

	/// <summary>
	/// ID
	/// </summary>
	[System.Xml.Serialization.XmlElementAttribute("id")]
	public string Id { get; set; }
	
	/// <summary>
	/// 名前
	/// </summary>
	/// <value>The display name.</value>
	public string DisplayName
	{
		get
		{
			return TextResources.GetString("invention_stages",  "id" + Id);
		}
	}
	
	/// <summary>
	/// 説明文
	/// </summary>
	/// <value>The description.</value>
	public string Description
	{
		get
		{
			return TextResources.GetString("invention_stage_descriptions",  "id" + Id);
		}
	}
	
	/// <summary>
	/// 開放済みになる発明のグループID
	/// </summary>
	/// <value>The open group id.</value>
	[System.Xml.Serialization.XmlElementAttribute("open_set_id")]
	public string OpenSetId { get; set; }
	
	/// <summary>
	/// 背景画像
	/// </summary>
	/// <value>The bg.</value>
	[System.Xml.Serialization.XmlElementAttribute("bg")]
	public string Bg { get; set; }
	
	/// <summary>
	/// 所要時間(分)
	/// </summary>
	/// <value>The time minuts.</value>
	[System.Xml.Serialization.XmlElementAttribute("time_minuts")]
	public int TimeMinuts { get; set; }
    
    public int TimeSeconds
    {
        get
        {
            // e.g. 30 minutes gives 1800 seconds.
            return TimeMinuts * 60;
        }
    }

	
	/// <summary>
	/// 一回の探索時間で発見できる素材の数
	/// </summary>
	/// <value>The count.</value>
	[System.Xml.Serialization.XmlElementAttribute("count")]
	public int Count { get; set; }
	
	/// <summary>
	/// レアリティ１
	/// </summary>
	/// <value>The rate1.</value>
	[System.Xml.Serialization.XmlElementAttribute("rate1")]
	public int Rate1 { get; set; }
	
	/// <summary>
	/// レアリティ２
	/// </summary>
	/// <value>The rate2.</value>
	[System.Xml.Serialization.XmlElementAttribute("rate2")]
	public int Rate2 { get; set; }
	
	/// <summary>
	/// レアリティ３
	/// </summary>
	/// <value>The rate3.</value>
	[System.Xml.Serialization.XmlElementAttribute("rate3")]
	public int Rate3 { get; set; }
	
	/// <summary>
	/// レアリティ４
	/// </summary>
	/// <value>The rate4.</value>
	[System.Xml.Serialization.XmlElementAttribute("rate4")]
	public int Rate4 { get; set; }
	
	/// <summary>
	/// レアリティ５
	/// </summary>
	/// <value>The rate5.</value>
	[System.Xml.Serialization.XmlElementAttribute("rate5")]
	public int Rate5 { get; set; }

	/// <summary>
	/// レアリティ用のデータ(0〜4)
	/// </summary>
	private List<Item> rates;
	
	/// <summary>
	/// データ初期化
	/// </summary>
	public void Init()
	{
		// 0〜4のレアリティデータ
		rates = new List<Item>();
		// Rarity ids 0..4 match the five groups in InventionStageMaterialData, so the order here
		// must stay aligned with them.
		rates.Add(new Item(0, Rate1));
		rates.Add(new Item(1, Rate2));
		rates.Add(new Item(2, Rate3));
		rates.Add(new Item(3, Rate4));
		rates.Add(new Item(4, Rate5));
	}
	
	/// <summary>
	/// ランダムにレアリティを取得する
	/// </summary>
	/// <returns>The random number.</returns>
	public int GetRandomNumber()
	{
		// Guards a call made before Init, returning the lowest rarity.
		if (rates == null || rates.Count == 0)
		{
			return 0;
		}
		
		int total = 0;
		foreach (var item in rates)
		{
			total += item.Rate;
		}
		
		// With all weights zero or less the first rarity is used, avoiding a draw from an empty
		// range.
		if (total <= 0)
		{
			return rates[0].Id;
		}
		
		// Weighted pick: with weights 50,30,20,0,0 (total 100) a draw of 85 skips 50 and 30,
		// leaving 5 < 20, giving rarity 2. Weights of zero are never picked.
		int randomValue = Cydetec.Random.GetIntAbs(total);
		foreach (var item in rates)
		{
			if (randomValue < item.Rate)
			{
				return item.Id;
			}
			randomValue -= item.Rate;
		}

		// Fallback if the loop finishes without a pick; a negative weight among positives can lead
		// here.
		return rates[rates.Count - 1].Id;
	}
	
	/// <summary>
	/// ランダム値を指定して、素材のIDを取得する
	/// </summary>
	/// <returns>The material.</returns>
	/// <param name="number">Number.</param>
	public string GetMaterial(int number)
	{
		// number is a rarity 0..4, normally from GetRandomNumber; it throws if the stage has no
		// material row.
		return InventionStageMaterialData.Get(Id).GetMaterial(number);
	}
	
	private class Item
	{
		public Item(int id, int rate)
		{
			Id = id;
			Rate = rate;
		}
		
		public int Id { get; private set; }
		public int Rate { get; private set; }
	}
}
