/*
 * Holds one ItemData as a ScriptableObject so Unity can store it as an asset.
 */
using UnityEngine;

[System.Serializable]
public class ItemAsset : ScriptableObject 
{
	public ItemData data;

}
