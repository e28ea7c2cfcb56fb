/*
 * Builds the achievement menu. It turns banners on, loads the "menu_achievement" panel and hands
 * it to the `loaded` callback. It then adds a scroll view built from "menu_achievement_board",
 * which is the full virtual width and the height minus 208 and 48. When the board loads, each
 * achievement fills the child panel at its Index with its name, text, progress gauge, new badge
 * and rank mark.
 */
using UnityEngine;
using Cydetec;

public class AchievementScreen : AbstractMenuScreen
{
	protected override string MenuSceneName { get { return "menu_button_help"; } }
	
	private ScrollView ScrollPanel { get; set; }
	
	public static AchievementScreen CreateScreen()
	{
		return new GameObject("AchievementScreen").AddComponent<AchievementScreen>();
	}
	
	protected override void InitMenuScreen(System.Action<UIPanel> loaded)
	{
		Banners.EnableBanner = true;
		
		UIPanel.CreatePanelFromScene("menu_achievement", p => {
			loaded(p);
		});
		
		ScrollPanel = ScrollView.CreateFromScene(
			"menu_achievement_board", VirtualScreen.Width, VirtualScreen.Height - 208 - 48, false, OnPanelLoaded);
		Add (ScrollPanel);
	}
	
	protected override void LoadMenuButton ()
	{
		MenuButton.Visible(MenuButton.Item.Help, MenuButton.Item.Menu);
	}
	
	private void OnPanelLoaded(UIPanel panel)
	{
		foreach (var achievement in Achievement.ToArray())
		{
			this.SetAchievementPanel(achievement, panel[achievement.Index] as UIPanel);
		}
	}
	
	private void SetAchievementPanel(Achievement achievement, UIPanel panel)
	{
		(panel["label_name"] as UILabel).Text = achievement.Name;
		(panel["label_detail"] as UILabel).Text = achievement.Description;
		// The gauge is cropped by cutting the atlas width to this fraction, so Number 3 of Require
		// 4 shows 75% of the bar.
		float percent = (float)achievement.Number / (float)achievement.Require;
		var gauge = panel["gauge"] as UIImage;
		gauge.image.Atlas = new Rect(gauge.image.Atlas.x, gauge.image.Atlas.y, gauge.image.Atlas.width * percent, gauge.image.Atlas.height);
		panel["new"].Active = achievement.IsNew;
		// The flag is cleared right after it is shown, so the "new" badge appears on only one
		// visit.
		achievement.IsNew = false;
		
		panel["none"].Active = !achievement.IsAchieved;
		panel["on"].Active = achievement.IsAchieved;
		if (achievement.IsAchieved)
		{
			// The rank picks a two-digit child name; rank 2 shows "on_02".
			string sceneName = string.Format("on_{0:D2}", achievement.Rank);
			panel[sceneName].Active = true;
		}
	}
}
