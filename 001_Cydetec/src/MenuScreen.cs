/*
 * Runs the main menu. It loads the "status_chara_long" panel, fills it with party status and
 * money, and hooks each slot's equip and grow buttons and the tab buttons to other screens. It
 * also slides the panels in. On returning, ResumeScreen reapplies the status, writes the save data
 * and replays the slide-in.
 */
using UnityEngine;

public class MenuScreen : AbstractMenuScreen {
	Cydetec.UIPanel PartyPanel { get; set; }
	
	public static MenuScreen CreateScreen () {
		MenuScreen screen = new GameObject("MenuScreen").AddComponent<MenuScreen>();
		return screen;
	}
	
	protected override void InitMenuScreen (System.Action<Cydetec.UIPanel> loaded) {
		// The loaded callback runs only after SetMenuPanel has filled and hooked up the panel.
		PartyPanel = Cydetec.UIPanel.CreatePanelFromScene("status_chara_long", delegate(Cydetec.UIPanel p) {
			SetMenuPanel(p);
			loaded.Invoke(p);
		});
	}

	protected override void ResumeScreen () {
		base.ResumeScreen();
		Party.ApplyStatusPanel(PartyPanel);
		// The save data is written every time the menu resumes.
		SaveData.Write(true);
		SetStartAnimation(PartyPanel);
	}
	
	protected override void RestartScreen () {
		StartCoroutine(CheckUserInteraction());
	}
	
	void SetMenuPanel (Cydetec.UIPanel panel) {
		Party.ApplyStatusPanel(panel);
		SetStartAnimation(panel);
		
		(panel["stock_money"]["num"] as Cydetec.UINumber).Number = Party.Zenny;
		
		for (int i = 0; i < Party.ActiveMax; i++) {
			// The copy matters because a for loop shares one variable. Without it, every handler
			// would see the final i.
			int index = i;
			
			var statusPanel = panel[i.ToString()] as Cydetec.UIPanel;
			statusPanel["button_equip"].Click += delegate {
				ConnectLevel(EquipScreen.CreateScreen(Party.GetActive(index)));
			};
			statusPanel["button_grow"].Click += delegate {
				ConnectLevel(GrowScreen.CreateScreen(Party.GetActive(index)));
			};
		}
		
		var tabButton = panel["tab_button"] as Cydetec.UIPanel;
		tabButton["00_back"].Click += delegate {
			PrevLevel();
		};
		tabButton["01_item"].Click += delegate {
			ConnectLevel(ItemScreen.CreateScreen());
		};
		tabButton["02_party"].Click += delegate {
			ConnectLevel(PartyScreen.CreateScreen());
		};
		// The invention tab is shown only when unlocked, and "05_invention_no" is shown otherwise.
		// Its click is hooked up in both cases.
		tabButton["05_invention"].Active = GameFunction.IsUnlocked(Function.Invention);
		tabButton["05_invention"].Click += delegate {
			ConnectLevel(InventionScreen.CreateScreen());
		};
		tabButton["05_invention_no"].Active = ! GameFunction.IsUnlocked(Function.Invention);
	}
	
	/// <summary>
	/// For each slot, a tween back to the current X is set up first, and then X is pushed one
	/// screen width off. Even slots go right and odd slots go left. For example, slot 1 at X=100 on
	/// a 640-wide screen starts at -540 and eases back to 100. Its buttons start at scale 0 and pop
	/// up once the slide ends, the equip button 0.05 s later.
	/// </summary>
	void SetStartAnimation (Cydetec.UIPanel panel) {
		for (int i = 0; i < Party.ActiveMax; i++) {
			var statusPanel = panel[i.ToString()] as Cydetec.UIPanel;
			var noneCharaPanel = panel[i.ToString() + "_none"] as Cydetec.UIPanel;
			
			if (statusPanel.Active) {
				statusPanel["button_grow"].Scale = new Vector3(0, 0, 1);
				statusPanel["button_equip"].Scale = new Vector3(0, 0, 1);
				statusPanel.To((o) => {
					statusPanel["button_grow"].To(Cydetec.Easing.OutBack, "time", 0.2f, "scaleX", 1, "scaleY", 1);
					statusPanel["button_equip"].To(Cydetec.Easing.OutBack, "delay", 0.05f, "time", 0.2f, "scaleX", 1, "scaleY", 1);
				}, Cydetec.Easing.OutExpo, "X", statusPanel.X, "time", AnimationTime);
				statusPanel.X += i % 2 == 0 ? Cydetec.VirtualScreen.Width : -Cydetec.VirtualScreen.Width;
			}

			// The "_none" panels slide regardless of whether they are active.
			noneCharaPanel.To(Cydetec.Easing.OutExpo, "X", noneCharaPanel.X, "time", AnimationTime);
			noneCharaPanel.X += i % 2 == 0 ? Cydetec.VirtualScreen.Width : -Cydetec.VirtualScreen.Width;
		}
		
		var tabButton = panel["tab_button"] as Cydetec.UIPanel;
		// Only the active tab buttons scale up from zero.
		foreach (Cydetec.UIView view in tabButton) {
			if (view.Active) {
				view.Scale = new Vector3(0, 0, 1);
				view.To(Cydetec.Easing.OutBack, "time", AnimationTime, "scaleX", 1, "scaleY", 1);
			}
		}
	}
}
