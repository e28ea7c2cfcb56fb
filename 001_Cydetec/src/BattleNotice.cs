/*
 * Shows and hides the win_1 message box in the battle screen's battle_tab, and can hide it after a
 * delay.
 */
using Cydetec;
using System;
using System.Collections;
using UnityEngine;

public class BattleNotice : CydetecScript
{
	private BattleScreen screen;
	
	public static BattleNotice Create (BattleScreen screen)
	{
		BattleNotice notice = (BattleNotice)new GameObject ("BattleNotice").AddComponent ("BattleNotice");
		notice.screen = screen;
		notice.SetParent (screen);
		return notice;
	}
	
	public void ShowNotice (string message, float time = 0)
	{
		UIPanel tab = screen ["battle_tab"] as UIPanel;
		tab ["win_1"].Active = true;
		// With a null message, the box is shown with its previous label text.
		if (message != null) {
			tab ["win_1"] ["label"].Active = true;
			(tab ["win_1"] ["label"] as UILabel).Text = message;
		}
		// Earlier hide timers are cleared first so they cannot hide this notice early; a time of 0
		// or less keeps it shown until HideNotice.
		this.RemoveAllCoroutine ();
		if (time > 0) {
			this.StartCydetecCoroutine (this.WaitTime (time, () => {
				this.HideNotice ();
			}));
		}
	}
	
	public void HideNotice ()
	{
		UIPanel tab = screen ["battle_tab"] as UIPanel;
		tab ["win_1"].Active = false;
	}

	private IEnumerator WaitTime (float time, Action onAction)
	{
		yield return new CydetecWaitForSeconds (time);
		onAction ();
	}
}
