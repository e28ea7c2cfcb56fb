/*
 * Holds one row of battle action data read from XML, where many rows may share one StatusName id.
 * On first access DataMap builds the id-to-list map from BattleRef.Instance.battleActionData, and
 * Get serves lists from that cached map. Enum-valued properties parse their stored strings on
 * every read. CopySpriteData produces a clone whose blank visual fields fall back to another row,
 * and the two priority methods rank action types by fixed numbers.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using Cydetec;

[Serializable]
[XmlType("row")]
public class BattleActionData
{
	[NonSerialized]
	public static readonly string FileName = "battle_action";

	/// <summary>
	/// Filled once by Load and not rebuilt afterwards; rows with the same id keep their order from
	/// the XML.
	/// </summary>
	static private Dictionary<StatusName, List<BattleActionData>> dataMap = null;

	[SerializeField] private string id = null;
	[SerializeField, XmlElement("type")]
	public string type = null;
	[SerializeField] private string typeClone = null;
	[SerializeField] private string scriptName = null;
	[SerializeField] private int spriteCount = 0;
	[SerializeField] private bool spriteReverse = false;
	[SerializeField] private string spriteName1 = null;
	[SerializeField] private string spriteName2 = null;
	[SerializeField] private string spriteName3 = null;
	[SerializeField] private string effectName = null;
	[SerializeField] private string image = null;
	[SerializeField] private string hitEffect = null;
	[SerializeField] private string hitEffect2 = null;
	[SerializeField] private string cutinEffect = null;
	[SerializeField] private string value1 = null;
	[SerializeField] private string value2 = null;

	[NonSerialized] private List<string> spriteNameList = new List<string>();

	static Dictionary<StatusName, List<BattleActionData>> DataMap {
		get {
			if (dataMap == null) {
				Load();
			}
			return dataMap;
		}
	}
	
	private static void Load()
	{
		SerializeBattleActionData xml = BattleRef.Instance.battleActionData;
		dataMap = new Dictionary<StatusName, List<BattleActionData>>();
		// Init runs before grouping, so every stored row already has its sprite list built from
		// its own names.
		foreach (BattleActionData data in xml.datas) {
			data.Init();
			if (!dataMap.ContainsKey(data.Id)) {
				dataMap.Add(data.Id, new List<BattleActionData>());
			}
			dataMap[data.Id].Add(data);
		}
	}
	
	public static List<BattleActionData> Get(StatusName unique)
	{
		if (DataMap.ContainsKey(unique)) {
			return DataMap[unique];
		}
		else {
			// Unlike BattleActionPatternData.Get, a missing id throws here instead of returning an
			// empty result.
			throw new System.ArgumentException("[" + unique + "] was not found");
		}
	}

	//他のデータのスプライトパスを参照する
	public BattleActionData CopySpriteData(BattleActionData copyData)
	{
		// MemberwiseClone is shallow, so the clone starts out sharing this row's spriteNameList;
		// the Init call at the end gives it a list of its own.
		BattleActionData data = Clone();
		// SpriteCount and SpriteReverse always come from copyData, while the name fields below are
		// taken from it only where this row's value is null or empty.
		data.SpriteCount = copyData.SpriteCount;
		if (data.SpriteName1 == null || data.SpriteName1 == string.Empty) {
			data.SpriteName1 = copyData.SpriteName1;
		}
		if (data.SpriteName2 == null || data.SpriteName2 == string.Empty) {
			data.SpriteName2 = copyData.SpriteName2;
		}
		if (data.SpriteName3 == null || data.SpriteName3 == string.Empty) {
			data.SpriteName3 = copyData.SpriteName3;
		}
		if (data.EffectName == null || data.EffectName == string.Empty) {
			data.EffectName = copyData.EffectName;
		}
		if (data.Image == null || data.Image == string.Empty) {
			data.Image = copyData.Image;
		}
		if (data.HitEffect == null || data.HitEffect == string.Empty) {
			data.HitEffect = copyData.HitEffect;
		}
		if (data.HitEffect2 == null || data.HitEffect2 == string.Empty) {
			data.HitEffect2 = copyData.HitEffect2;
		}
		if (data.CutinEffect == null || data.CutinEffect == string.Empty) {
			data.CutinEffect = copyData.CutinEffect;
		}
		data.SpriteReverse = copyData.SpriteReverse;
		// Rebuilds the candidate sprite list so it includes any names filled in from copyData.
		data.Init();
		return data;
	}

	/// <summary>
	/// Fixed ranking: Dead 5, Wolf_man 4, Carrot 3, Tire 2, Wait 1, and every other type 0.
	/// </summary>
	public static int Priority(BattleActionType type)
	{
		switch (type) {
			case BattleActionType.Dead:
				return 5;
			case BattleActionType.Wolf_man:
				return 4;
			case BattleActionType.Carrot:
				return 3;
			case BattleActionType.Tire:
				return 2;
			case BattleActionType.Wait:
				return 1;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Ranks the three Zanzouken types 5, 6 and 7 in that order, with Zanzouken_max highest; every
	/// other type gets 0.
	/// </summary>
	public static int ZanzoukenPriority(BattleActionType type)
	{
		switch(type){
			case BattleActionType.Zanzouken:
				return 5;
			case BattleActionType.Zanzouken_2:
				return 6;
			case BattleActionType.Zanzouken_max:
				return 7;
			default:
				return 0;
		}
	}

	public void Init()
	{
		// SpriteName1 is always added, while SpriteName2 and SpriteName3 are added only when they
		// differ from the empty string, so after Init the list holds one to three entries.
		spriteNameList = new List<string>();
		spriteNameList.Add(SpriteName1);
		if (SpriteName2 != string.Empty)
			spriteNameList.Add(SpriteName2);
		if (SpriteName3 != string.Empty)
			spriteNameList.Add(SpriteName3);
	}

	public BattleActionData Clone()
	{
		return (BattleActionData)MemberwiseClone();
	}

	/// <summary>
	/// Picks one of the names built by Init, using an index from Cydetec.Random.GetIntAbs over the
	/// list count; a row with a single name always returns that name. The empty-string branch
	/// applies only while the list is still empty.
	/// </summary>
	public string SpriteName {
		get {
			if (spriteNameList.Count == 0)
				return string.Empty;
			int index = Cydetec.Random.GetIntAbs(spriteNameList.Count);
			return spriteNameList[index];
		}
	}

	[XmlElement("id")]
	public StatusName Id { get{return id.ToTitleCase().ToEnum<StatusName>();} private set{id = value.ToString();}}
	public string DisplayName { get {
			// The lookup key is the lower-cased Type name, so BattleActionType.Carrot reads the
			// key carrot from the battle_action_name table.
			return TextResources.GetString("battle_action_name", Type.ToString().ToLower() + "");
		} }
	/// <summary>
	/// Parsed from the public type field on every read, in the same way as Id.
	/// </summary>
	public BattleActionType Type { get{return type.ToTitleCase().ToEnum<BattleActionType>();} }
	[XmlElement("type_clone")]
	public string TypeClone { get{return typeClone;} private set{typeClone = value;} }
	[XmlElement("script_name")]
	public string ScriptName { get{return scriptName;} private set{scriptName = value;} }
	[XmlElement("sprite_count")]
	public int SpriteCount { get{return spriteCount;} private set{spriteCount = value;} }
	[XmlElement("sprite_reverse")]
	public bool SpriteReverse { get{return spriteReverse;} private set{spriteReverse = value;} }
	[XmlElement("sprite_name1")]
	public string SpriteName1 {get{ return spriteName1; } private set{spriteName1 = value;}}
	[XmlElement("sprite_name2")]
	public string SpriteName2 { get { return spriteName2; } private set{spriteName2 = value;}}
	[XmlElement("sprite_name3")]
	public string SpriteName3{ get { return spriteName3; } private set{spriteName3 = value;}}
	[XmlElement("effect_name")]
	public string EffectName { get { return effectName; } private set{effectName = value;}}
	[XmlElement("image")]
	public string Image { get { return image; } private set { image = value;} }
	[XmlElement("hit_effect")]
	public string HitEffect { get { return hitEffect; } private set{hitEffect = value;}}
	[XmlElement("hit_effect2")]
	public string HitEffect2 { get { return hitEffect2; } private set{hitEffect2 = value;}}
	[XmlElement("cutin_effect")]
	public string CutinEffect { get { return cutinEffect; } private set{cutinEffect = value;}}
	[XmlElement("value1")]
	public string Value1 { get { return value1; } private set { value1 = value; } }
	[XmlElement("value2")]
	public string Value2 { get { return value2; } private set{value2 = value;}}
}
