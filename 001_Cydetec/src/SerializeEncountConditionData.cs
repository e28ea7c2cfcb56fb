/*
 * Unity asset holding EncountConditionData rows as one serialized array.
 */
using System;
using UnityEngine;

[Serializable]
public class SerializeEncountConditionData : ScriptableObject
{
	public EncountConditionData[] datas;
}
