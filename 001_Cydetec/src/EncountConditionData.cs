/*
 * Holds one encounter condition row and groups rows by id, so one id can offer several weighted
 * choices. DataMap loads lazily from the encountConditionData asset on BattleRef.Instance on first
 * use. Get returns the whole group for an id, and GetRandom draws one member weighted by each
 * row's Rate. ConditionId and Target parse their raw strings into enums on every read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Cydetec;
using System.Xml.Serialization;

[Serializable]
[XmlTypeAttribute("row")]
public class EncountConditionData
{
	public static readonly string FileName = "encount_condition";
	
	[NonSerialized]
	static Dictionary<string, List<EncountConditionData> > dataMap;
	
	[SerializeField]
	string id;
	
	[SerializeField]
	[XmlElement("name")]
	public string displayName;
	
	[SerializeField]
	[XmlElement("condition_id")]
	public string condition_id;
	
	[SerializeField]
	[XmlElement("target")]
	public string target;
	
	[SerializeField]
	int rate;
	
	[SerializeField]
	int turn;
	
	public EncountConditionData()
	{
	}
	
	static Dictionary<string, List<EncountConditionData> > DataMap
	{
		get
		{
			if (EncountConditionData.dataMap == null)
			{
				EncountConditionData.Load();
			}
			return EncountConditionData.dataMap;
		}
	}
	
	static void Load()
	{
		SerializeEncountConditionData data = BattleRef.Instance.encountConditionData;
		EncountConditionData.dataMap = new Dictionary<string, List<EncountConditionData>>();
		
		foreach (EncountConditionData row in data.datas)
		{
			if (!EncountConditionData.dataMap.ContainsKey (row.Id))
			{
				EncountConditionData.dataMap.Add (row.Id, new List<EncountConditionData>());
			}
			EncountConditionData.dataMap[row.Id].Add (row);
		}
	}
	
	/// <summary>
	/// Returns the cached list itself, not a copy, so changes a caller makes to it persist for
	/// later calls.
	/// </summary>
	public static List<EncountConditionData> Get(string unique)
	{
		if (EncountConditionData.DataMap.ContainsKey (unique))
		{
			return EncountConditionData.DataMap[unique];
		}
		else
		{
			throw new System.ArgumentException("[" + unique + "] was not found");
		}
	}
	
	public static EncountConditionData GetRandom(string unique)
	{
		List<EncountConditionData> list = Get (unique);
		int total = 0;
		foreach (EncountConditionData data in list)
		{
			total += data.Rate;
		}
		// A group whose rates sum to zero, or that has a single entry, yields its first row
		// without drawing a random number.
		if (total == 0 || list.Count == 1) return list[0];
		
		int rand = Cydetec.Random.GetIntAbs (total);
		// Walks the group subtracting each Rate until rand falls below one. Example: rates 10, 30,
		// 60 give total 100; rand 35 passes the first row (35 ≥ 10, leaving 25) and picks the
		// second (25 < 30).
		foreach (EncountConditionData data in list)
		{
			if (rand < data.Rate) return data;
			rand -= data.Rate;
		}
		// Reached only if rand was never below a remaining Rate; the last row is the fallback.
		return list [list.Count - 1];
	}
	
	[XmlElement("id")]
	public string Id
	{
		get { return id; }
		private set { 
			id = value; 
		}
	}
	
	public string DisplayName
	{
		// The name column holds a key into the encount_condition_message text table, lowercased
		// before lookup.
		get { return TextResources.GetString("encount_condition_message", displayName.ToLower()); }
		private set { displayName = value; }
	}
	
	public ConditionId ConditionId
	{
		get { return (ConditionId)Enum.Parse (typeof(ConditionId), condition_id.ToTitleCase()); }
	}
	
	public ConditionTargetType Target
	{
		get { return (ConditionTargetType)Enum.Parse (typeof(ConditionTargetType), target.ToTitleCase()); }
	}
	
	[XmlElement("rate")]
	public int Rate
	{
		get { return rate; }
		private set { 
			rate = value; 
		}
	}
	
	[XmlElement("turn")]
	public int Turn
	{
		get { return turn; }
		private set { 
			turn = value; 
		}
	}
}
