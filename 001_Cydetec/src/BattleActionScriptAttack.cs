/*
 * Plain single-target attack: after a short wait it plays the action sprite and attacks only the
 * first entry of targetList, so the list must hold at least one character, then returns to the
 * Wait sprite.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 通常攻撃用スクリプト
/// </summary>
public class BattleActionScriptAttack : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		yield return Wait(DefaultWaitTime);
		yield return SetSpriteAndWait(ActionData.Type);

		var target = targetList[0];
		yield return Attack(target, 0);

		SetSprite(BattleActionType.Wait);
	}
}
