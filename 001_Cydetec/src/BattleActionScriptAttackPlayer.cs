/*
 * Chained player attack: it hits the chosen enemy first and moves on to further enemies only while
 * each hit kills and BattleCalc.CheckAdditionalAttack agrees. CounterCount and AttackCount are
 * reset at the start.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// プレイヤー連携攻撃用
/// </summary>
public class BattleActionScriptAttackPlayer : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {

		var firstTarget = targetList[0];

		var enemyList = Screen.Script.EnemyCharaList;
		// Remove followed by Insert moves the chosen target to index 0 of the list EnemyCharaList
		// returns, so the chain starts there and the other enemies keep their order.
		enemyList.Remove(firstTarget);
		enemyList.Insert(0, firstTarget);

		Character.CounterCount = 0;
		Character.AttackCount = 0;
		yield return Wait(0.0f);
		foreach (var target in enemyList) {
			yield return SetSpriteAndWait(ActionData.Type);
			yield return Attack(target, 0);

			// 次の攻撃に移行するか
			var isNext = false;
			// Example: with three enemies, the first dies and the check passes, so AttackCount
			// becomes 1 and the second is attacked. If the second survives, the loop breaks and
			// the third is never hit.
			if (target.StatusData.Hp <= 0 && BattleCalc.CheckAdditionalAttack(Damage, Character, target)) {
				isNext = true;
			}
			if (!isNext) {
				break;
			}
			Character.AttackCount++;
		}

		SetSprite(BattleActionType.Wait);

	}
}
