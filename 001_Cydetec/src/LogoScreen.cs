/*
 * Plays the splash sequence. A full-screen white rect catches taps. Once the "logo" scene loads,
 * all of its views are hidden and a coroutine fades each numbered splash in. Each one holds for up
 * to 1.5 seconds and then fades out, faster if the player tapped. Afterwards it moves to the
 * download screen, or to the debug screen when the build is a debug build and save data exists.
 */
using System.Collections;
using UnityEngine;

public class LogoScreen : Cydetec.UIScreen {
	bool SkipSplash { get; set; }

	public static LogoScreen CreateScreen () {
		LogoScreen screen = new GameObject("LogoScreen").AddComponent<LogoScreen>();
		screen.InitScreen();
		return screen;
	}
	
	protected override void InitScreen () {
		var rect = Cydetec.UIRect.CreateRectView(Cydetec.VirtualScreen.CenterX, Cydetec.VirtualScreen.CenterY, 0, Cydetec.VirtualScreen.Width, Cydetec.VirtualScreen.Height, Color.white);
		Add(rect);
		// A tap sets SkipSplash, which both Wait and the fade-out read.
		rect.UserInteraction = true;
		rect.Click += delegate {
			SkipSplash = true;
		};
		
		LoadLevel("logo", delegate(Cydetec.UIPanel p) {
			p.ForEach((v) => {
				v.Active = false;
			});
			rect.Active = true;
			
			p["0"].ColorA = 0;
			
			StartCoroutine(LogoAnimation());
		});
	}	
	
	IEnumerator LogoAnimation () {
		yield return new WaitForSeconds(0.2f);
		
		// Children are looked up by name, so i picks views "0", "1" and so on, up to Count - 2.
		for (int i = 0; i < Count - 1; i++) {
			yield return new WaitForSeconds(0.1f);
			// This is reset for each splash, so a tap on one splash does not shorten the next.
			SkipSplash = false;
			
			var splash = this[i.ToString()];
			splash.Active = true;
			splash.ColorA = 0;
			splash.To(Cydetec.Easing.Linear, "time", 0.5f, "alpha", 1);
			yield return new WaitForSeconds(0.5f);
			// Taps count only during the hold. Input is turned off again before the fade-out.
			UserInteraction = true;
			
			yield return StartCoroutine(Wait(1.5f));
			
			UserInteraction = false;
			// A skipped splash fades in 0.1 s, and a normal one in 0.5 s.
			splash.To(Cydetec.Easing.Linear, "time", SkipSplash ? 0.1f : 0.5f, "alpha", 0);
			yield return new WaitForSeconds(SkipSplash ? 0.1f : 0.5f);
			splash.Active = false;
		}
		
		yield return new WaitForSeconds(0.1f);
		
		// The debug screen is chosen only when Debug is on and save data exists. Otherwise the
		// download screen is chosen.
		if (!Cydetec.AppInfo.Debug || !SaveData.Exists) {
			NextLevel(DownloadUtil.GetDownloadScreen());
		} else {
			NextLevel(DebugScreen.CreateScreen());
		}
	}
	
	/// <summary>
	/// Counts down by smoothDeltaTime each frame and ends early once SkipSplash is set. For
	/// example, 1.5 s at about 0.016 s per frame lasts about 94 frames.
	/// </summary>
	IEnumerator Wait (float time) {
		while (time > 0 && ! SkipSplash) {
			time -= Time.smoothDeltaTime;
			yield return 0;
		}			
	}
}
