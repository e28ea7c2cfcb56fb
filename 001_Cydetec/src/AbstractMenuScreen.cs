/*
 * Base menu screen that shows the shared menu background and button bar, lets a subclass load its
 * own panel, and can run a MenuScriptExecutor sequence that locks the screen until it finishes.
 * InitScreen sets up the background and buttons, then passes a callback to InitMenuScreen that
 * adds the loaded panel, wires its tab and starts the script. SuspendScreen and ExitScreen hide
 * the shared background and buttons and turn the banner off; ResumeScreen reloads them and
 * restores the banner flag saved in InitScreen.
 */
using System;
using System.Collections;
using UnityEngine;
using Cydetec;

public abstract class AbstractMenuScreen : UIScreen
{
	protected static readonly float AnimationTime = 0.3f;

	protected virtual string MenuSceneName {
		get {
			return "menu_button";
		}
	}
	protected MenuScriptExecutor ScriptExecutor { get; set; }
	protected abstract void InitMenuScreen (Action<UIPanel> loaded);
	private bool EnableBanner { get; set; }

	protected override void InitScreen ()
	{
		this.LoadBG ();
		this.LoadMenuButton ();
		this.SetMenuButtonEvent ();
		this.UserInteraction = true;
		this.InitMenuScreen ((p) => {
			this.Add (p);
			if (p["tab"] != null) {
				this.SetTab (p["tab"] as UIPanel);
			}
			if (this.ScriptExecutor != null) {
				if (p["tab"] != null) {
					p["tab"]["back"].Active = false;
				}
				MenuButton.InVisible ();
				this.ScriptExecutor.SetParent (this);
				this.UserInteraction = false;
				// The handler acts only if UserInteraction is true again when the script finishes;
				// otherwise the back button stays hidden and the executor is kept.
				this.ScriptExecutor.Finished += () => {
					if (this.UserInteraction) {
						if (p["tab"] != null) {
							p["tab"]["back"].Active = true;
						}
						this.LoadMenuButton ();
						this.ScriptExecutor.Destroy ();
						this.ScriptExecutor = null;
					}
				};
				this.ScriptExecutor.Run ();
			} 
		});
		// Saved so ResumeScreen can restore the banner state that SuspendScreen and ExitScreen
		// switch off.
		this.EnableBanner = Banners.EnableBanner;
	}

	protected override void StartScreen ()
	{
		base.StartCoroutine (this.CheckUserInteraction ());
	}

	protected override void ExitScreen ()
	{
		MenuButton.InVisible ();
		MenuBG.InVisible ();
		Banners.EnableBanner = false;
	}

	protected override void SuspendScreen ()
	{
		MenuButton.InVisible ();
		MenuBG.InVisible ();
		Banners.EnableBanner = false;
	}

	protected override void ResumeScreen ()
	{
		this.LoadBG ();
		this.LoadMenuButton ();
		this.SetMenuButtonEvent ();
		Banners.EnableBanner = EnableBanner;
	}

	protected override bool OnBackKey ()
	{
		// While a script runs, the back key is swallowed: true is returned either way, but no
		// screen change happens.
		if (this.ScriptExecutor == null) {
			this.PrevScreen ();
		}
		return true;
	}

	protected virtual void LoadBG ()
	{
		MenuBG.Visible ("menu_bg01");
	}

	protected virtual void LoadMenuButton ()
	{
		MenuButton.Visible (MenuButton.Item.Help, MenuButton.Item.Menu, MenuButton.Item.Record);
	}

	protected virtual void SetMenuButtonEvent ()
	{
		// Plain assignment replaces earlier handlers, so calling this again on resume does not
		// stack them.
		MenuButton.Achieve = () => {
			base.ConnectLevel (AchievementScreen.CreateScreen ());
		};
		MenuButton.Help = () => {
			base.ConnectLevel (HelpScreen.CreateScreen ());
		};
		MenuButton.Option = () => {
			base.ConnectLevel (OptionScreen.CreateScreen ());
		};
	}

	protected virtual void SetTab (UIPanel tab)
	{
		this.SetTabAnimation (tab);
		tab ["back"].Click += (v) => {
			this.PrevScreen ();
		};
	}

	protected virtual void SetTabAnimation (UIPanel tab)
	{
		// The target x is read before the shift below, so the tab slides in from one screen width
		// to the left back to where it was laid out.
		tab.To (Easing.OutExpo,
				"time", AbstractMenuScreen.AnimationTime,
				"x", tab.X
		);
		tab.X -= VirtualScreen.Width;
	}

	protected void OnMenuButtonLoaded (UIPanel panel)
	{
		this.Add (panel);
		if (panel ["record"] != null) {
			panel ["record"].Click += (v) => {
				base.ConnectLevel (AchievementScreen.CreateScreen ());
			};
		}
		if (panel ["help"] != null) {
			panel ["help"].Click += (v) => {
				base.ConnectLevel (HelpScreen.CreateScreen ());
			};
		}
		if (panel ["menu"] != null) {
			panel ["menu"].Click += (v) => {
				base.ConnectLevel (OptionScreen.CreateScreen ());
			};
		}
	}

	protected virtual void PrevScreen ()
	{
		this.PrevLevel ();
	}

	protected IEnumerator CheckUserInteraction ()
	{
		// Input stays off until the screen transition and any level load end, checked once per
		// frame.
		InputDevice.Enabled = false;
		while (this.IsTransition || Application.isLoadingLevel) {
			yield return 0;
		}
		InputDevice.Enabled = true;
	}
	
	public static void ExpansionAnimation (UIView view)
	{
		view.Scale = new Vector3 (0, 0, 1);
		view.To (Easing.OutBack, "time", AbstractMenuScreen.AnimationTime, "scaleX", 1, "scaleY", 1);
	}
}
