/*
 * Shows the rows of the item menu: one icon, a name, a description, and for stackable items the
 * stock count with its companion views. Non-stackable items hide those views. Rows have no click
 * handling. The name-based factory only forwards the loaded panel to the caller.
 */
using UnityEngine;

public class ItemBoard : AbstractItemBoard {
	public static ItemBoard CreateItemBoard (string name, Cydetec.UIPanel.SceneLoadedCallBack cb) {
		ItemBoard board = new GameObject(name).AddComponent<ItemBoard>();
		board.LoadLevel(name, delegate(Cydetec.UIPanel p) {
			cb(p);
		});
		return board;
	}
	
	public static ItemBoard CreateItemBoard (Cydetec.UIPanel panel) {
		ItemBoard board = new GameObject("ItemBoard").AddComponent<ItemBoard>();
		board.PanelToBoard(panel);
		return board;
	}

	/// <summary>
	/// The board holds no state, so there is nothing to copy.
	/// </summary>
	protected override void SetDuplicateBoard (AbstractItemBoard board) {
	}
	
	protected override void SetActiveItemPanel (Cydetec.UIPanel panel, Item item) {
		var symbol = panel["symbol"] as Cydetec.UIPanel;
		symbol.ForEach((v) => {
			v.Active = false;
		});
		panel["symbol"][item.Data.Icon].Active = true;
		
		(panel["label_title"] as Cydetec.UILabel).Text = item.Data.DisplayName;
		(panel["label_detail"] as Cydetec.UILabel).Text = item.Data.Description;
		
		// The count is written only for stackable items. The three views are toggled for every
		// item, so a row reused from a stackable item hides its count.
		if (item.Data.CanStack) {
			(panel["num_itemstock"] as Cydetec.UINumber).Number = item.Number;
		}
		panel["num_itemstock"].Active = item.Data.CanStack;
		panel["num_batu"].Active = item.Data.CanStack;
		panel["bg1"].Active = item.Data.CanStack;
	}
}
