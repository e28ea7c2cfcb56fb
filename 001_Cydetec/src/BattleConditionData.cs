/*
 * Holds one row of battle condition settings and serves a lazily built lookup from ConditionId to
 * row. The rows come from the battleConditionData asset on BattleRef.Instance. The first call to
 * Get fills a static dictionary, and every later call reuses it. String columns such as
 * damage_type, recovery_condition and action_type stay raw and are parsed into enums only when
 * their properties are read. A bad value in one of those columns therefore fails on read, except
 * id, which Load parses for every row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Cydetec;
using System.Xml.Serialization;

[Serializable]
[XmlTypeAttribute("row")]
public class BattleConditionData
{
	public static readonly string FileName = "battle_condition";
	
	/// <summary>
	/// Keyed by the parsed Id; stays null until the first DataMap read calls Load.
	/// </summary>
	static Dictionary<ConditionId, BattleConditionData> dataMap;
	
	[SerializeField]
	[XmlElement("id")]
	public string id;
	
	[SerializeField]
	[XmlElement("damage_type")]
	public string damage_type;
	
	[SerializeField]
	bool ignore_speed;
	
	[SerializeField]
	bool recovery_attack;
	
	[SerializeField]
	[XmlElement("recovery_condition")]
	public string recovery_condition;
	
	[SerializeField]
	[XmlElement("action_type")]
	public string action_type;
	
	[SerializeField]
	bool smoke_effect;
	
	[SerializeField]
	int skip_rate;
	
	[SerializeField]
	int power;
	
	[SerializeField]
	int technic;
	
	[SerializeField]
	int speed;
	
	[SerializeField]
	int defence;
	
	[SerializeField]
	int avoid_rate;
	
	[SerializeField]
	int skill_hit_rate;
	
	[SerializeField]
	string symbol_name;
	
	public BattleConditionData()
	{			
	}
	
	/// <summary>
	/// Lazy accessor: the null check makes Load run on first use only, and BattleRef.Instance must
	/// resolve at that moment.
	/// </summary>
	static Dictionary<ConditionId, BattleConditionData> DataMap
	{
		get
		{
			if (BattleConditionData.dataMap == null)
			{
				BattleConditionData.Load();
			}
			return BattleConditionData.dataMap;
		}
	}
	
	/// <summary>
	/// Builds a new dictionary from the serialized rows in list order. Dictionary.Add throws
	/// ArgumentException if two rows parse to the same ConditionId, and row.Id throws if an id
	/// names no ConditionId member.
	/// </summary>
	static void Load()
	{
		SerializeBattleConditionData data = BattleRef.Instance.battleConditionData;
		BattleConditionData.dataMap = new Dictionary<ConditionId, BattleConditionData>();
		
		foreach (BattleConditionData row in data.datas)
		{
			BattleConditionData.dataMap.Add (row.Id, row);
		}
	}
	
	/// <summary>
	/// Throws ArgumentException instead of returning null when no row has the given id, so callers
	/// need not null-check the result.
	/// </summary>
	public static BattleConditionData Get(ConditionId id)
	{
		if (BattleConditionData.DataMap.ContainsKey (id))
		{
			return BattleConditionData.DataMap [id];
		}
		else
		{
			throw new System.ArgumentException("[" + id + "] was not found");
		}
	}
	
	public ConditionId Id
	{
		// Parsed on every read: the raw id goes through ToTitleCase and then Enum.Parse, which
		// throws ArgumentException when the text matches no ConditionId name.
		get { return (ConditionId)Enum.Parse (typeof(ConditionId), id.ToTitleCase()); }
	}
	
	public string DisplayName
	{
		// Looks the name up in the condition_name text table by the lowercased raw id, not by the
		// enum form.
		get { return TextResources.GetString("condition_name", id.ToLower()); }
	}
	
	public DamageType DamageType
	{
		get { return (DamageType)Enum.Parse (typeof(DamageType), damage_type.ToTitleCase()); }
	}
	
	/// <summary>
	/// Unity stores the private field through SerializeField; the property only exposes it, with a
	/// private setter.
	/// </summary>
	[XmlElement("ignore_speed")]
	public bool IgnoreSpeed
	{
		get { return ignore_speed; }
		private set { 
			ignore_speed = value; 
		}
	}
	
	[XmlElement("recovery_attack")]
	public bool RecoveryAttack
	{
		get { return recovery_attack; }
		private set { 
			recovery_attack = value; 
		}
	}
	
	/// <summary>
	/// Same parse as Id but on recovery_condition; an empty or unmatched column throws when this is
	/// read.
	/// </summary>
	public ConditionId RecoveryCondition
	{
		get { return (ConditionId)Enum.Parse (typeof(ConditionId), recovery_condition.ToTitleCase()); }
	}
	
	public BattleActionType ActionType
	{
		get { return (BattleActionType)Enum.Parse (typeof(BattleActionType), action_type.ToTitleCase()); }
	}
	
	[XmlElement("smoke_effect")]
	public bool smokeEffect
	{
		get { return smoke_effect; }
		private set { 
			smoke_effect = value; 
		}
	}
	
	[XmlElement("skip_rate")]
	public int SkipRate
	{
		get { return skip_rate; }
		private set { 
			skip_rate = value; 
		}
	}
	
	[XmlElement("power")]
	public int Power
	{
		get { return power; }
		private set { 
			power = value; 
		}
	}
	
	[XmlElement("technic")]
	public int Technic
	{
		get { return technic; }
		private set { 
			technic = value; 
		}
	}
	
	[XmlElement("speed")]
	public int Speed
	{
		get { return speed; }
		private set { 
			speed = value; 
		}
	}
	
	[XmlElement("defence")]
	public int Defence
	{
		get { return defence; }
		private set { 
			defence = value; 
		}
	}
	
	[XmlElement("avoid_rate")]
	public int AvoidRate
	{
		get { return avoid_rate; }
		private set { 
			avoid_rate = value; 
		}
	}
	
	[XmlElement("skill_hit_rate")]
	public int SkillHitRate
	{
		get { return skill_hit_rate; }
		private set { 
			skill_hit_rate = value; 
		}
	}
	
	[XmlElement("symbol_name")]
	public string SymbolName
	{
		get { return symbol_name; }
		private set { 
			symbol_name = value; 
		}
	}
}
