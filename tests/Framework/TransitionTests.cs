/*
 * Runs tweens on a 50 x 50 white rect at (100, 100) in the application tree. Values are checked
 * after counted frames at 60 a second, and the start and finish handlers write to the log.
 */
using System.Collections.Generic;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
	public class TransitionTests {
		readonly UIRect view;
		readonly List<string> log = new List<string>();

		public TransitionTests() {
			TestSetup.Start();
			view = UIRect.CreateRectView(100, 100, 0, 50, 50, Color.white);
			UIApplication.Add(view);
		}

		[Fact]
		public void TweenRunsInTheTreeFromStartToFinish() {
			view.To(o => log.Add("start at " + o.X), o => log.Add("finish"), Easing.Linear, "x", 200, "time", 0.5f);
			TestSetup.Frames(15);
			// Fifteen frames are 0.25 s, half of 0.5 s, so a linear x is half way from 100 to 200.
			Assert.Equal(150, view.X, 2);
			Assert.True(view.IsTransition);
			TestSetup.Frames(16);
			Assert.Equal(new[] { "start at 100", "finish" }, log);
			Assert.Equal(200, view.X, 3);
			Assert.False(view.IsTransition);
		}

		[Fact]
		public void ScaleRotationAndColourReachTheirTargetsAndTheChildren() {
			view.To(Easing.OutBack, "scaleX", 2, "rotateZ", 90, "alpha", 0.25f, "g", 0.5f, "time", 0.2f);
			// 0.2 s is twelve frames, and the thirteenth lets the tween finish.
			TestSetup.Frames(13);
			Assert.Equal(2, view.ScaleX, 3);
			Assert.Equal(90, view.RotateZ, 2);
			// The drawn rect below the view takes the colour too.
			foreach (Color c in new[] { view.color, view.DrawRect.color }) {
				// The white start keeps r and b at 1.
				Assert.Equal(new[] { 1f, 0.5f, 1f, 0.25f }, new[] { c.r, c.g, c.b, c.a }, (x, y) => Mathf.Abs(x - y) < 0.001f);
			}
		}

		[Fact]
		public void EasingByNameAndDelay() {
			view.To("x", 200, "time", 1, "delay", 0.5f, "easing", "InExpo");
			TestSetup.Frames(30);
			// The 0.5 s delay covers the first 30 frames.
			Assert.Equal(100, view.X);
			// After half of the one-second tween, a cubic ease has covered 0.5^3 = 0.125 of the
			// 100 units, near 112.5.
			TestSetup.Frames(30);
			// InExpo is cubic: half way gives an eighth of the distance.
			Assert.InRange(view.X, 111, 113.5f);
		}

		[Fact]
		public void ZeroTimeAppliesAtOnce() {
			view.To(o => log.Add("finish"), "y", 10);
			// With no time given, the value is applied and finish runs inside To.
			Assert.Equal(10, view.Y);
			Assert.Equal(new[] { "finish" }, log);
		}

		[Fact]
		public void RunCallbackEndsTheTweenEarly() {
			view.To(null, o => log.Add("finish"), o => o.X >= 150, Easing.Linear, "x", 200, "time", 1);
			TestSetup.Frames(60);
			// The run callback stops the tween near 150 without calling finish.
			Assert.InRange(view.X, 150, 152);
			Assert.Empty(log);
			Assert.False(view.IsTransition);
		}

		[Fact]
		public void RemoveStopsWhereItIsAndDoneJumpsToTheEnd() {
			view.To(o => log.Add("x"), Easing.Linear, "x", 200, "time", 1);
			TestSetup.Frames(30);
			view.RemoveTransitions();
			TestSetup.Frames(30);
			// After 30 frames x is at 150, and the removal leaves it there.
			Assert.Equal(150, view.X, 2);

			view.To(o => log.Add("y"), Easing.Linear, "y", 300, "time", 1);
			view.DoneTransitions();
			Assert.Equal(300, view.Y);
			Assert.Equal(new[] { "y" }, log);
			Assert.False(view.IsTransition);
		}
	}
}
