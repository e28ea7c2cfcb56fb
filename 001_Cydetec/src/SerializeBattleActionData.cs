/*
 * Unity asset holding BattleActionData rows as one serialized array.
 */
using System;
using UnityEngine;

[Serializable]
public class SerializeBattleActionData : ScriptableObject
{
	public BattleActionData[] datas;
}
