/*
 * Defines the shared base for dialog windows and a chapter dialog with Yes, No and Continue
 * buttons. ScaleAnimation, called once a window's scene has loaded, grows the window from zero to
 * full size and re-enables input when done. The chapter dialog reports its choice to the Selected
 * callback, with the back key counting as No.
 */
using UnityEngine;
using System;
using Cydetec;

/// <summary>
/// Base class for dialogs. It provides a pop-in animation and unloads Cydetec resources when
/// destroyed.
/// </summary>
public class AbstractWindow : UIPanel
{
	public void ScaleAnimation()
	{
		// Input is switched off for the whole device, not only this window, until the tween's
		// completion handler turns it back on.
		InputDevice.Enabled = false;
		this.Scale = new Vector3(0f, 0f, 1f);
		this["bg"].Active = false;
		
		this.To(delegate
		{
			InputDevice.Enabled = true;
			this["bg"].Active = true;
		}, Easing.OutBack, "delay", 0.1f, "time", 0.3f, "scaleX", 1, "scaleY", 1);
	}
	
	public virtual void OnDestroy()
	{
		CydetecResources.Unload();
	}
}

public class ChapterDecideWindow : AbstractWindow
{
	public enum Selection
	{
		None, Yes, No, Continue
	}
	
	private string Text {get;set;}
	private Action<ChapterDecideWindow, Selection> Selected {get;set;}
	
	public static ChapterDecideWindow CreateWindow(string text, Action<ChapterDecideWindow, Selection> selected)
	{
		var window = new GameObject("ChapterDecideWindow").AddComponent<ChapterDecideWindow>();
		window.Text = text;
		window.Selected = selected;
		window.LoadLevelAsync(UIPath.Scene.dialog_chapter, window.OnSceneLoaded);
		
		return window;
	}
	
	protected override bool OnBackKey()
	{
		this.Selected(this, Selection.No);
		return true;
	}
	
	private void OnSceneLoaded(UIPanel panel)
	{
		(panel[UIPath.label] as UILabel).Text = this.Text;
		panel[UIPath.button_yes].Click += (v) => this.Selected(this, Selection.Yes);
		panel[UIPath.button_no].Click += (v) => this.Selected(this, Selection.No);
		panel[UIPath.button_continue].Click += (v) => this.Selected(this, Selection.Continue);
		
		this.ScaleAnimation();
	}
}
