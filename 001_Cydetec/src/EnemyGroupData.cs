/*
 * Enemy group rows from the asset at BattleRef.Instance.enemyGroupData, indexed by id on the first
 * Get so that every row sharing an id becomes one member of that group's list. EncountData reaches
 * these lists through its EnemyGroupId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using Cydetec;

[Serializable]
[XmlTypeAttribute("row")]
public class EnemyGroupData
{

	static readonly public string FileName = "enemy_group";

	#region カラム

	[SerializeField]
	private string id;

	[XmlElement("id")]
	public string Id { get { return id; } private set { id = value; } }

	[SerializeField]
	private string name;

	[XmlElement("name")]
	public string Name { get { return name; } private set { name = value; } }

	[SerializeField]
	[XmlElement("battle_character_id")]
	public string battle_character_id;

	[XmlIgnore]
	public StatusName BattleCharacterId {
		get {
			// ToTitleCase is applied before a case-sensitive Enum.Parse; a value with no
			// StatusName match throws on access, not while loading.
			return (StatusName)Enum.Parse(typeof(StatusName), battle_character_id.ToTitleCase());
		}
	}
	
	[SerializeField]
	private bool active;

	[XmlElement("active")]
	public bool Active { get { return active; } private set { active = value; } }

	[SerializeField]
	private int continuous_id;

	[XmlElement("continuous_id")]
	public int ContinuousId { get { return continuous_id; } private set { continuous_id = value; } }

	#endregion

	[NonSerialized]
	private static Dictionary<string, List<EnemyGroupData>> dataMap;

	private static Dictionary<string, List<EnemyGroupData>> DataMap {
		get {
			if (null == dataMap) {
				Load();
			}
			return dataMap;
		}

	}

	private static void Load()
	{
		SerializeEnemyGroupData serializeData = BattleRef.Instance.enemyGroupData;
		dataMap = new Dictionary<string, List<EnemyGroupData>>();
		foreach (var data in serializeData.datas) {
			if (!dataMap.ContainsKey(data.Id)) {
				dataMap.Add(data.Id, new List<EnemyGroupData>());
			}
			dataMap[data.Id].Add(data);
		}
	}

	public static List<EnemyGroupData> Get(string unique)
	{
		if (DataMap.ContainsKey(unique)) {
			return DataMap[unique];
		}
		// Missing ids throw ArgumentException; the list returned is the cached one itself, so
		// changing it alters later Get results.
		throw new ArgumentException("[" + unique + "] was not found");
	}

}
