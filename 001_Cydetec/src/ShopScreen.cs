/*
 * Runs the shop menu. It lists ShopList entries for a category through ShopBoard. A row click
 * disables the screen and opens a ConfirmationWindow. OnDecided turns input back on and removes
 * the window. For a positive count that the bag accepts, it takes the money and redraws the page
 * and the money display.
 */
using UnityEngine;

public class ShopScreen : AbstractItemScreen {
	protected override string SceneName { get { return "menu_shop"; } }

	public static ShopScreen CreateScreen () {
		ShopScreen screen = new GameObject("ShopScreen").AddComponent<ShopScreen>();
		return screen;
	}
	
	protected override AbstractItemBoard CreateItemBoard (Cydetec.UIPanel panel) {
		ShopBoard item = ShopBoard.CreateShopBoard(panel, OnPurchased);
		return item;
	}

	protected override System.Collections.Generic.List<Item> GetList (ItemCategory category) {
		return ShopList.FindAll(category);
	}
	
	protected override void SetOtherPanel (Cydetec.UIPanel panel) {
		// The shop background slides in from the left, and the money display from the right.
		SetStartAnimation(panel["shopbg"], - Cydetec.VirtualScreen.Width);
		SetStartAnimation(panel["stock_money"], + Cydetec.VirtualScreen.Width);
	}
	
	void OnPurchased (int index) {
		var item = GetItem(index);
		// Input stays off until the window returns through OnDecided.
		UserInteraction = false;
		Cydetec.UIApplication.Add(ConfirmationWindow.CreateWindow(item, OnDecided));
	}
	
	void OnDecided (ConfirmationWindow window, ItemData data, int number) {
		UserInteraction = true;
		window.RemoveSelf();
		
		// A count of zero means cancelled; otherwise the cost is count times unit price, e.g. 3 at
		// 50 takes 150 money, taken only if the bag had room for them.
		if (number > 0 && ItemBag.Add(data.ItemName, number) != null) {
			Party.Zenny -= data.Zenny * number;
			// The page is redrawn so the rows re-check their buyable state against the new money
			// and stock.
			PageView.UpdatePage();
			SetZennyPanel();
		}
	}
	
	/// <summary>
	/// Tweens back to the current x, then shifts by the offset. For example, x 0 with an offset of
	/// -640 starts at -640.
	/// </summary>
	void SetStartAnimation (Cydetec.UIView view, float x) {
		view.To(Cydetec.Easing.OutExpo, "x", view.X, "time", AnimationTime);
		view.X += x;
	}
}
