/*
 * Asks whether to start an invention stage, showing the stage's name, time and story, and reports
 * Yes or No with the window to the Selected callback; the back key counts as No.
 */
using UnityEngine;
using System;
using Cydetec;

public class InventionYesNoWindow : AbstractWindow
{
	private InventionStage Stage {get;set;}
	private Action<InventionYesNoWindow, YesNoWindow.Selection> Selected {get;set;}
	
	public static InventionYesNoWindow CreateWindow(InventionStage stage, Action<InventionYesNoWindow, YesNoWindow.Selection> selected)
	{
		var window = new GameObject("InventionYesNoWindow").AddComponent<InventionYesNoWindow>();
		window.Stage = stage;
		window.Selected = selected;
		window.LoadLevel(UIPath.Scene.invention_dialog, window.OnSceneLoaded);
		
		return window;
	}
	
	protected override bool OnBackKey()
	{
		this.Selected(this, YesNoWindow.Selection.No);
		return true;
	}
	
	private void OnSceneLoaded(UIPanel panel)
	{
		(panel[UIPath.label][UIPath.label_place] as UILabel).Text = this.Stage.Data.DisplayName;
		(panel[UIPath.label][UIPath.label0] as UILabel).Text = string.Format("{0:00}", this.Stage.Data.TimeMinuts);
		(panel[UIPath.label][UIPath.label_story] as UILabel).Text = this.Stage.Data.Description;
		
		panel[UIPath.button_yes].Click += (v) => this.Selected(this, YesNoWindow.Selection.Yes);
		panel[UIPath.button_no].Click += (v) => this.Selected(this, YesNoWindow.Selection.No);
		
		this.ScaleAnimation();
	}
}
