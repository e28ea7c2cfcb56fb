/*
 * Holds one row of battle action pattern data and indexes all rows in two levels: first by
 * StatusName id, then by action id string, with the rows kept in XML order. The map is built
 * lazily on first access from BattleRef.Instance.battleActionPatternData and then cached. Pattern,
 * Type and SkillName are parsed from their strings with Enum.Parse on each read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Cydetec;

[Serializable]
[XmlType("row")]
public class BattleActionPatternData
{
	[NonSerialized]
	public static readonly string FileName = "battle_action_pattern";

	static private Dictionary<StatusName, Dictionary<string, List<BattleActionPatternData>>> dataMap = null;
	[XmlElement("id"), SerializeField] public string id = null; 
	[SerializeField] private string actionId = null;

	[XmlElement("pattern"), SerializeField] public string pattern = null;
	[XmlElement("battle_action_type"), SerializeField] public string battle_action_type = null;
	[SerializeField] private string skill_id = null;
	[SerializeField] private int rate = 0;

	private static Dictionary<StatusName, Dictionary<string, List<BattleActionPatternData>>> DataMap {
		get {
			if (dataMap == null) {
				Load();
			}
			return dataMap;
		}
			
	}
	
	private static void Load()
	{
		SerializeBattleActionPatternData xml = BattleRef.Instance.battleActionPatternData;
		dataMap = new Dictionary<StatusName, Dictionary<string, List<BattleActionPatternData>>>();
		foreach (BattleActionPatternData data in xml.datas) {
			if (!dataMap.ContainsKey(data.Id)) {
				dataMap.Add(data.Id, new Dictionary<string, List<BattleActionPatternData>>());
			}
			if (!dataMap[data.Id].ContainsKey(data.ActionId)) {
				dataMap[data.Id].Add(data.ActionId, new List<BattleActionPatternData>());
			}
			// Rows that share both id and action id end up in one list.
			dataMap[data.Id][data.ActionId].Add(data);
		}
	}

	public static Dictionary<string, List<BattleActionPatternData>> Get(StatusName unique)
	{
		if(DataMap.ContainsKey(unique))
			return DataMap[unique];
		// An id with no rows yields a fresh empty dictionary rather than an exception. That
		// dictionary is not stored in the map, so entries added to it are not kept.
		return new Dictionary<string, List<BattleActionPatternData>>();
	}
	
	/// <summary>
	/// Enum.Parse throws ArgumentException when the title-cased string names no StatusName member;
	/// the same holds for Pattern, Type and SkillName.
	/// </summary>
	public StatusName Id { get { return (StatusName)Enum.Parse(typeof(StatusName), id.ToTitleCase()); } }
	[XmlElement("action_id")]
	public string ActionId { get{return actionId;} private set{actionId = value;}}
	public ActionPattern Pattern { get { return (ActionPattern)Enum.Parse(typeof(ActionPattern), pattern.ToTitleCase()); } }
	public BattleActionType Type { get { return (BattleActionType)Enum.Parse(typeof(BattleActionType), battle_action_type.ToTitleCase()); } }
	
	[XmlElement("skill_id")]
	public string SkillId { get{return skill_id;} private set{skill_id = value;}}
	public SkillName SkillName { get{return (SkillName)Enum.Parse(typeof(SkillName), SkillId.ToTitleCase());} }
	[XmlElement("rate")]
	public int Rate { get{return rate;} private set{rate = value;}}
}
