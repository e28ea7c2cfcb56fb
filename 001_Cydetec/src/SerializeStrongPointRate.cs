/*
 * Unity asset whose rows StrongPointRate.Load turns into a rate table.
 */
using System;
using UnityEngine;

[Serializable]
public class SerializeStrongPointRate : ScriptableObject
{
	public StrongPointRate[] datas;
}
