/*
 * Retry prompt after a battle: it loads the dialog_result layout asynchronously, then sets its
 * text and reports the player's choice through Selected.
 */
using UnityEngine;
using System;
using Cydetec;

public class BattleRetryWindow : AbstractWindow
{
	private Action<BattleRetryWindow, bool> Selected { get; set; }
	
	public static BattleRetryWindow CreateWindow (Action<BattleRetryWindow, bool> selected)
	{
		BattleRetryWindow window = new GameObject ("BattleRetryWindow").AddComponent <BattleRetryWindow> ();
		window.Selected = selected;
		window.LoadLevelAsync ("dialog_result", window.OnSceneLoaded);
		return window;
	}
	
	private void OnSceneLoaded (UIPanel panel)
	{
		UIPanel window = panel;
		(window ["label"] as UILabel).Text = TextResources.GetString ("window", "battle_retry");
		window ["button_retrial"].Click += (v) => {
			// true means retry and false means the chapter button; the window passes itself along
			// with the choice.
			this.Selected (this, true);
		};
		window ["button_chapter"].Click += (v) => {
			this.Selected (this, false);
		};
		this.ScaleAnimation ();
	}
}
