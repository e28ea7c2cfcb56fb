/*
 * Tests the game's start-up path: StartScreen handing over to LogoScreen and applying the options,
 * the title's quit prompt and chapter dialog, the stored version check, Option values kept across
 * a fresh load of the game assembly, and notification scheduling through the Android and iOS
 * classes.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Game {
	public class StartTests {
		public StartTests() {
			TestSetup.Start();
		}

		// Option as the next start of the game finds it: the game's code loaded afresh (the engine is shared).
		static object[] OptionAtNextStart() {
			// The collectible load context reads the game assembly again from its file, so
			// Option's static values are set up anew while the engine stays shared.
			Type option = new AssemblyLoadContext(null, true).LoadFromAssemblyPath(typeof(Option).Assembly.Location).GetType("Option");
			return new[] { "Bgm", "Se", "Notification" }.Select(p => option.GetProperty(p).GetValue(null)).ToArray();
		}

		[Fact]
		public void StartAddsTheLogoScreenAndGoes() {
			// The volumes start at impossible values, so the checks below pass only if start-up
			// copied Option's values into SoundPlayer.
			SoundPlayer.BgmVolume = SoundPlayer.SeVolume = -1;
			int cleared = AndroidNotification.ClearCount;
			GameObject start = new GameObject("Start");
			start.AddComponent<StartScreen>();
			TestSetup.Frames(3);

			Assert.IsType<LogoScreen>(UIApplication.Get("LogoScreen"));
			// Unity's == makes a destroyed GameObject equal null, so this checks that StartScreen
			// removed its own object.
			Assert.True(start == null);
			Assert.Equal(Option.Bgm, SoundPlayer.BgmVolume);
			Assert.Equal(Option.Se, SoundPlayer.SeVolume);
			Assert.Equal(cleared + 1, AndroidNotification.ClearCount);
			Assert.False(VersionInfo.IsVersionChanged());
		}

		[Fact]
		public void TheTitleAsksBeforeQuittingAndTheChapterBeforeReplacingTheFieldSave() {
			UIScreen logo = new GameObject("LogoScreen").AddComponent<UIScreen>(), title = TitleScreen.CreateScreen();
			UIApplication.Add(logo);
			TestSetup.Frames(2);
			logo.NextLevel(title);
			UIView[] bg = MainResource.Views("bg");
			MainResource.Scene("title", bg).UserInteraction = true;
			TestSetup.Frames(40);
			StandIn.Key(KeyCode.Escape);
			TestSetup.Frames(1);
			Assert.Equal(TextResources.GetString("window", "quit"), Menu.Answer(false));
			Assert.True(title.UserInteraction);

			// With a field save, choosing a chapter asks whether to restart it or continue.
			typeof(SaveData).GetProperty("FieldBuffer").SetValue(null, new byte[] { 1 });
			MainResource.Scene("menu_button", MainResource.Views("help menu record"));
			// Braces nest child names, which is why the click walks chapter[0]["1"]["on"].
			UIView[] chapter = MainResource.Views("chapters{1{on}} continue buruma tab{back invention}");
			MainResource.Scene("chapter", chapter);
			MainResource.Click(bg[0]);
			TestSetup.Frames(40);
			MainResource.Click(chapter[0]["1"]["on"]);
			UIView[] dialog = MainResource.Views("#label button_yes button_no button_continue bg");
			MainResource.Scene("dialog_chapter", dialog);
			TestSetup.Frames(30);
			Assert.Equal(TextResources.GetString("window", "continue"), ((UILabel)dialog[0]).Text);
			SaveData.ClearFieldBuffer();
		}

		[Fact]
		public void VersionChangesWhenTheStoredOneDiffers() {
			CydetecFile.WriteObfuscation("version.bin", "0.0.0.0");
			// The first check sees that the written version differs, and the second returns false,
			// so a check also stores the current version.
			Assert.True(VersionInfo.IsVersionChanged());
			Assert.False(VersionInfo.IsVersionChanged());
		}

		[Fact]
		public void OptionStartsFromTheSettingsAndLoadsWhatWasSaved() {
			Assert.Equal(new object[] { 0.7f, 0.8f, true }, OptionAtNextStart());

			Option.Bgm = 0.25f;
			Option.Se = 0;
			Option.Notification = false;
			Option.Save();
			Assert.Equal(new object[] { 0.25f, 0f, false }, OptionAtNextStart());
		}

		[Fact]
		public void NotificationsReachTheAndroidPlugIn() {
			ScheduleNotification.Enable = false;
			ScheduleNotification.NotificationSeconds("off", 1, "not sent");
			Assert.False(AndroidNotification.Scheduled.ContainsKey("off"));

			ScheduleNotification.Enable = true;
			ScheduleNotification.NotificationHours("sleep", 2, "rested");
			var n = AndroidNotification.Scheduled["sleep"];
			Assert.Equal("rested", n.Value);
			// Two hours is 7200 seconds ahead, and the range leaves ten seconds for the time that
			// passes between scheduling and this read.
			Assert.InRange((n.Key - DateTime.Now).TotalSeconds, 7190, 7200);

			ScheduleNotification.CancelNotification("sleep");
			Assert.False(AndroidNotification.Scheduled.ContainsKey("sleep"));
		}

		[Fact]
		public void TheIOSClassSchedulesThroughNotificationServices() {
			FieldInfo instance = typeof(ScheduleNotification).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
			object android = instance.GetValue(null);
			// Notifications go through a private static instance, so swapping in the iOS class
			// sends them to NotificationServices, and the finally block puts the Android instance
			// back for later tests.
			instance.SetValue(null, new ScheduleNotificationiOS());
			try {
				ScheduleNotification.Enable = true;
				ScheduleNotification.NotificationMinutes("invention", 3, "done");
				LocalNotification n = NotificationServices.scheduledLocalNotifications.Single();
				Assert.Equal("done", n.alertBody);
				// The id given as the first argument is stored under "unique" in userInfo.
				Assert.Equal("invention", n.userInfo["unique"]);

				ScheduleNotification.CancelAllNotifications();
				Assert.Empty(NotificationServices.scheduledLocalNotifications);
			} finally {
				instance.SetValue(null, android);
			}
		}
	}
}
