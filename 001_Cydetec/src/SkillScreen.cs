/*
 * Skill menu for one status. The list is always that status's skills, whatever the category.
 * Selecting a row disables input and opens a SkillWindow for the skill. Closing the window removes
 * it and brings input back.
 */
using UnityEngine;

public class SkillScreen : AbstractItemScreen {
	Status ActiveStatus { get; set; }

	protected override string SceneName { get { return "menu_technic"; } }
	
	public static SkillScreen CreateScreen (Status status) {
		SkillScreen screen = new GameObject("SkillScreen").AddComponent<SkillScreen>();
		screen.ActiveStatus = status;
		return screen;
	}

	protected override AbstractItemBoard CreateItemBoard (Cydetec.UIPanel panel) {
		return SkillBoard.CreateSkillBoard(panel, OnSelected);
	}
	
	protected override System.Collections.Generic.List<Item> GetList (ItemCategory category) {
		return ActiveStatus.GetSkills();
	}

	protected override void SetCategoryPanel (Cydetec.UIPanel panel) {
	}
	
	protected override void SetOtherPanel (Cydetec.UIPanel panel) {
		ActiveStatus.SetStatusPanel(panel["status"] as Cydetec.UIPanel);
	}
	
	/// <summary>
	/// Sorting is left to the status, and the skill list is read again afterwards.
	/// </summary>
	protected override System.Collections.Generic.List<Item> GetSortedList () {
		ActiveStatus.SortSkills();
		return ActiveStatus.GetSkills();
	}
	
	/// <summary>
	/// Input stays off while the window is open, and the window's close callback turns it back on.
	/// </summary>
	void OnSelected (int index) {
		UserInteraction = false;
		
		Item item = GetItem(index);
		SkillWindow window = SkillWindow.CreateWindow(item.Data, (w) => {
			w.RemoveSelf();
			UserInteraction = true;
		});
		Cydetec.UIApplication.Add(window);
	}
}
