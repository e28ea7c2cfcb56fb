/*
 * A notice panel at the top of the field. A coroutine checks every second and, when a quest is
 * running with no time left, shows the "win_notice" layout and slides it in. UpdateNotify hides it
 * once that condition no longer holds, and Remove fades it out and turns off input.
 */
using Cydetec;
using System.Collections;

/// <summary>
/// フィールド上部に表示されるお知らせ通知を制御するクラスです。
/// </summary>
public class FieldNotification : UIPanel
{
	public FieldNotification()
	{
	}

	private bool Visible { get; set; }
	private CydetecScript Script { get; set; }
	private UIPanel Layout { get; set; }

	public static FieldNotification CreateNotification()
	{
		var component = new UnityEngine.GameObject ("Notification").AddComponent<FieldNotification> ();
		component.Init ();
		return component;
	}

	/// <summary>
	/// 通知を消去します。
	/// </summary>
	public void Remove()
	{
		if (Layout.Active) {
			UserInteraction = false;
			To (_o => Layout.Active = false, Easing.Linear, "time", 0.5f, "alpha", 0);
		}
	}

	public void UpdateNotify()
	{
		if (Layout.Active) {
			if (!InventionStage.IsQuest || InventionStage.QuestRestTime > 0) {
				Layout.Active = false;
			}
		}
	}

	private void Init()
	{
		Layout = UIPanel.CreatePanelFromScene ("win_notice", p => {
			p.Active = false;
		});
		Add (Layout);
		Script = gameObject.AddComponent<CydetecScript> ();
		Script.StartCydetecCoroutine (UpdateQuest ());
	}

	private IEnumerator UpdateQuest()
	{
		while (true) {
			if (!Layout.Active && InventionStage.IsQuest && InventionStage.QuestRestTime <= 0) {
				Layout.Active = true;
				ColorA = 1;
				// Y is read here as the tween target before the next line moves the panel to
				// screen height, so it slides back to its old place and input is re-enabled when
				// the tween ends.
				To (_o => UserInteraction = true, Easing.OutExpo, "time", 0.5f, "y", Y);
				Y = VirtualScreen.Height;
			}
			yield return new CydetecWaitForSeconds (1f);
		}
	}
}
