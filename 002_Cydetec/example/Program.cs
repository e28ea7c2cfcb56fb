using System;
using Cydetec;
using UnityEngine;

/// <summary>
/// What a game does with the framework: a screen built in code with a button and a label, a tap
/// fed through the engine stand-in's input, and the views' reactions printed.
/// </summary>
static class Program {
	static void Main() {
		// The screen: a 200 x 80 button at the top centre and a label below it.
		UIScreen screen = new GameObject("DemoScreen").AddComponent<UIScreen>();
		screen.UserInteraction = true;
		Image image = Image.CreateImage(ImageResources.MaterialWithColor, 0, 0, 0, new Rect(0, 0, 200, 80));
		UIButton button = UIButton.CreateButtonView(image, VirtualScreen.CenterX, 200, 10);
		UILabel label = UILabel.CreateLabelView("not clicked", VirtualScreen.CenterX, 400, 10);
		button.Down += v => Console.WriteLine("button: down");
		button.Click += v => {
			Console.WriteLine("button: click");
			label.Text = "clicked";
		};
		screen.Add(button);
		screen.Add(label);
		UIApplication.Add(screen);
		Frames(2);

		Console.WriteLine("label before: " + label.Text);
		// Screen pixels have y up, the virtual screen's y grows downwards; on the default
		// 640 x 960 screen one virtual pixel is one screen pixel.
		Vector2 tap = new Vector2(VirtualScreen.CenterX, Screen.height - 200);
		StandIn.Touch(0, tap, true);
		Frames(3);
		StandIn.Touch(0, tap, false);
		Frames(2);
		Console.WriteLine("label after: " + label.Text + " (" + label.GetWidth() + " wide)");
	}

	static void Frames(int n) {
		for (int i = 0; i < n; i++) {
			StandIn.Frame();
		}
	}
}
