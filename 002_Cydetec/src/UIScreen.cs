/*
 * Runs full-screen scene transitions: a screen fades to a color, swaps itself for another screen,
 * and the new screen fades back in before its StartScreen or RestartScreen hook runs. NextLevel
 * discards the current screen and every screen linked behind it. ConnectLevel suspends the current
 * screen and links the new one through Prev and Next. ReplaceLevel swaps one screen in place and
 * keeps those links, and PrevLevel removes the current screen and resumes its Prev. Every
 * transition goes through StartFade, which ignores the request unless Status is Update, and input
 * stays disabled from the call until the incoming screen's fade-in finishes.
 */
using System;

using UnityEngine;

namespace Cydetec {
	public class UIScreen : UIPanel {

		/// <summary>
		/// Update means idle and able to start a transition; FadeIn suppresses RunView; FadeOut and
		/// Closed mark an outgoing screen.
		/// </summary>
		public enum ScreenStatus {
			Update,
			FadeIn,
			FadeOut,
			// From the start of ConnectLevel until PrevLevel returns to this screen.
			Closed
		};

		public static readonly Color DefaultFadeColor = Color.black;

		private static float _DefaultFadeTime;

		private static float _DefaultDelayTime;

		public static float DefaultFadeTime {
			get {
				return _DefaultFadeTime;
			}
			set {
				_DefaultFadeTime = value;
			}
		}

		public static float DefaultDelayTime {
			get {
				return _DefaultDelayTime;
			}
			set {
				_DefaultDelayTime = value;
			}
		}

		/// <summary>
		/// Copied from DefaultFadeTime when the instance is created, then overwritten by StartFade
		/// with each duration it runs; ReplaceLevel(string) and PrevLevel() reuse it, so they
		/// repeat the last fade length rather than the default.
		/// </summary>
		protected float fadeTime = DefaultFadeTime;

		/// <summary>
		/// NextLevel passes this color to the incoming screen so both halves of the transition
		/// match; SetNextState resets it to DefaultFadeColor after the fade-in.
		/// </summary>
		protected internal Color fadeColor = DefaultFadeColor;

		public ScreenStatus Status {get; private set;}

		public UIScreen Prev {get; private set;}

		public UIScreen Next {get; private set;}

		static UIScreen() {
			DefaultFadeColor = Color.black;
			DefaultFadeTime = 0.2f;
			DefaultDelayTime = 0.1f;
		}

		public virtual void Start() {
			if (AppInfo.Debug) {
				HUDFPS fps = HUDFPS.CreateInstance ();
				fps.transform.parent = transform;
			}
			this.Status = ScreenStatus.Update;
		}

		protected override void RunView() {
			// While the screen is fading in, neither the panel's own update nor UpdateScreen runs;
			// during FadeOut and Closed both still run.
			if (this.Status != ScreenStatus.FadeIn) {
				base.RunView ();
				this.UpdateScreen ();
			}
		}

		protected virtual void InitScreen () {}

		protected virtual void StartScreen () {}

		protected virtual void UpdateScreen () {}

		protected virtual void SuspendScreen () {}

		protected virtual void ResumeScreen () {}

		protected virtual void RestartScreen() {}

		protected virtual void ExitScreen() {}

		/// <summary>
		/// The outgoing screen's exit work, including removing every screen reached through Prev,
		/// happens only after the fade-out ends; SetNextState then calls InitScreen on the new
		/// screen before its fade-in.
		/// </summary>
		public void NextLevel(UIScreen screen, float time) {
			InputDevice.Enabled = false;
			screen.fadeColor = this.fadeColor;
			StartFade(ScreenStatus.FadeOut, 0.0f, time, delegate() {
				this.ExitScreen ();
				this.RemoveConnect ();
				this.RemoveSelf ();
				UIApplication.Add (screen);
				screen.SetNextState (time, true, screen.StartScreen);
			} );
		}

		public void NextLevel(UIScreen screen) {
			this.NextLevel (screen, DefaultFadeTime);
		}

		public void NextLevel(string level, float time) {
			GameObject gameObject = new GameObject (level);
			// The string is used as the component type name, and the new GameObject takes the same
			// name.
			UIScreen screen = gameObject.AddComponent (level) as UIScreen;
			this.NextLevel (screen, time);
		}

		public void NextLevel(string level) {
			this.NextLevel (level, DefaultFadeTime);
		}

		public void ConnectLevel(UIScreen screen, float time) {
			InputDevice.Enabled = false;
			// Closed fades out like FadeOut but is not reset to Update when the fade ends, so this
			// screen rejects further transitions while suspended.
			StartFade(ScreenStatus.Closed, 0.0f, time, delegate() {
				this.Active = false;
				this.SuspendScreen ();
				UIApplication.Add (screen);				
				screen.Prev = this;
				this.Next = screen;
				screen.SetNextState (time, true, screen.StartScreen);
			} );
		}

		public void ConnectLevel(UIScreen screen) {
			this.ConnectLevel (screen, DefaultFadeTime);
		}

