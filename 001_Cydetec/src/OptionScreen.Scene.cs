using Cydetec;

public partial class OptionScreen
{
	/// <summary>
	/// Joins the views of the "setting" scene to the handlers: the volume sliders and the
	/// notification toggle start from Option, the buttons open the title window and the credits.
	/// </summary>
	private void OnSceneLoaded(UIPanel panel)
	{
		SetSlider(panel["slider_bgm"] as UISlider, Option.Bgm, OnBgmChanged);
		// The SE slider sounds on release, so the new volume is heard.
		SetSlider(panel["slider_se"] as UISlider, Option.Se, OnSeChanged, "Sounds/se/s_decide");
		var notification = panel["button_notification"] as AbstractButton;
		notification.Selected = Option.Notification;
		notification.SelectedHandler += OnNotificationChanged;
		panel["button_title"].Click += SetTitleWindow;
		panel["button_credit"].Click += OnCreditClick;
	}
}
