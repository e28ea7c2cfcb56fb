/*
 * Names the character summoned by an item or skill and the battle action it performs. ItemData
 * nests it under "summon". Unlike AttackData, it stores its enums directly rather than as strings.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using Cydetec;

[XmlType("summon_data")]
[Serializable]
public class SummonData
{
	[SerializeField]
	private StatusName statusName;
	[SerializeField]
	private BattleActionType actionType;

	[XmlElement("status_name")]
	public StatusName StatusName
	{
		get { return statusName; }
		private set { statusName = value; }
	}
	
	[XmlElement("action_type")]
	public BattleActionType ActionType
	{
		get { return actionType; }
		private set { actionType = value; }
	}
}
