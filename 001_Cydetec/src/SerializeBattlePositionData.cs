/*
 * Unity asset holding BattlePositionData rows as one serialized array.
 */
using System;
using UnityEngine;

[Serializable]
public class SerializeBattlePositionData : ScriptableObject
{
	public BattlePositionData[] datas;
}
