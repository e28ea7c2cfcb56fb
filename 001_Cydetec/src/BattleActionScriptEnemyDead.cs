/*
 * Enemy death animation: the character spins, then moves to X -120 with its Y reduced by 100,
 * while the enemy_dead notice names it.
 */
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// 敵キャラ死亡用
/// </summary>
public class BattleActionScriptEnemyDead : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		yield return ToRotateChara(359, 300, 0.2f);

		yield return MoveChara(-120, Character.Y - 100, 0.2f);
		ShowNotice(TextResources.GetReplaceString("battle_message", "enemy_dead", new string[] { "$name", Character.DisplayName }), DefaultWaitTime_Notice);

		// The achievement unlock runs only for Enemy-kind characters. It passes "enemy" together
		// with the character's status name.
		if (Character.Kind == BattleCharacterKind.Enemy) {
			Achievement.Unlock(1, new string[] { "enemy", Character.StatusName.ToString() });
		}
	}
}
