/*
 * Unity asset holding BattleActionPatternData rows as one serialized array.
 */
using System;
using UnityEngine;

[Serializable]
public class SerializeBattleActionPatternData : ScriptableObject
{
	public BattleActionPatternData[] datas;
}
