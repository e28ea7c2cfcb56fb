using System.Linq;
using Cydetec;
using Tests.Framework;
using UnityEngine;
using Xunit;

namespace Tests.Game {
	public class OptionTests {
		// A fade-out is 0.2 s; a fade-in waits 0.1 s and takes 0.2 s.
		const int Fades = 40;
		UIScreen menu;
		OptionScreen option;

		public OptionTests() {
			TestSetup.Start();
			Option.Bgm = Option.Se = 0.5f;
			Option.Notification = true;
		}

		static UISlider Slider(string name, float y) {
			UISlider slider = UISlider.CreateSliderView(Ui.Image(200, 20), Ui.Image(200, 20), Ui.Image(20, 40), 300, y);
			slider.name = name;
			return slider;
		}

		// Opens the options from a menu screen, as the menu button does, with the views of the "setting"
		// scene as the scene holds them: sliders from x = 200 to 400, the toggle, the buttons, the tab.
		UIToggleButton Open() {
			menu = new GameObject("Menu").AddComponent<UIScreen>();
			UIApplication.Add(menu);
			TestSetup.Frames(2);
			option = OptionScreen.CreateScreen();
			menu.ConnectLevel(option);
			UIToggleButton notification = UIToggleButton.CreateButtonView(Ui.Image(100, 60), Ui.Image(100, 60), 300, 400, 0);
			notification.name = "button_notification";
			UIView[] views = MainResource.Views("tab{back} button_title button_credit");
			MainResource.Scene("setting", views.Concat(new UIView[] { Slider("slider_bgm", 200), Slider("slider_se", 300), notification }).ToArray()).UserInteraction = true;
			TestSetup.Frames(Fades);
			return notification;
		}

		UIView View(string name) {
			return option["setting"][name];
		}

		[Fact]
		public void VolumesClampAndReachTheSoundPlayer() {
			Option.Bgm = 1.5f;
			Option.Se = -0.5f;
			Assert.Equal(new[] { 1f, 0f }, new[] { Option.Bgm, Option.Se });
			Assert.Equal(new[] { 1f, 0f }, new[] { SoundPlayer.BgmVolume, SoundPlayer.SeVolume });
		}

		[Fact]
		public void TheSettingSceneChangesTheOptionsOpensTheCreditsAndSavesOnBack() {
			ScheduleNotification.Enable = true;
			ScheduleNotification.NotificationHours("sleep", 8, "rested");
			int cleared = AndroidNotification.ClearCount;
			UIToggleButton notification = Open();
			Assert.Equal(0.5f, ((UISlider)View("slider_bgm")).SliderValue);
			Assert.True(notification.Selected);

			Ui.Tap(350, 200);
			Ui.Tap(250, 300);
			Assert.Equal(0.75f, Option.Bgm, 3);
			Assert.Equal(0.25f, Option.Se, 3);
			Assert.Equal(new[] { Option.Bgm, Option.Se }, new[] { SoundPlayer.BgmVolume, SoundPlayer.SeVolume });

			// Notifications off: the scheduled ones are cancelled and the shown ones cleared.
			Ui.Tap(300, 400);
			TestSetup.Frames(10);
			Assert.False(Option.Notification);
			Assert.Empty(AndroidNotification.Scheduled);
			Assert.Equal(cleared + 1, AndroidNotification.ClearCount);

			MainResource.Click(View("button_credit"));
			TestSetup.Frames(Fades);
			Assert.IsType<CreditScreen>(option.Next);
			option.Next.PrevLevel();
			TestSetup.Frames(Fades);

			Assert.False(CydetecFile.Exists(Option.SaveFile));
			MainResource.Click(View("tab")["back"]);
			TestSetup.Frames(Fades);
			Assert.True(CydetecFile.Exists(Option.SaveFile));
			Assert.True(option == null);
			Assert.True(menu.Active);
		}

		[Fact]
		public void TheTitleButtonAsksThenSavesAndGoesToTheTitle() {
			// The save needs the main_resource scene's "data" object; empty masters do here.
			MainResource.Data();
			MainResource.EmptySaveSections();
			Open();
			MainResource.Click(View("button_title"));
			Assert.Equal("タイトルに戻りますか？", Menu.Answer(true));
			Assert.True(SaveData.Exists);
			Assert.IsType<TitleScreen>(UIApplication.Get("TitleScreen"));
			Assert.True(option == null && menu == null);
		}
	}
}
