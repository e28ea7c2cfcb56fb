/*
 * One condition entry in a skill, deserialized from an XML row: a condition ID, whether the entry
 * removes or applies it, a rate and a turn count. The ID is stored as a string and parsed with
 * Enum.Parse on each read, so a name that is not a ConditionId member makes the getter throw.
 * Display texts are looked up by the lowercased enum name in three tables.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using Cydetec;

[System.Serializable]
[XmlType("row")]
public class ConditionParamData
{

	[SerializeField]
	string uniqueId;
	[SerializeField]
	string conditionId;
	[SerializeField]
	bool recoverFlag;
	[SerializeField]
	int rate;
	[SerializeField]
	int turn;

	public ConditionParamData ()
	{

	}

	/// <summary>
	/// Stores the enum through the private setter, which keeps its name as the text that is
	/// serialized.
	/// </summary>
	public ConditionParamData (ConditionId id, bool recover, int rate, int turn)
	{
		ConditionId = id;
		RecoverFlag = recover;
		Rate = rate;
		Turn = turn;
	}
	/// <summary>
	/// ユニークのID
	/// </summary>
	/// <value>The unique identifier.</value>
	[XmlElement("unique_id")]
	public string UniqueId {
		get {
			return uniqueId;
		}
		set {
			uniqueId = value;
		}
	}
	/// <summary>
	/// 状態のID
	/// </summary>
	/// <value>The condition identifier.</value>
	[XmlElement("condition_id")]
	public ConditionId ConditionId {
		get {
			return (ConditionId)System.Enum.Parse (typeof(ConditionId), conditionId);
		}
		private set {
			conditionId = value.ToString ();
		}
	}

	/// <summary>
	/// Name text from the "condition_name" table, keyed by the lowercased ConditionId.
	/// </summary>
	public string DisplayName {
		get {
			return TextResources.GetString ("condition_name", this.ConditionId.ToString ().ToLower ());
		}
	}

	public string DisplayNameAdd {
		get {
			return TextResources.GetString ("condition_add", this.ConditionId.ToString ().ToLower ());
		}
	}
	public string DisplayNameRemove {
		get {
			return TextResources.GetString ("condition_remove", this.ConditionId.ToString ().ToLower ());
		}
	}
	/// <summary>
	/// 状態を治すか付与するか
	/// </summary>
	/// <value>The recover flag.</value>
	[XmlElement("recover_flag")]
	public bool RecoverFlag {
		// When true, AddSkillCondition removes this condition; when false, it rolls to add the
		// condition for Turn turns.
		get {
			return recoverFlag;
		}
		private set {
			recoverFlag = value;
		}
	}
	/// <summary>
	/// 付与する確率
	/// </summary>
	/// <value>The rate.</value>
	[XmlElement("rate")]
	public int Rate {
		get {
			return rate;
		}
		private set {
			rate = value;
		}
	}
	/// <summary>
	/// 状態の適用ターン数
	/// </summary>
	/// <value>The turn.</value>
	[XmlElement("turn")]
	public int Turn {
		get {
			return turn;
		}
		private set {
			turn = value;
		}
	}
}
