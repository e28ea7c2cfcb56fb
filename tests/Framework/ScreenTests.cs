/*
 * Checks the order in which UIScreen calls its lifecycle hooks as levels change. Each LogScreen
 * adds "name hook" entries to one shared log. The tests request a transition, advance frames with
 * TestSetup, and compare the log, the screen status and the input flag. Each test gets a fresh
 * instance, and its constructor runs TestSetup.Start and clears the log, so every test starts with
 * an empty log.
 */
using System.Collections.Generic;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
	public class ScreenTests {
		/// <summary>
		/// Static because LogScreen instances are Unity components with no reference to the test
		/// object; the constructor clears it before each test.
		/// </summary>
		static readonly List<string> log = new List<string>();

		class LogScreen : UIScreen {
			protected override void InitScreen() { log.Add(name + " init"); }
			/// <summary>
			/// When set, StartScreen requests this screen at once, so a transition starts from
			/// inside the previous one's start.
			/// </summary>
			public UIScreen next;
			protected override void StartScreen() {
				log.Add(name + " start");
				if (next != null) NextLevel(next);
			}
			protected override void SuspendScreen() { log.Add(name + " suspend"); }
			protected override void ResumeScreen() { log.Add(name + " resume"); }
			protected override void RestartScreen() { log.Add(name + " restart"); }
			protected override void ExitScreen() { log.Add(name + " exit"); }
		}

		static LogScreen Create(string name) {
			return new GameObject(name).AddComponent<LogScreen>();
		}

		public ScreenTests() {
			TestSetup.Start();
			log.Clear();
		}

		// A fade-out is 0.2 s; a fade-in waits 0.1 s and takes 0.2 s.
		const int Fades = 40;

		[Fact]
		public void LevelsFadeAndCallTheScreensInOrder() {
			LogScreen a = Create("A"), b = Create("B"), c = Create("C"), d = Create("D");
			UIApplication.Add(a);
			TestSetup.Frames(2);

			// ConnectLevel closes A straight away and turns input off for the fade; A is suspended
			// rather than exited, so it can come back.
			a.ConnectLevel(b);
			Assert.Equal(UIScreen.ScreenStatus.Closed, a.Status);
			Assert.False(InputDevice.Enabled);
			TestSetup.Frames(Fades);
			Assert.Equal(new[] { "A suspend", "B init", "B start" }, log);
			Assert.Equal(UIScreen.ScreenStatus.Closed, a.Status);
			Assert.False(a.Active);
			Assert.True(InputDevice.Enabled);

			log.Clear();
			b.PrevLevel();
			// After 15 frames A is active again and fading in, before the full fade has run.
			TestSetup.Frames(15);
			Assert.Equal(UIScreen.ScreenStatus.FadeIn, a.Status);
			Assert.True(a.Active);
			TestSetup.Frames(Fades);
			Assert.Equal(new[] { "B exit", "A resume", "A restart" }, log);
			Assert.Equal(UIScreen.ScreenStatus.Update, a.Status);
			// A destroyed Unity object compares equal to null through UnityEngine.Object's ==
			// operator, so this checks that B was destroyed.
			Assert.True(b == null);

			log.Clear();
			a.NextLevel(c);
			TestSetup.Frames(Fades);
			// ReplaceLevel exits C just as NextLevel exits A, so neither screen survives.
			c.ReplaceLevel(d);
			TestSetup.Frames(Fades);
			Assert.Equal(new[] { "A exit", "C init", "C start", "C exit", "D init", "D start" }, log);
			Assert.True(a == null && c == null);
			Assert.True(InputDevice.Enabled);

			// A screen may go on as soon as it has started.
			log.Clear();
			LogScreen e = Create("E");
			e.next = Create("F");
			d.NextLevel(e);
			// Two whole transitions (D to E, then E to F) need twice the fade frames.
			TestSetup.Frames(Fades * 2);
			Assert.Equal(new[] { "D exit", "E init", "E start", "E exit", "F init", "F start" }, log);
			Assert.True(InputDevice.Enabled);
		}

		[Fact]
		public void RequestDuringAFadeIsIgnored() {
			LogScreen a = Create("A");
			UIApplication.Add(a);
			TestSetup.Frames(2);
			a.NextLevel(Create("B"));
			// Sent while the fade to B is still running, so C never gets init or start.
			a.NextLevel(Create("C"));
			TestSetup.Frames(Fades);
			Assert.Equal(new[] { "A exit", "B init", "B start" }, log);
		}
	}
}
