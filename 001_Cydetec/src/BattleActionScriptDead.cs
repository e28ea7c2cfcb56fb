/*
 * Player-side death: it shows the player_dead notice with $name replaced by the display name,
 * waits, switches to the Dead sprite and returns to the default position with false.
 */
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// 味方キャラ死亡用
/// </summary>
public class BattleActionScriptDead : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		ShowNotice(TextResources.GetReplaceString("battle_message", "player_dead", new string[] { "$name", Character.DisplayName }), DefaultWaitTime_Notice);
		yield return Wait(DefaultWaitTime);

		SetSprite(BattleActionType.Dead);
		yield return SetDefaultPosition(false);
	}
}
