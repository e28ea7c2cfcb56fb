/*
 * Counterattack: it flags the counter on Screen.Data, shows the action's display name, plays the
 * Attack sprite and hits the first target.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Cydetec;

/// <summary>
/// 反撃用のスクリプト
/// </summary>
public class BattleActionScriptCounter : BattleActionScript {

	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		Screen.Data.Counter = true;
		ShowNotice(ActionData.DisplayName, DefaultWaitTime_Notice);
		yield return Wait(DefaultWaitTime);

		yield return SetSpriteAndWait(BattleActionType.Attack);

		var target = targetList[0];
		// CounterCount is bumped before the attack and passed to Attack, so the first counter
		// after a reset passes 1 and the next passes 2. The chained player attacks reset it to 0.
		Character.CounterCount++;
		yield return Attack(target, Character.CounterCount);
		yield return Wait(0.0f);

		SetSprite(BattleActionType.Wait);
	}
}
