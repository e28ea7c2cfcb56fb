/*
 * Type-effectiveness table in which each row gives a rate for an attack type against a defence
 * type. On the first GetRate, the rows from BattleRef.Instance.strongPointRate are built into a
 * nested map keyed by attack, then by defence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using Cydetec;

[Serializable]
[XmlTypeAttribute("row")]
public class StrongPointRate
{

	static readonly public string FileName = "strong_point_rate";

	#region カラム

	[SerializeField]
	[XmlElement("attack_id")]
	public string attack_id;

	[XmlIgnore]
	public StrongPointType AttackId {
		get {
			// ToTitleCase comes before a case-sensitive Enum.Parse; an unknown name throws when
			// read, which first happens during Load.
			return (StrongPointType)Enum.Parse(typeof(StrongPointType), attack_id.ToTitleCase());
		}
	}

	[SerializeField]
	[XmlElement("defence_id")]
	public string defence_id;

	[XmlIgnore]
	public StrongPointType DefenceId {
		get {
			return (StrongPointType)Enum.Parse(typeof(StrongPointType), defence_id.ToTitleCase());
		}
	}

	[SerializeField]
	private int rate;

	[XmlElement("rate")]
	public int Rate { get { return rate; } private set { rate = value; } }

	#endregion

	[NonSerialized]
	private static Dictionary<StrongPointType, Dictionary<StrongPointType, int>> dataMap;

	private static Dictionary<StrongPointType, Dictionary<StrongPointType, int>> DataMap {
		get {
			if (null == dataMap) {
				Load();
			}
			return dataMap;
		}

	}

	private static void Load()
	{
		SerializeStrongPointRate serializeData = BattleRef.Instance.strongPointRate;
		dataMap = new Dictionary<StrongPointType, Dictionary<StrongPointType, int>>();
		foreach (var data in serializeData.datas) {
			if (!dataMap.ContainsKey(data.AttackId)) {
				dataMap.Add(data.AttackId, new Dictionary<StrongPointType, int>());
			}
			// A repeated attack and defence pair makes Dictionary.Add throw ArgumentException.
			dataMap[data.AttackId].Add(data.DefenceId, data.Rate);
		}
	}

	public static int GetRate(StrongPointType attackType, StrongPointType defenceType)
	{
		// A pair with no row throws KeyNotFoundException; no default rate is given.
		return DataMap[attackType][defenceType];
	}

}
