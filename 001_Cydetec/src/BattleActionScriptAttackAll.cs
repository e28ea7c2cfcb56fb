/*
 * Attacks every character in Screen.Script.EnemyCharaList in turn, ignoring the passed targetList.
 * It then walks the attacker back with SetDefaultPosition rather than only resetting the sprite.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 通常攻撃用（敵全体に攻撃）
/// </summary>
public class BattleActionScriptAttackAll : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		var enemyList = Screen.Script.EnemyCharaList;

		yield return Wait(DefaultWaitTime);
		yield return SetSpriteAndWait(ActionData.Type);
		foreach (var target in enemyList) {
			yield return Attack(target, 0, false);
		}

		yield return SetDefaultPosition(true);
	}
}
