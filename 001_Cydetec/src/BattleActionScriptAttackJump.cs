/*
 * Jumps to the first target over 0.2 seconds with the Jump sprite, plays the action sprite,
 * attacks once, then returns the attacker to its default position.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 遠くへ移動して攻撃用
/// </summary>
public class BattleActionScriptAttackJump : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		var target = targetList[0];

		SetSprite(BattleActionType.Jump);
		yield return JumpToTarget(target, 0.2f);
		yield return SetSpriteAndWait(ActionData.Type);
		yield return Attack(target, 0);
		yield return SetDefaultPosition(true);
	}
}
