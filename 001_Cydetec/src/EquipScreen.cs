/*
 * Equip menu for one status. It lists equip-category items that this status can use and that
 * nobody else has equipped, next to the status panel. Turning a row's mark on makes that item the
 * equipped one. Turning it off clears the equipment. Then the status panel and the page are
 * redrawn so that the marks match.
 */
using UnityEngine;

public class EquipScreen : AbstractItemScreen {
	Status ActiveStatus { get; set; }
	
	protected override string SceneName { get { return "menu_equip"; } }
	protected override ItemCategory DefaultCategory { get { return ItemCategory.Equip; } }

	public static EquipScreen CreateScreen (Status status) {
		EquipScreen screen = new GameObject("EquipScreen").AddComponent<EquipScreen>();
		screen.ActiveStatus = status;
		return screen;
	}
	
	protected override AbstractItemBoard CreateItemBoard (Cydetec.UIPanel panel) {
		return EquipBoard.CreateEquipBoard(panel, ActiveStatus, OnEquiped);
	}
	
	protected override void SetCategoryPanel (Cydetec.UIPanel panel) {
	}
	
	protected override void SetOtherPanel (Cydetec.UIPanel panel) {
		ActiveStatus.SetStatusPanel(panel["status"] as Cydetec.UIPanel);
	}
	
	protected override System.Collections.Generic.List<Item> GetList (ItemCategory category) {
		// An item is kept if the status can use it and it is either unequipped or equipped by this
		// same status.
		return ItemBag.FindAll(category, (i) => {
			Status equipMember = Party.GetEquipedMember(i);
			if (i.Data.CanUse(ActiveStatus)) {
				if (equipMember == null || equipMember == ActiveStatus) {
					return true;
				}
			}
			return false;
		});
	}

	/// <summary>
	/// EquipItem holds a single item, so turning one mark on replaces the previous equipment.
	/// SetPage then redraws, which clears the old row's mark.
	/// </summary>
	void OnEquiped (int index, bool equiped) {
		if (equiped) {
			Item item = GetItem(index);
			ActiveStatus.EquipItem = item;
		} else {
			ActiveStatus.EquipItem = null;
		}
		
		ActiveStatus.SetStatusPanel(BasePanel["status"] as Cydetec.UIPanel);
		SetPage();
	}
}
