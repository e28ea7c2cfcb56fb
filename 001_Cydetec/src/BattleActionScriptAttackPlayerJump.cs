/*
 * Jumping form of the chained player attack. The chosen enemy is moved to the front of the enemy
 * list, and the attacker jumps to each enemy in turn and attacks. The chain stops at the first hit
 * that leaves the target alive or that BattleCalc.CheckAdditionalAttack rejects. The attacker then
 * returns to its default position.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// プレイヤー連携攻撃用（遠くへジャンプ版）
/// </summary>
public class BattleActionScriptAttackPlayerJump : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {

		var firstTarget = targetList[0];

		var enemyList = Screen.Script.EnemyCharaList;
		enemyList.Remove(firstTarget);
		enemyList.Insert(0, firstTarget);

		SetSprite(BattleActionType.Jump_m);
		var jumpType = BattleActionType.Jump_start;

		yield return Wait(0.0f);
		Character.CounterCount = 0;
		Character.AttackCount = 0;
		foreach (var target in enemyList) {
			SetSprite(jumpType);
			// Only the first jump in the chain plays Jump_start; every later jump plays Jump.
			// AttackCount counts the kills that led to another jump.
			jumpType = BattleActionType.Jump;
			yield return JumpToTarget(target, 0.2f);
			yield return SetSpriteAndWait(ActionData.Type);
			yield return Attack(target, 0);

			// 次の攻撃に移行するか
			var isNext = false;
			if (target.StatusData.Hp <= 0 && BattleCalc.CheckAdditionalAttack(Damage, Character, target)) {
				isNext = true;
			}
			if (!isNext) {
				break;
			}
			Character.AttackCount++;
		}

		yield return SetDefaultPosition(true);

	}
}
