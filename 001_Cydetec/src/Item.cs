using System;
using UnityEngine;

/// <summary>
/// One stack of an item, clamped to the item's StackNumber.
/// </summary>
public class Item
{
	/// <summary>
	/// アイテムの作成
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="num">Number.</param>
	/// <param name="empty">Empty.</param>
	public Item(ItemData data, int num, Action<Item> empty)
	{
		Data = data;
		Number = num;
		Empty = empty;
	}

	/// <summary>
	/// データ
	/// </summary>
	/// <value>The data.</value>
	public ItemData Data { get; private set; }

	#region 個数
	private int number;
	/// <summary>
	/// アイテムの個数
	/// </summary>
	/// <value>The number.</value>
	public int Number {
		get
		{
			return number;
		}
		set
		{
			// Values above StackNumber are dropped silently; reaching zero calls Empty, which can
			// remove this stack from its owner.
			number = Mathf.Clamp(value, 0, Data.StackNumber);

			if (number == 0 && Empty != null)
			{
				Empty(this);
			}
		}
	}
	#endregion

	/// <summary>
	/// 個数が０になったときに呼ばれるメソッド
	/// </summary>
	/// <value>The empty.</value>
	private Action<Item> Empty { get; set; }
}
