/*
 * Unity asset whose datas array EncountData.Load groups by row id.
 */
using System;
using UnityEngine;

[Serializable]
public class SerializeEncountData : ScriptableObject
{
	public EncountData[] datas;
}
