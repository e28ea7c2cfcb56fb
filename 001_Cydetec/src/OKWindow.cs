/*
 * Shows a message with a single OK button that hands the window to the Decided callback; it pops
 * in with the shared scale animation.
 */
using UnityEngine;
using System;
using Cydetec;

public class OKWindow : AbstractWindow
{
	private string Text {get;set;}
	private Action<OKWindow> Decided {get;set;}
	
	public static OKWindow CreateWindow(string text, Action<OKWindow> decided)
	{
		var window = new GameObject("OKWindow").AddComponent<OKWindow>();
		window.Text = text;
		window.Decided = decided;
		window.LoadLevel(UIPath.Scene.dialog_ok, window.OnSceneLoaded);
		
		return window;
	}
	
	private void OnSceneLoaded(UIPanel panel)
	{
		(panel[UIPath.label] as UILabel).Text = Text;
		panel[UIPath.button_ok].Click += (v) => this.Decided(this);
		
		this.ScaleAnimation();
	}
}
