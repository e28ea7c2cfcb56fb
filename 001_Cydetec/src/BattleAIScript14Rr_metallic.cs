/*
 * Enemy AI for Rr_metallic that, once HP drops to half, plays a one-time anger event and otherwise
 * uses RunNormal. The event1403 flag keeps the event from repeating. Unlike the Goku events, this
 * one needs no other character present.
 */
using System.Collections.Generic;

/// <summary>
/// キャラごとのスクリプト：14-Rr_metallic用
/// </summary>
public class BattleAIScript14Rr_metallic : BattleAIScriptEnemyAttack {

	private bool event1403 = false;

	protected override System.Collections.IEnumerator RunScript() {

		var targetList = LivePlayerList;
		if (targetList.Count == 0) {
			yield return StartCharaAction(BattleActionType.Wait, targetList, null);
		}
		//HP50%以下で怒り状態
		else if (!event1403 && Character.Hp <= Character.HpMax / 2) {
			event1403 = true;
			yield return RunHpHalf();
		}
		else {
			yield return RunNormal();
		}

	}

	/// <summary>
	/// HP半分以下で怒り状態
	/// </summary>
	private System.Collections.IEnumerator RunHpHalf() {
		yield return Wait(DefaultWaitTime_AI);

		//イベント開始
		yield return Wait(DefaultWaitTime_Message);
		yield return ShowMessage(Character, "stage14_rr_metallic", "event_1403_01");
		yield return Wait(2);
		yield return ShowMessage(Character, "stage14_rr_metallic", "event_1403_02");
		yield return DrawSpriteAndWait(Character, "sprites/battle/effect/effect_aura");

		// The Anger condition is added and the handle switched to pattern "1" before the rocket
		// skill, so the triggering turn still ends with an attack.
		Character.AddCondition(Screen, ConditionId.Anger, 0);
		Character.Handle.ChangePattern("1");

		yield return UseSkill(BattleActionType.Rr_metallic_rocket1, SkillName.Rr_metallic_rocket1);
	}
}
