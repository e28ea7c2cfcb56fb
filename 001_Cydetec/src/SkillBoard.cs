/*
 * Shows a status's skills as rows with an icon, a name and an MP cost. Clicking a row's on/bg view
 * reports its index through OnSelected. The board is built only from an existing panel.
 */
using UnityEngine;

public class SkillBoard : AbstractItemBoard {
	System.Action<int> OnSelected { get; set; }

	public static SkillBoard CreateSkillBoard (Cydetec.UIPanel panel, System.Action<int> selected) {
		SkillBoard board = new GameObject("SkillBoard").AddComponent<SkillBoard>();
		board.PanelToBoard(panel);
		board.OnSelected = selected;
		board.OnLoadLevel();
		return board;
	}

	/// <summary>
	/// The duplicate gets the same callback and hooks up its own rows.
	/// </summary>
	protected override void SetDuplicateBoard (AbstractItemBoard board) {
		(board as SkillBoard).OnSelected = OnSelected;
		(board as SkillBoard).OnLoadLevel();
	}
	
	protected override void SetActiveItemPanel (Cydetec.UIPanel panel, Item item) {
		var symbol = panel["symbol"] as Cydetec.UIPanel;
		symbol.ForEach((v) => {
			v.Active = false;
		});
		panel["symbol"][item.Data.Icon].Active = true;
		
		(panel["label_title"] as Cydetec.UILabel).Text = item.Data.DisplayName;
		(panel["num_mp"] as Cydetec.UINumber).Number = item.Data.UseMp;
	}
	
	/// <summary>
	/// The row views' names must parse as integers, and each one becomes the selection index.
	/// </summary>
	void OnLoadLevel () {
		foreach (Cydetec.UIView view in this.viewers) {
			int index = System.Int32.Parse(view.name);
			view["on"]["bg"].Click += delegate {
				OnSelected(index);
			};
		}
	}
}
