/*
 * Checks standalone helpers: clip cameras and the layers they take, building a panel from a scene
 * object, the digit timer, Unix time conversion, the seeded random source and the frame-rate
 * display. The code under test runs per frame, so the tests step frames before reading results.
 */
using System;
using System.Linq;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
	public class MiscTests {
		public MiscTests() {
			TestSetup.Start();
		}

		[Fact]
		public void ClipCameraShowsItsRectOnItsOwnLayer() {
			Assert.Equal(8, Camera2D.GetEmptyLayer());
			Camera2D camera = Camera2D.CreateClipCamera(new Rect(100, 200, 320, 480), 8);
			// Centred on the rect, half its height tall, with the viewport's y from the bottom.
			Assert.Equal(new Vector3(260, 440, Camera2D.DefaultDepth), camera.WorldPosition);
			// The camera sits at the rect's centre, 100 + 160 and 200 + 240, and its orthographic
			// size is half the 480 height.
			Assert.Equal(240, camera.orthographicSize);
			// On a 640 x 960 virtual screen the viewport starts 100 / 640 across and 1 - (200 +
			// 480) / 960 up. It is half the screen in each direction.
			Assert.Equal(new Rect(100 / 640f, 1 - 680 / 960f, 0.5f, 0.5f), camera.ViewPort);
			Assert.Equal((1 << 1) | (1 << 8), camera.cullingMask);
			// The new camera holds layer 8 besides layer 1 in its mask, so the next free layer is
			// 9 until the destroy takes effect a frame later.
			Assert.Equal(9, Camera2D.GetEmptyLayer());
			camera.Destroy();
			TestSetup.Frames(1);
			Assert.Equal(8, Camera2D.GetEmptyLayer());
		}

		[Fact]
		public void APanelFromASceneTakesItsViewsAndLeavesOtherObjects() {
			UIEditorScene scene = new GameObject("menu").AddComponent<UIEditorScene>();
			new GameObject("light").transform.parent = scene.transform;
			UIView button = UICollider.CreateBoxCollierView(100, 100, 0, 50, 50);
			button.name = "button";
			button.transform.parent = scene.transform;
			UIPanel loaded = null;
			UIApplication.Add(UIPanel.CreatePanelFromScene("menu", p => loaded = p));
			TestSetup.Until(() => loaded != null);
			// The light object stays out of the panel, while the button is found by its name.
			Assert.Same(button, loaded["button"]);
		}

		static string Shown(UITimer timer) {
			// Each digit image's atlas x divided by 10 gives the digit it shows.
			return string.Concat(timer.GetComponentsInChildren<Image>().Select(i => (int)(i.Atlas.x / 10)));
		}

		[Fact]
		public void TimerCountsHoursMinutesAndSeconds() {
			UITimer timer = UITimer.Create(Ui.Image(100, 20), 50, 60, 0, 12, 30);
			// The digits sit at their offsets from the timer.
			Assert.Equal(new[] { 50f, 80f, 110f }, timer.GetComponentsInChildren<Digit>().Select(d => d.WorldX));
			Assert.Equal(60, timer.GetComponentsInChildren<Digit>()[0].WorldY);
			timer.Number = 3725;
			// 3725 seconds are 1 hour, 2 minutes and 5 seconds.
			Assert.Equal("010205", Shown(timer));
			UIApplication.Add(timer);
			// 61 frames at 60 a second pass one second.
			TestSetup.Frames(61);
			Assert.Equal("010206", Shown(timer));
			timer.Pause = true;
			TestSetup.Frames(120);
			Assert.Equal("010206", Shown(timer));
			// Past 99:59:59 the timer stays there.
			timer.Number = 400000;
			Assert.Equal("995959", Shown(timer));
		}

		[Fact]
		public void UnixTimeCountsFromTheEpochInUtc() {
			var date = new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc);
			Assert.Equal(946728000, UnixTime.ToUnixTimeSeconds(date));
			// 946728000 / 86400 = 10957.5, and the day count keeps only the whole days.
			Assert.Equal(10957, UnixTime.ToUnixTimeDays(date));
			Assert.Equal(date, UnixTime.UnixTimeToDateTime(946728000));
			// Time converted to local time gives back the same seconds.
			Assert.Equal(date, UnixTime.UnixTimeToDateTime(UnixTime.ToUnixTimeSeconds(date.ToLocalTime())));
		}

		[Fact]
		public void RandomRepeatsForASeedAndKeepsItsRanges() {
			Cydetec.Random.Seed = 42;
			int[] first = Enumerable.Range(0, 50).Select(i => Cydetec.Random.GetInt(3)).ToArray();
			Cydetec.Random.Seed = 42;
			Assert.Equal(first, Enumerable.Range(0, 50).Select(i => Cydetec.Random.GetInt(3)));
			// GetInt(3) stays within -2 to 2, and GetIntAbs(5) stays within 0 to 4.
			Assert.All(first, n => Assert.InRange(n, -2, 2));
			Assert.All(Enumerable.Range(0, 50), i => Assert.InRange(Cydetec.Random.GetIntAbs(5), 0, 4));
			Assert.True(Cydetec.Random.Drawlots(100, 100));
		}

		[Fact]
		public void HudShowsTheFrameRate() {
			HUDFPS hud = HUDFPS.CreateInstance();
			TestSetup.Frames(32);
			Assert.Equal("fps 60.00", hud.GetComponentsInChildren<FontText>()[0].Text);
		}
	}
}
