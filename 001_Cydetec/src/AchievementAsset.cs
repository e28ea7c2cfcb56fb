using UnityEngine;

/// <summary>
/// アチーブメントの参照
/// </summary>
[System.Serializable]
public class AchievementAsset : ScriptableObject {
	/// <summary>
	/// 情報を持つ配列
	/// </summary>
	public Achievement[] data;
}
