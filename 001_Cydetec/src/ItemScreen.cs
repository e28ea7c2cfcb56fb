/*
 * Item menu using scene "menu_item", with rows drawn by ItemBoard and every other behaviour taken
 * from AbstractItemScreen.
 */
using UnityEngine;

public class ItemScreen : AbstractItemScreen {
	protected override string SceneName { get { return "menu_item"; } }

	public static ItemScreen CreateScreen () {
		return new GameObject("ItemScreen").AddComponent<ItemScreen>();
	}
	
	protected override AbstractItemBoard CreateItemBoard (Cydetec.UIPanel panel) {
		return ItemBoard.CreateItemBoard(panel);
	}
}
