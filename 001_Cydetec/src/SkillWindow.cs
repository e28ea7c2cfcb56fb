/*
 * Shows a skill's icon, name, description and required status, with one button that hands the
 * window to the Decided callback.
 */
using UnityEngine;
using System;
using Cydetec;

public class SkillWindow : AbstractWindow
{
	private ItemData SkillData {get;set;}
	private Action<SkillWindow> Decided {get;set;}
	
	public static SkillWindow CreateWindow(ItemData skill, Action<SkillWindow> decided)
	{
		var window = new GameObject("SkillWindow").AddComponent<SkillWindow>();
		window.SkillData = skill;
		window.Decided = decided;
		window.LoadLevelAsync(UIPath.Scene.menu_technic_win, window.OnSceneLoaded);
		
		return window;
	}
	
	private void OnSceneLoaded(UIPanel panel)
	{
		(panel[UIPath.symbol] as UIPanel).ForEach(delegate(UIView v)
		{
			// Every symbol icon is hidden first, so only this skill's icon, turned on next, stays
			// visible.
			v.Active = false;
		});
		panel[UIPath.symbol][this.SkillData.Icon].Active = true;
		(panel[UIPath.label_title] as UILabel).Text = this.SkillData.DisplayName;
		(panel[UIPath.label_detail] as UILabel).Text = this.SkillData.Description;
		this.SkillData.NeedStatus.SetPanel(panel);
		panel[UIPath.button_yes].Click += (v) => this.Decided(this);
		
		this.ScaleAnimation();
	}
}
