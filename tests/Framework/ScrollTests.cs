using System.Collections.Generic;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
	public class ScrollTests {
		public ScrollTests() {
			TestSetup.Start();
		}

		// A 400 x 300 view at the screen centre holding three touchable items 200 high (the view
		// takes touches only where an item is); the items' x is kept from the view's left edge.
		static UIScrollView ScrollView(out UIView[] items) {
			UIScrollView view = UIScrollView.CreateScrollView(320, 480, 0, 400, 300);
			items = new UIView[3];
			for (int i = 0; i < items.Length; i++) {
				view.AddItem(items[i] = UICollider.CreateBoxCollierView(200, 0, 0, 380, 200));
				items[i].UserInteraction = true;
			}
			UIApplication.Add(view);
			return view;
		}

		[Fact]
		public void ScrollViewDragsAndFlicksItsItemsWithinTheContentAndClipsThem() {
			UIView[] items;
			UIScrollView view = ScrollView(out items);
			// The first item starts at the view's top edge.
			Assert.Equal(430, items[0].WorldY, 3);

			int layer = Camera2D.GetEmptyLayer();
			view.SetClipArea();
			Assert.All(items, i => Assert.Equal(layer, i.Layer));
			Assert.NotEqual(layer, Camera2D.GetEmptyLayer());

			// The items follow the finger; resting before the release keeps a flick out.
			Ui.Stroke(0, new Vector2(320, 500), new Vector2(320, 450), new Vector2(320, 400), new Vector2(320, 400));
			Assert.Equal(330, items[0].WorldY, 3);
			// They stop where the last item's bottom meets the view's.
			Ui.Stroke(0, new Vector2(320, 600), new Vector2(320, 500), new Vector2(320, 400), new Vector2(320, 350), new Vector2(320, 350));
			Assert.Equal(530, items[2].WorldY, 3);
			// A flick down glides them back no further than the start.
			Ui.Stroke(0, new Vector2(320, 400), new Vector2(320, 450), new Vector2(320, 500));
			TestSetup.Frames(40);
			Assert.Equal(430, items[0].WorldY, 3);
		}

		[Fact]
		public void ScrollBarPositionsTheItems() {
			UIView[] items;
			UIScrollView view = ScrollView(out items);
			view.CreateScrollBar(20, Color.gray, Color.white);
			// The bar runs down the right edge; pressing at its bottom shows the end.
			Ui.Tap(515, 620);
			Assert.Equal(530, items[2].WorldY, 3);
		}

		[Fact]
		public void PagingViewFlicksToTheNextPage() {
			UIPagingView pager = UIPagingView.CreatePagingView(320, 480, 0, 400, 300);
			var pages = new List<int>();
			pager.ScrollHandler += p => pages.Add(p);
			UIView[] views = new UIView[3];
			for (int i = 0; i < views.Length; i++) {
				pager.Add(views[i] = UICollider.CreateBoxCollierView(0, 0, 0, 400, 300));
			}
			UIApplication.Add(pager);

			Ui.Stroke(0, new Vector2(400, 480), new Vector2(360, 480), new Vector2(320, 480));
			TestSetup.Frames(40);
			Assert.Equal(1, pager.NowPage);
			Assert.Equal(new[] { 1 }, pages);
			Assert.Equal(320, views[1].WorldX, 3);
			// A drag moves the pages with the finger.
			foreach (float x in new[] { 300f, 330f, 360f }) {
				StandIn.Touch(0, Ui.ToScreen(x, 480), true);
				TestSetup.Frames(1);
			}
			Assert.Equal(380, views[1].WorldX, 3);
		}
	}
}
