/*
 * Unity asset whose datas array EnemyGroupData.Load groups by id.
 */
using System;
using UnityEngine;

[Serializable]
public class SerializeEnemyGroupData : ScriptableObject
{
	public EnemyGroupData[] datas;
}
