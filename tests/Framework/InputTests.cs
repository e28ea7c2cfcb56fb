using System.Collections.Generic;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
	/// <summary>
	/// Views to touch, and fingers on the stand-in's input placed in virtual-screen units (y down).
	/// </summary>
	static class Ui {
		public static Vector2 ToScreen(float x, float y) {
			return new Vector2(x * Screen.width / VirtualScreen.Width, (VirtualScreen.Height - y) * Screen.height / VirtualScreen.Height);
		}

		/// <summary>
		/// Puts the finger down at the first point, moves it through the others one frame each
		/// and lifts it at the last.
		/// </summary>
		public static void Stroke(int id, params Vector2[] points) {
			foreach (Vector2 p in points) {
				StandIn.Touch(id, ToScreen(p.x, p.y), true);
				TestSetup.Frames(1);
			}
			Vector2 last = points[points.Length - 1];
			StandIn.Touch(id, ToScreen(last.x, last.y), false);
			TestSetup.Frames(1);
		}

		public static void Tap(float x, float y) {
			Stroke(0, new Vector2(x, y), new Vector2(x, y));
		}

		/// <summary>
		/// A 200 x 200 touchable box at (x, y) in the application tree.
		/// </summary>
		public static UIView Box(float x, float y) {
			UIView view = UICollider.CreateBoxCollierView(x, y, 0, 200, 200);
			view.UserInteraction = true;
			UIApplication.Add(view);
			return view;
		}

		/// <summary>
		/// A w x h image with a plain colour material.
		/// </summary>
		public static Image Image(float w, float h) {
			return Cydetec.Image.CreateImage(ImageResources.MaterialWithColor, 0, 0, 0, new Rect(0, 0, w, h));
		}
	}

	public class InputTests {
		readonly List<string> log = new List<string>();

		public InputTests() {
			TestSetup.Start();
		}

		UIView Watched(string name, float x, float y) {
			UIView view = Ui.Box(x, y);
			view.Down += v => log.Add(name + " down");
			view.Click += v => log.Add(name + " click");
			view.SingleTap += v => log.Add(name + " tap");
			view.Up += v => log.Add(name + " up");
			return view;
		}

		[Fact]
		public void TapReachesOnlyTheViewUnderTheFinger() {
			Watched("left", 150, 300);
			Watched("right", 450, 300);
			TestSetup.Frames(1);
			Ui.Tap(460, 320);
			Assert.Equal(new[] { "right down", "right tap", "right click", "right up" }, log);
		}

		[Fact]
		public void DragReportsEachStepInVirtualUnits() {
			UIView view = Watched("box", 300, 300);
			var steps = new List<Vector2>();
			view.Drag += (v, d) => steps.Add(d);
			Ui.Stroke(0, new Vector2(300, 300), new Vector2(300, 320), new Vector2(300, 340));
			// The first step passes the touch slop, so it is the whole 20 units.
			Assert.Equal(2, steps.Count);
			Assert.All(steps, d => Assert.Equal(20, d.y, 3));
			// A finger that moved is no tap, but its release inside still clicks.
			Assert.DoesNotContain("box tap", log);
			Assert.Contains("box click", log);
		}

		[Fact]
		public void FastReleaseFlicksAndRestingFirstDoesNot() {
			UIView view = Watched("box", 300, 300);
			var flicks = new List<float>();
			view.Flick += (v, vx, vy) => flicks.Add(vx);
			Ui.Stroke(0, new Vector2(250, 300), new Vector2(280, 300), new Vector2(310, 300));
			Ui.Stroke(0, new Vector2(250, 300), new Vector2(280, 300), new Vector2(310, 300), new Vector2(310, 300));
			// 30 units a frame at 60 frames a second; the second stroke rested one frame.
			Assert.InRange(Assert.Single(flicks), 1790, 1810);
		}

		[Fact]
		public void HoldingPressesAndThenLongTapsInsteadOfTapping() {
			UIView view = Watched("box", 300, 300);
			var times = new List<float>();
			view.Pressing += (v, p, t) => times.Add(t);
			view.LongTap += v => log.Add("box long");
			Vector2 p0 = Ui.ToScreen(300, 300);
			StandIn.Touch(0, p0, true);
			TestSetup.Frames(40);
			StandIn.Touch(0, p0, false);
			TestSetup.Frames(1);
			Assert.Equal(new[] { "box down", "box long" }, log);
			// Pressing runs until the long tap cancels the view's touch.
			Assert.Equal(1 / 60f, times[0], 4);
			Assert.InRange(times[times.Count - 1], 0.5f, 0.52f);
		}

		[Fact]
		public void TwoFingersPinch() {
			UIView view = Watched("box", 300, 300);
			var distances = new List<float>();
			view.Pinch += (v, a, b, d) => distances.Add(d);
			StandIn.Touch(0, Ui.ToScreen(280, 300), true);
			StandIn.Touch(1, Ui.ToScreen(320, 300), true);
			TestSetup.Frames(1);
			StandIn.Touch(1, Ui.ToScreen(360, 300), true);
			TestSetup.Frames(1);
			Assert.Equal(80, Assert.Single(distances), 3);
		}

		class BackView : UIView {
			public int backs;

			protected override bool OnBackKey() {
				backs++;
				return true;
			}
		}

		[Fact]
		public void BackKeyReachesTheView() {
			var view = new GameObject("back").AddComponent<BackView>();
			view.UserInteraction = true;
			UIApplication.Add(view);
			StandIn.Key(KeyCode.Escape);
			TestSetup.Frames(2);
			Assert.Equal(1, view.backs);
		}

		[Theory]
		[InlineData("interaction")]
		[InlineData("active")]
		[InlineData("input")]
		public void GatesStopTheTap(string gate) {
			UIView view = Watched("box", 300, 300);
			if (gate == "interaction") view.UserInteraction = false;
			if (gate == "active") view.Active = false;
			if (gate == "input") InputDevice.Enabled = false;
			Ui.Tap(300, 300);
			Assert.Empty(log);
		}
	}
}
