using System.Collections.Generic;
using Cydetec;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
	public class ButtonTests {
		public ButtonTests() {
			TestSetup.Start();
		}

		[Fact]
		public void ButtonPlaysPushAndReleaseAndDecidesAfterTheRelease() {
			UIButton button = UIButton.CreateButtonView(Ui.Image(200, 80), 300, 300, 0);
			// Push lasts 0.1 s, six frames at 60 a second. After three frames the scale sits
			// between 0.5 and 1, and the eight further frames let the push finish before the
			// release.
			button.PushParams = "easing=Linear, scaleX=0.5, time=0.1";
			button.ReleaseParams = "scaleX=1, time=0.1";
			var log = new List<string>();
			button.SelectedHandler += (b, on) => log.Add("selected " + on);
			button.DecidedHandler += b => log.Add("decided at " + b.ScaleX);
			UIApplication.Add(button);

			Vector2 p = Ui.ToScreen(300, 300);
			StandIn.Touch(0, p, true);
			TestSetup.Frames(3);
			Assert.InRange(button.ScaleX, 0.5f, 0.99f);
			TestSetup.Frames(8);
			StandIn.Touch(0, p, false);
			TestSetup.Frames(10);
			// Ten frames cover the six-frame release, and the log shows that the decision comes
			// only once the scale is back to 1.
			Assert.Equal(new[] { "selected True", "selected False", "decided at 1" }, log);
		}

		[Fact]
		public void GroupKeepsOneToggleSelected() {
			UIToggleButton a = UIToggleButton.CreateButtonView(Ui.Image(100, 100), Ui.Image(100, 100), 150, 300, 0);
			UIToggleButton b = UIToggleButton.CreateButtonView(Ui.Image(100, 100), Ui.Image(100, 100), 450, 300, 0);
			ButtonGroup group = ButtonGroup.CreateButtonGroup();
			group.Add(a);
			group.Add(b);
			UIApplication.Add(a);
			UIApplication.Add(b);

			Ui.Tap(150, 300);
			Assert.True(a.Selected);
			Assert.True(a.SelectedImage.Active);
			Assert.False(a.Image.Active);
			// The selected one cannot be pressed again until another is chosen.
			Assert.False(a.UserInteraction);

			Ui.Tap(450, 300);
			Assert.True(b.Selected);
			Assert.False(a.Selected);
			Assert.True(a.Image.Active);
			Assert.True(a.UserInteraction);
		}

		[Fact]
		public void SliderTakesTheValueUnderTheFinger() {
			UISlider slider = UISlider.CreateSliderView(Ui.Image(200, 20), Ui.Image(200, 20), Ui.Image(20, 40), 300, 300);
			var values = new List<float>();
			slider.ValueChanged += (s, v) => values.Add(v);
			UIApplication.Add(slider);

			// The 200-wide track centred at 300 spans 200 to 400, so a tap at 350 gives 150 / 200
			// = 0.75. It is reported once through ValueChanged.
			Ui.Tap(350, 300);
			Assert.Equal(new[] { 0.75f }, values);
			Assert.Equal(0.75f, slider.SliderValue);

			// Set from code, the value is clamped and raises nothing.
			slider.SliderValue = 1.5f;
			Assert.Equal(1f, slider.SliderValue);
			Assert.Single(values);
		}
	}
}
