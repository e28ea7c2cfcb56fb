/*
 * Draws the shop rows. It reuses ItemBoard but replaces row drawing with a price and an enabled or
 * dimmed state, based on party money and bag stock. Clicking a row's on/bg view reports its index
 * through OnPurchased. Disabled rows turn off their own input.
 */
using UnityEngine;

public class ShopBoard : ItemBoard {
	public ItemCategory Category { get; set; }
	System.Action<int> OnPurchased { get; set; }
	
	public static ShopBoard CreateShopBoard (string name, System.Action<int> purchased, Cydetec.UIPanel.SceneLoadedCallBack cb) {
		ShopBoard board = new GameObject(name).AddComponent<ShopBoard>();
		board.LoadLevel(name, (p) => {
			cb(p);
			board.OnLoadLevel();
		});
		board.OnPurchased = purchased;
		return board;
	}
	
	public static ShopBoard CreateShopBoard (Cydetec.UIPanel panel, System.Action<int> purchased) {
		ShopBoard board = new GameObject("ShopBoard").AddComponent<ShopBoard>();
		board.PanelToBoard(panel);
		board.OnPurchased = purchased;
		board.OnLoadLevel();
		return board;
	}
	
	/// <summary>
	/// The duplicate gets the same purchase callback and hooks up its own rows.
	/// </summary>
	protected override void SetDuplicateBoard (AbstractItemBoard board) {
		(board as ShopBoard).OnPurchased = OnPurchased;
		(board as ShopBoard).OnLoadLevel();
	}
	
	/// <summary>
	/// A row is buyable only if the party can afford it and, for stackables, stock is below the
	/// stack limit, and a new entry (an unheld stackable or any unstackable) has room in its category.
	/// </summary>
	protected override void SetActiveItemPanel (Cydetec.UIPanel panel, Item item) {
		int stockNumber = ItemBag.Number(item.Data);
		bool enabled = Party.Zenny >= item.Data.Zenny;
		
		if (item.Data.CanStack) {
			// For example, with StackNumber 10 and 4 held, the row stays enabled if the money is
			// enough. With 10 held it is disabled. With 0 held it also needs its category to be
			// empty.
			enabled &= stockNumber < item.Data.StackNumber && (stockNumber > 0 || ItemBag.IsEmpty(item.Data.Category));
		} else {
			enabled &= ItemBag.IsEmpty(item.Data.Category);
		}
		
		var symbol = panel["symbol"] as Cydetec.UIPanel;
		symbol.ForEach((v) => {
			v.Active = false;
		});
		panel["symbol"][item.Data.Icon].Active = true;
		
		// Disabled rows get the black panel and half-alpha labels.
		panel["blackpanel"].Active = ! enabled;
		(panel["label_title"] as Cydetec.UILabel).Text = item.Data.DisplayName;
		(panel["label_detail"] as Cydetec.UILabel).Text = item.Data.Description;
		panel["label_title"].ColorA = enabled ? 1 : 0.5f;
		panel["label_detail"].ColorA = enabled ? 1 : 0.5f;
		(panel["num_money"] as Cydetec.UINumber).Number = item.Data.Zenny;
		
		// This blocks clicks on a row that cannot be bought.
		panel.UserInteraction = enabled;
	}
	
	/// <summary>
	/// The row views' names must parse as integers, and each one becomes the purchase index.
	/// </summary>
	void OnLoadLevel () {
		foreach (Cydetec.UIView view in this.viewers) {
			int index = System.Int32.Parse(view.name);
			view["on"]["bg"].Click += delegate {
				OnPurchased(index);
			};
		}
	}
}
