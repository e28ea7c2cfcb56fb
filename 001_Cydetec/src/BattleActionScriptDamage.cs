/*
 * Hit reaction: a character whose HP is at or below zero starts its Dead action, while a survivor
 * shakes in place three times and returns to the Wait sprite.
 */
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// ダメージアクション用
/// </summary>
public class BattleActionScriptDamage : BattleActionScript {

	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		SetSprite(BattleActionType.Damage);

		var moveValue = 20;
		var time = 0.05f;
		// The shake offset is 20 units, negated for enemies. Each of the three passes moves by
		// +offset and then by -offset from the current X, so every pass goes out and back in
		// 0.05-second steps.
		if (Character.Kind == BattleCharacterKind.Enemy) {
			moveValue *= -1;
		}

		//死亡していたら
		if (Character.StatusData.Hp <= 0) {
			yield return Wait(DefaultWaitTime);
			// The death branch hands off to the Dead action through StartTargetCharaAction, with
			// this character as the one acting.
			yield return StartTargetCharaAction(BattleActionType.Dead, Character, true);
		}
		else {
			//小刻みに揺れる
			var count = 3;
			for (int i = 0; i < count; i++) {
				yield return MoveChara(Character.X + moveValue, Character.Y, time);
				yield return MoveChara(Character.X - moveValue, Character.Y, time);
			}
			yield return Wait(DefaultWaitTime);
			SetSprite(BattleActionType.Wait);
		}
	}

}
