/*
 * Dodge motion: when the zanzouken condition holds, it plays the sprite that ConditionManager
 * picks for it; otherwise it steps sideways and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// 回避用スクリプト
/// </summary>
public class BattleActionScriptAvoid : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		if (Character.ConditionManager.IsZanzouken()) {
			yield return SetSpriteAndWait(Character.ConditionManager.ZanzoukenActionType());
			SetSprite(BattleActionType.Wait);
		}
		else {
			SetSprite(ActionData.Type);
			var moveValue = -50;
			var time = 0.1f;
			// Enemies step by -50 and players by +50. The sign flips after each pass and each pass
			// reads Character.X again, so the first move goes out by 50 and the second comes back
			// by 50, each over 0.1 seconds.
			if (Character.Kind == BattleCharacterKind.Player) {
				moveValue *= -1;
			}
			for (int i = 0; i < 2; i++) {
				yield return MoveChara(Character.X + moveValue, Character.Y, time);
				moveValue *= -1;
			}
			SetSprite(BattleActionType.Wait);
		}
	}
}
