/*
 * Shows a text with Yes and No buttons and reports the choice with the window to the Selected
 * callback, the back key counting as No. The shorter CreateWindow uses the default dialog scene;
 * the other lets the caller supply a scene that must hold the same label and buttons.
 */
using UnityEngine;
using System;
using Cydetec;

public class YesNoWindow : AbstractWindow
{
	public enum Selection
	{
		None, Yes, No
	}
	
	private string Text {get;set;}
	private Action<YesNoWindow, Selection> Selected {get;set;}
	
	public static YesNoWindow CreateWindow(string scene, string text, Action<YesNoWindow, Selection> selected)
	{
		var window = new GameObject("YesNoWindow").AddComponent<YesNoWindow>();
		window.Text = text;
		window.Selected = selected;
		window.LoadLevelAsync(scene, window.OnSceneLoaded);
		
		return window;
	}
	
	public static YesNoWindow CreateWindow(string text, Action<YesNoWindow, Selection> selected)
	{
		return CreateWindow(UIPath.Scene.dialog, text, selected);
	}
	
	protected override bool OnBackKey()
	{
		this.Selected(this, Selection.No);
		return true;
	}
	
	private void OnSceneLoaded(UIPanel panel)
	{
		(panel[UIPath.label] as UILabel).Text = Text;
		panel[UIPath.button_yes].Click += (v) => this.Selected(this, Selection.Yes);
		panel[UIPath.button_no].Click += (v) => this.Selected(this, Selection.No);
		
		this.ScaleAnimation();
	}
}
