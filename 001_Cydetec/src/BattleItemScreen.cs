/*
 * Picks an item or a skill during battle. The type chooses the scene, and the list is either the
 * battle-category items or the active status's skills. Factories set the status, the callback and
 * the type before InitScreen and StartScreen run, because SceneName and GetList read the type.
 * Boards report a row index to OnDecided, which passes the item up only if the status can use it.
 * Backing out passes null. Reset reuses the open screen for another status.
 */
using UnityEngine;

public class BattleItemScreen : AbstractItemScreen, BattleItemBoard.BattleItemBoardInterface {
	enum SelectItemType {
		Item,
		Skill
	}
	
	protected override string SceneName { get { return (ItemType == SelectItemType.Skill) ? "use_board_skill" : "use_board_item"; } }
	protected override ItemCategory DefaultCategory { get { return ItemCategory.Battle; } }
	protected override bool EnableAsync { get { return true; } }
	
	protected System.Action<Item> Decided { get; set; }
	public Status ActiveStatus { get; set; }
	
	SelectItemType ItemType { get; set; }
	
	public Status GetActiveStatus () {
		return ActiveStatus;
	}
	
	public static BattleItemScreen CreateItemScreen (Status status, System.Action<Item> decided) {
		BattleItemScreen screen = new GameObject("BattleItemScreen").AddComponent<BattleItemScreen>();
		screen.InitBattleItemScreen(SelectItemType.Item, status, decided);
		return screen;
	}
	
	public static BattleItemScreen CreateSkillScreen (Status status, System.Action<Item> decided) {
		BattleItemScreen screen = new GameObject("BattleItemScreen").AddComponent<BattleItemScreen>();
		screen.InitBattleItemScreen(SelectItemType.Skill, status, decided);
		return screen;
	}
	
	public static BattleItemScreen CreateTutorial (string script, Status status, System.Action<Item> decided) {
		var screen = CreateSkillScreen(status, decided);
		screen.ScriptExecutor = MenuScriptExecutor.CreateScript(screen, script);
		return screen;
	}
	
	/// <summary>
	/// Rebuilds the list for the new status, returns to the first page and shows the screen again.
	/// OnDecided hides it once a usable entry is picked.
	/// </summary>
	public void Reset (Status status) {
		ActiveStatus = status;
		Items = GetList(DefaultCategory);
		
		PageView.SetPage(0);
		Active = true;
	}
	
	protected override void LoadBG () {
	}

	protected override void LoadMenuButton () {
	}
	
	/// <summary>
	/// A null Decided value tells the caller that nothing was chosen.
	/// </summary>
	protected override void PrevScreen () {
		Decided(null);
	}
	
	protected override AbstractItemBoard CreateItemBoard (Cydetec.UIPanel panel) {
		if (ItemType == SelectItemType.Skill) {
			return BattleItemBoard.CreateBattleItemBoard(panel, this, OnDecided);
		} else {
			return BattleItemBoard.CreateBattleItemBoard(panel, this, OnDecided);
		}
	}

	protected override void SetCategoryPanel (Cydetec.UIPanel panel) {
	}
	
	/// <summary>
	/// The background is stretched to the virtual screen height minus 232. For example, a height of
	/// 960 gives 728.
	/// </summary>
	protected override void SetOtherPanel (Cydetec.UIPanel panel) {
		(panel["bg"] as Cydetec.UIRect).DrawRect.Height = Cydetec.VirtualScreen.Height - 232;
	}

	protected override System.Collections.Generic.List<Item> GetList (ItemCategory category) {
		// Skill mode ignores the category and returns the status's skills.
		return (ItemType == SelectItemType.Item) ? base.GetList(category) : ActiveStatus.GetSkills();
	}
	
	/// <summary>
	/// The type must be stored before InitScreen, because SceneName and GetList depend on it.
	/// </summary>
	void InitBattleItemScreen (SelectItemType type, Status status, System.Action<Item> decided) {
		ActiveStatus = status;
		Decided = decided;
		ItemType = type;
		
		InitScreen();
		StartScreen();
	}
	
	/// <summary>
	/// A usable entry plays the decide sound, goes to Decided and hides the screen. An unusable one
	/// only plays the cancel sound, and the screen stays open.
	/// </summary>
	void OnDecided (int index) {
		Item item = GetItem(index);
		
		if (ActiveStatus.IsEnabledItem(item.Data)) {
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_decide");
			Decided(item);
			Active = false;
		} else {
			Cydetec.SoundPlayer.PlaySE("Sounds/se/s_cancel");
		}
	}
}
