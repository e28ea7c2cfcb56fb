/*
 * Builds the battle-time board of items or skills. Each row shows a name, one icon, and either a
 * stock count or an MP cost. Rows the active status cannot use get a "none" overlay. A board gets
 * its status source and its pick callback from one of two factories. OnLoadLevel then hooks each
 * row's click to that callback, passing the row index taken from the view's name. A duplicated
 * board copies both values and hooks up its own rows.
 */
using UnityEngine;

public class BattleItemBoard : AbstractItemBoard {
	public interface BattleItemBoardInterface {
		Status GetActiveStatus ();
	}
	
	System.Action<int> Decided { get; set; }
	BattleItemBoardInterface StatusInterface { get; set; }
	
	public static BattleItemBoard CreateBattleItemBoard (string name, BattleItemBoardInterface status, System.Action<int> decided, Cydetec.UIPanel.SceneLoadedCallBack cb) {
		BattleItemBoard board = new GameObject(name).AddComponent<BattleItemBoard>();
		board.StatusInterface = status;
		// The rows are hooked only after the scene has loaded. Decided is assigned after this
		// call, but the handlers read it only when a row is clicked.
		board.LoadLevelAsync(name, (p) => {
			cb(p);
			board.OnLoadLevel();
		});
		board.Decided = decided;
		return board;
	}
	
	public static BattleItemBoard CreateBattleItemBoard (Cydetec.UIPanel panel, BattleItemBoardInterface status, System.Action<int> decided) {
		BattleItemBoard board = new GameObject("BattleItemBoard").AddComponent<BattleItemBoard>();
		board.StatusInterface = status;
		board.PanelToBoard(panel);
		board.Decided = decided;
		board.OnLoadLevel();
		return board;
	}
	
	protected override void SetDuplicateBoard (AbstractItemBoard board) {
		BattleItemBoard item = board as BattleItemBoard;
		item.StatusInterface = StatusInterface;
		item.Decided = Decided;
		item.OnLoadLevel();
	}

	protected override void SetItemPanel (Cydetec.UIView view, Item item, ItemCategory category) {
		// Empty rows (a null item) are hidden, not cleared.
		view.Active = item != null;
		if (item != null) {
			SetActiveItemPanel(view as Cydetec.UIPanel, item);
		}
	}
	
	protected override void SetActiveItemPanel (Cydetec.UIPanel panel, Item item) {
		(panel["name"] as Cydetec.UILabel).Text = item.Data.DisplayName;
		
		// Every icon is hidden first, and then the one keyed by item.Data.Icon is shown, so a row
		// never keeps the icon of an item it showed before.
		var symbol = panel["symbol"] as Cydetec.UIPanel;
		symbol.ForEach((v) => {
			v.Active = false;
		});
		panel["symbol"][item.Data.Icon].Active = true;
		
		// Only an item with no MP cost shows its stock. For example, an item whose UseMp is 5
		// takes the skill branch and shows 5.
		if (item.Data.IsItem && item.Data.UseMp == 0) {
			panel["none"].Active = false;
			panel["panel_item"].Active = true;
			(panel["panel_item"]["num"] as Cydetec.UINumber).Number = item.Number;
			panel["panel_skill"].Active = false;
		} else {
			panel["none"].Active = !StatusInterface.GetActiveStatus().IsEnabledItem(item.Data);
			panel["panel_skill"].Active = true;
			(panel["panel_skill"]["num"] as Cydetec.UINumber).Number = item.Data.UseMp;
			if (panel["panel_item"] != null) {
				panel["panel_item"].Active = false;
			}
		}
	}

	protected override void SetBoardAnimation (Cydetec.UIView view, int index) 
	{
	}
	
	/// <summary>
	/// Each view's name must parse as an integer, or Int32.Parse throws. A row named "3" calls
	/// Decided(3). The index is copied into a fresh local on each pass, so each handler keeps its
	/// own value.
	/// </summary>
	void OnLoadLevel () {
		foreach (Cydetec.UIView view in this.viewers) {
			int index = System.Int32.Parse(view.name);
			view.Click += delegate {
				Decided(index);
			};
		}
	}
}
