/*
 * Unity asset holding BattleConditionData rows as one serialized array.
 */
using System;
using UnityEngine;

[Serializable]
public class SerializeBattleConditionData : ScriptableObject
{
	public BattleConditionData[] datas;
}
