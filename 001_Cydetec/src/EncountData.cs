/*
 * Encounter table rows, kept as Unity-serialized columns that also carry XML element names, with
 * each row naming an enemy group, a weight, battle options and presentation assets. All rows come
 * from the asset at BattleRef.Instance.encountData and are grouped by id on first use, so one id
 * can hold several alternative encounters. GetRandom picks one of them by weight, and GetEnemyData
 * follows its EnemyGroupId into EnemyGroupData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using Cydetec;

[Serializable]
[XmlTypeAttribute("row")]
public class EncountData
{

	static readonly public string FileName = "encount_data";

	#region カラム

	[SerializeField]
	private string id;

	[XmlElement("id")]
	public string Id { get { return id; } private set { id = value; } }

	[SerializeField]
	private string enemy_group_id;

	[XmlElement("enemy_group_id")]
	public string EnemyGroupId { get { return enemy_group_id; } private set { enemy_group_id = value; } }

	[SerializeField]
	private int rate;

	[XmlElement("rate")]
	public int Rate { get { return rate; } private set { rate = value; } }

	[SerializeField]
	[XmlElement("enemy_type")]
	public string enemy_type;

	[XmlIgnore]
	public EnemyType EnemyType {
		get {
			// Parsed on every access and never cached, in any letter case ("lastboss" is LastBoss).
			// A value that names no EnemyType member throws here, not at load time.
			return (EnemyType)Enum.Parse(typeof(EnemyType), enemy_type, true);
		}
	}

	[SerializeField]
	private string script_name;

	[XmlElement("script_name")]
	public string ScriptName { get { return script_name; } private set { script_name = value; } }

	[SerializeField]
	private string battle_position_id;

	[XmlElement("battle_position_id")]
	public string Position { get { return battle_position_id; } private set { battle_position_id = value; } }

	[SerializeField]
	private string bg_name;

	[XmlElement("bg_name")]
	public string BgName { get { return bg_name; } private set { bg_name = value; } }

	[SerializeField]
	private string encount_condition_id;

	[XmlElement("encount_condition_id")]
	public string EncountConditionId { get { return encount_condition_id; } private set { encount_condition_id = value; } }

	[SerializeField]
	private bool use_skill;

	[XmlElement("use_skill")]
	public bool UseSkill { get { return use_skill; } private set { use_skill = value; } }
	
	[SerializeField]
	private bool use_item;

	[XmlElement("use_item")]
	public bool UseItem { get { return use_item; } private set { use_item = value; } }

	[SerializeField]
	private bool use_escape;

	[XmlElement("use_escape")]
	public bool UseEscape { get { return use_escape; } private set { use_escape = value; } }

	[SerializeField]
	private bool not_dead;

	[XmlElement("not_dead")]
	public bool NotDead { get { return not_dead; } private set { not_dead = value; } }

	[SerializeField]
	private string bgm;

	[XmlElement("bgm")]
	public string Bgm { get { return bgm; } private set { bgm = value; } }

	#endregion

	[NonSerialized]
	private static Dictionary<string, List<EncountData>> dataMap;

	/// <summary>
	/// Loads on first access only; after that the map is kept, so later changes to the asset's
	/// array are not picked up.
	/// </summary>
	private static Dictionary<string, List<EncountData>> DataMap {
		get {
			if (null == dataMap) {
				Load();
			}
			return dataMap;
		}
	}

	private static void Load()
	{
		SerializeEncountData serializeData = BattleRef.Instance.encountData;
		dataMap = new Dictionary<string, List<EncountData>>();
		// Rows sharing an id keep their asset order in one list, and GetRandom walks them in that
		// order.
		foreach (var data in serializeData.datas) {
			if (!dataMap.ContainsKey(data.Id)) {
				dataMap.Add(data.Id, new List<EncountData>());
			}
			dataMap[data.Id].Add(data);
		}
	}

	public static List<string> IdList {
		get {
			var keys = new List<string>();
			foreach (var key in DataMap.Keys) {
				keys.Add(key);
			}
			return keys;
		}
	}

	/// <summary>
	/// An unknown id throws ArgumentException rather than returning null or an empty list.
	/// </summary>
	public static List<EncountData> Get(string unique)
	{
		if (DataMap.ContainsKey(unique)) {
			return DataMap[unique];
		}
		throw new ArgumentException("[" + unique + "] was not found");
	}

	public static EncountData GetRandom(string unique)
	{
		var dataList = EncountData.Get(unique);
		var all = 0;
		foreach (var it in dataList) {
			all += it.Rate;
		}
		// Every list in the map has at least one row, so index 0 exists; a total weight of zero
		// skips the roll and returns the first row.
		if (all == 0 || dataList.Count == 1) {
			return dataList[0];
		}

		// Walks the weights cumulatively: for rates 30 and 70, all is 100; a roll of 45 is not
		// below 30, drops to 15, and is below 70, so the second row wins.
		var rate = Cydetec.Random.GetIntAbs(all);

		foreach (var it in dataList) {
			if (rate < it.Rate) {
				return it;
			}
			rate -= it.Rate;
		}
		// Reached when the roll outlasts every weight; the last row is returned then.
		return dataList[dataList.Count - 1];
	}

	public List<EnemyGroupData> GetEnemyData()
	{
		return EnemyGroupData.Get(EnemyGroupId);
	}
}
