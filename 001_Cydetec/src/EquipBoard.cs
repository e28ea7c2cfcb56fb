/*
 * Drives the board of the equip menu. Each row shows a name, a description and one icon, plus an
 * equip mark when the row's item is the status's equipped item. Clicking a row's on/bg view flips
 * that mark and reports the row index and the new state through Equiped. A duplicate copies the
 * status and the callback, and then hooks up its own rows.
 */
using UnityEngine;

public class EquipBoard : AbstractItemBoard {
	Status ActiveStatus { get; set; }
	System.Action<int,bool> Equiped { get; set; }
	
	public static EquipBoard CreateEquipBoard (string name, Status status, System.Action<int,bool> equiped, Cydetec.UIPanel.SceneLoadedCallBack cb) {
		EquipBoard board = new GameObject(name).AddComponent<EquipBoard>();
		board.LoadLevel(name, (p) => {
			cb(p);
			board.OnLoadLevel();
		});
		board.ActiveStatus = status;
		board.Equiped = equiped;
		return board;
	}
	
	public static EquipBoard CreateEquipBoard (Cydetec.UIPanel panel, Status status, System.Action<int,bool> equiped) {
		EquipBoard board = new GameObject("EquipBoard").AddComponent<EquipBoard>();
		board.PanelToBoard(panel);
		board.ActiveStatus = status;
		board.Equiped = equiped;
		board.OnLoadLevel();
		return board;
	}

	protected override void SetDuplicateBoard (AbstractItemBoard board) {
		EquipBoard equip = board as EquipBoard;
		equip.ActiveStatus = ActiveStatus;
		equip.Equiped = Equiped;
		equip.OnLoadLevel();
	}
	
	protected override void SetActiveItemPanel (Cydetec.UIPanel panel, Item item) {
		// This is a reference comparison against the equipped item.
		panel["equip"].Active = item == ActiveStatus.EquipItem;
		(panel["label_title"] as Cydetec.UILabel).Text = item.Data.DisplayName;
		(panel["label_detail"] as Cydetec.UILabel).Text = item.Data.Description;
		
		var symbol = panel["symbol"] as Cydetec.UIPanel;
		symbol.ForEach((v) => {
			v.Active = false;
		});
		panel["symbol"][item.Data.Icon].Active = true;
	}
	
	/// <summary>
	/// The mark is flipped locally first, and then the callback gets the new state. For example, a
	/// mark that was off becomes on and sends Equiped(index, true). The row's view names must parse
	/// as integers.
	/// </summary>
	void OnLoadLevel () {
		foreach (Cydetec.UIView view in this.viewers) {
			int index = System.Int32.Parse(view.name);
			Cydetec.UIView board = view["on"];
			view["on"]["bg"].Click += delegate {
				board["equip"].Active = ! board["equip"].Active;
				Equiped(index, board["equip"].Active);
			};
		}
	}
}
