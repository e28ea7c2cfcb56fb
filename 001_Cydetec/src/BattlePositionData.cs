/*
 * Holds one placement row, with coordinates plus count and number, and groups the rows by id for
 * lookup. The first Get call triggers Load through DataMap. Load reads the battlePositionData
 * asset from BattleRef.Instance into a static map from each id to the list of its rows. Get then
 * narrows that list to the rows whose Count equals the requested count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Cydetec;
using System.Linq;
using System.Xml.Serialization;

[Serializable]
[XmlTypeAttribute("row")]
public class BattlePositionData
{
	public static readonly string FileName = "battle_position";
	
	[NonSerialized]
	static Dictionary<string, List<BattlePositionData> > dataMap;
	
	[SerializeField]
	string id;
	
	[SerializeField]
	string name;
	
	[SerializeField]
	int count;
	
	[SerializeField]
	int number;
	
	[SerializeField]
	int _x;
	
	[SerializeField]
	int _y;
	
	[SerializeField]
	int _z;
	
	public BattlePositionData()
	{			
	}
	
	static Dictionary<string, List<BattlePositionData> > DataMap
	{
		get
		{
			if (BattlePositionData.dataMap == null)
			{
				BattlePositionData.Load();
			}
			return BattlePositionData.dataMap;
		}
	}
	
	static void Load()
	{
		SerializeBattlePositionData data = BattleRef.Instance.battlePositionData;
		BattlePositionData.dataMap = new Dictionary<string, List<BattlePositionData> >();
		
		foreach (BattlePositionData row in data.datas)
		{
			// Creates the list the first time an id is seen, so rows with a repeated id are
			// collected instead of throwing.
			if (!BattlePositionData.dataMap.ContainsKey (row.Id))
			{
				BattlePositionData.dataMap.Add(row.Id, new List<BattlePositionData>());
			}
			BattlePositionData.dataMap[row.Id].Add (row);
		}
	}
	
	public static List<BattlePositionData> Get(string unique, int count)
	{
		if (BattlePositionData.DataMap.ContainsKey (unique))
		{
			// Returns a new filtered list. If the id exists but no row has that count, the result
			// is empty rather than an exception. Example: rows with counts 1, 2, 2 and count 2
			// give two rows.
			return BattlePositionData.DataMap[unique].Where(p => p.Count == count).ToList();
		}
		else
		{
			throw new System.ArgumentException("[" + unique + "] was not found");
		}
	}
	
	[XmlElement("id")]
	public string Id
	{
		get { return id; }
		private set { 
			id = value; 
		}
	}
	
	[XmlElement("name")]
	public string Name
	{
		get { return name; }
		private set { 
			name = value; 
		}
	}
	
	[XmlElement("count")]
	public int Count
	{
		get { return count; }
		private set { 
			count = value; 
		}
	}
	
	[XmlElement("number")]
	public int Number
	{
		get { return number; }
		private set { 
			number = value; 
		}
	}
	
	[XmlElement("x")]
	public int X
	{
		get { return _x; }
		private set { 
			_x = value; 
		}
	}
	
	[XmlElement("y")]
	public int Y
	{
		get { return _y; }
		private set { 
			_y = value; 
		}
	}
	
	[XmlElement("z")]
	public int Z
	{
		get { return _z; }
		private set { 
			_z = value; 
		}
	}
}
