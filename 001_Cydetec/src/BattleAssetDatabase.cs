/*
 * ReadXml builds a path under XmlPath and passes it with rows to XmlUtils.Deserialize; for
 * example, filename battle_action reads Data/xml/battle/battle_action.xml.
 */
using Cydetec;
using System;
using UnityEngine;

public class BattleAssetDatabase
{
	public static readonly string XmlPath = "Data/xml/battle/";
	public static readonly string AssetsPath = "Assets/Data/asset/battle/";

	public static Type ReadXml<Type>(string filename)
	{
		return XmlUtils.Deserialize<Type>(XmlPath + filename + ".xml", "rows");
	}

	public static void CreateAsset(ScriptableObject obj, string filename)
	{
	}
}
