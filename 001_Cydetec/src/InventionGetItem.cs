using UnityEngine;

/// <summary>
/// Plain holder for one quest drop; the save data stores only itemId and number.
/// </summary>
public class InventionGetItem {
	// 所持数
	public int number;

	// アイテムのデータＩＤ
	public string itemId;

	// 当たったかどうか
	public bool geted;

}