		public void ConnectLevel(string level, float time) {
			GameObject gameObject = new GameObject (level);
			UIScreen screen = gameObject.AddComponent (level) as UIScreen;
			this.ConnectLevel (screen, time);
		}

		public void ConnectLevel(string level) {
			this.ConnectLevel (level, DefaultFadeTime);
		}

		public void ReplaceLevel(UIScreen screen, float time) {
			InputDevice.Enabled = false;
			StartFade(ScreenStatus.FadeOut, 0.0f, time, delegate() {
				// The replacement inherits this screen's place in the Prev/Next chain before this
				// screen is removed.
				screen.Prev = this.Prev;
				screen.Next = this.Next;
				this.ExitScreen ();
				this.RemoveSelf ();
				UIApplication.Add (screen);
				screen.SetNextState (time, true, screen.StartScreen);
			} );
		}

		public void ReplaceLevel(UIScreen screen) {
			this.ReplaceLevel (screen, DefaultFadeTime);
		}

		public void ReplaceLevel(string level, float time) {
			GameObject gameObject = new GameObject (level);
			UIScreen screen = gameObject.AddComponent (level) as UIScreen;
			this.ReplaceLevel (screen, time);
		}

		public void ReplaceLevel(string level) {
			this.ReplaceLevel (level, fadeTime);
		}

		public void PrevLevel(float time) {
			InputDevice.Enabled = false;
			StartFade(ScreenStatus.FadeOut, 0.0f, time, delegate() {
				UIScreen screen = this.Prev;
				this.Next = null;
				this.Prev = null;
				this.ExitScreen();
				this.RemoveSelf();
				screen.Active = true;
				screen.Next = null;
				// The returning screen was left Closed by ConnectLevel; it must be set back to
				// Update here, or its StartFade call in SetNextState would be ignored.
				screen.Status = ScreenStatus.Update;
				screen.ResumeScreen();
				// init is false, so InitScreen does not run again, and RestartScreen runs after
				// the fade-in instead of StartScreen.
				screen.SetNextState(time, false, screen.RestartScreen);
			} );
		}

		public void PrevLevel() {
			this.PrevLevel (fadeTime);
		}

		private void StartFade(ScreenStatus state, float delay, float time, Action changed) {
			// A transition requested while another is running is dropped silently, and so is any
			// call on a Closed screen.
			if (this.Status != ScreenStatus.Update) {
				return;
			}
			this.fadeTime = time;
			// With a zero or negative time no camera or overlay is made and the callback runs at
			// once, leaving Status at Update.
			if (time > 0.0f) {
				int layer = Camera2D.GetEmptyLayer ();
				// A camera on an otherwise empty layer, drawn at depth 10 without clearing, so the
				// overlay is rendered over the whole virtual screen.
				Camera2D camera = Camera2D.CreateClipCamera (VirtualScreen.rect, new int[]{ layer });
				camera.depth = 10;
				camera.clearFlags = CameraClearFlags.Nothing;
				Status = state;
				UIView effect = SetFadeEffect(state, delay, time, delegate() {
					// The status returns to Update first (a connected screen stays Closed), so the
					// switch may start the next fade; then the fade camera is destroyed.
					if (state != ScreenStatus.Closed) this.Status = ScreenStatus.Update;
					changed();
					camera.Destroy();
				} );
				effect.SetCameraWithChildren(camera, layer);
			} else {
				changed();
			}
		}

		protected virtual UIView SetFadeEffect(ScreenStatus state, float delay, float time, Action finished) {
			// Alpha starts at 1 for a fade-in and 0 otherwise, then tweens linearly to the
			// opposite value after the delay.
			UIRect view = UIRect.CreateRectView(VirtualScreen.CenterX, VirtualScreen.CenterY, 999, VirtualScreen.Width , VirtualScreen.Height, ((state == ScreenStatus.FadeIn) ? 1.0f: 0.0f)
				, this.fadeColor.r, this.fadeColor.g, this.fadeColor.b);
			view.To(delegate(CydetecBehaviour o) {
				finished();
				view.RemoveSelf(); }, Easing.Linear, "delay",delay, "time",time, "alpha",((state == ScreenStatus.FadeIn) ? 0.0f: 1.0f)
			);
			UIApplication.Add(view);
			return view;
		}

		private void RemoveConnect() {
			// Walks the whole Prev chain, removing each connected screen, then drops the link.
			for (UIScreen screen = this.Prev; screen != null; screen = screen.Prev) {
				screen.RemoveSelf ();
			}
			this.Prev = null;
		}

		public void SetNextState(float time, bool init, Action finished) {
			if (init) {
				this.InitScreen ();
			}
			// The fade-in waits DefaultDelayTime (0.1 s unless changed) before starting; input
			// comes back and finished runs only once it completes.
			StartFade (ScreenStatus.FadeIn, DefaultDelayTime, time, delegate() {
				this.fadeColor = DefaultFadeColor;
				InputDevice.Enabled = true;
				if (finished != null) {
					finished ();
				}} );
		}

		public virtual void OnDestroy() {
			CydetecResources.Unload ();
		}
	}
}
