/*
 * Scripted enemy AI for Giran: each turn it either waits, plays a dialogue event with Goku, or
 * falls back to RunNormal. RunScript picks one branch per turn. Each event coroutine shows
 * messages, runs one forced attack on Goku through StartCharaAction, then continues the dialogue.
 * The event1102 field makes the low-HP event fire only once per script instance, while the
 * turn-one event is gated only by Turn and Goku's presence.
 */
using System.Collections.Generic;

/// <summary>
/// キャラごとのスクリプト：11-ギラン用
/// </summary>
public class BattleAIScript11Giran : BattleAIScriptEnemyAttack {

	//--------------------------------------------
	//11-ギラン用
	private bool event1102 = false;

	protected override System.Collections.IEnumerator RunScript() {

		var targetList = LivePlayerList;
		// With no living player there is nothing to target, so the turn is spent on a Wait action
		// with no item.
		if (targetList.Count == 0) {
			yield return StartCharaAction(BattleActionType.Wait, targetList, null);
		}
		//Turn1With悟空
		else if (Turn == 1 && ExistCharacter(StatusName.Goku)) {
			yield return RunGiran();
		}
		//HP50%以下で悟空と共闘
		else if (!event1102 && Character.Hp <= Character.HpMax / 2 && ExistCharacter(StatusName.Goku)) {
			// The flag is set before the event runs so later turns skip this branch. The threshold
			// is HpMax / 2: with HpMax 300 the line is 150, so Hp 150 triggers and 151 does not.
			// The turn-one branch is tested first, so on turn one with Goku present that event
			// wins, even when HP is already low.
			event1102 = true;
			yield return RunHpHalf();
		}
		else {
			yield return RunNormal();
		}
	}

	/// <summary>
	/// Turn1と悟空で攻撃
	/// </summary>
	private System.Collections.IEnumerator RunGiran() {
		yield return Wait(DefaultWaitTime_AI);
		var targetList = LivePlayerList;
		var goku = GetCharacter(StatusName.Goku);

		//イベント開始
		yield return Wait(DefaultWaitTime_Message);

		yield return ShowMessage(Character, "stage11_giran", "event_1101_01");
		yield return ShowMessage(goku, "stage11_giran", "event_1101_02");
		yield return ShowMessage(Character, "stage11_giran", "event_1101_03");

		//ギランの攻撃
		Character.NotAttackDead = true;
		Character.AttackHit = true;
		// The live-player list is replaced by Goku alone so the scripted punch hits only him. Both
		// flags are raised just for this hit and cleared right after it, so later normal attacks
		// run without them.
		targetList.Clear();
		targetList.Add(GetCharacter(StatusName.Goku));
		yield return StartCharaAction(BattleActionType.Giran_heavypunch, targetList, ItemData.Get(SkillName.Giran_heavypunch));
		Character.NotAttackDead = false;
		Character.AttackHit = false;

		yield return ShowMessage(goku, "stage11_giran", "event_1101_04");
	}

	/// <summary>
	/// HP半分以下で悟空と攻撃
	/// </summary>
	private System.Collections.IEnumerator RunHpHalf() {
		yield return Wait(DefaultWaitTime_AI);
		var targetList = LivePlayerList;
		var goku = GetCharacter(StatusName.Goku);

		//イベント開始
		yield return Wait(DefaultWaitTime_Message);

		yield return ShowMessage(Character, "stage11_giran", "event_1102_01");

		//ギランの攻撃
		Character.AttackHit = true;
		// As in the turn-one event, the target list is narrowed to Goku. Only AttackHit is raised
		// here, and it is cleared once the action finishes.
		targetList.Clear();
		targetList.Add(GetCharacter(StatusName.Goku));
		yield return StartCharaAction(BattleActionType.Giran_gum, targetList, ItemData.Get(SkillName.Giran_gum));
		Character.AttackHit = false;

		yield return ShowMessage(goku, "stage11_giran", "event_1102_02");

		yield return ShowMessage(Character, "stage11_giran", "event_1102_03");

		Character.Handle.ChangePattern("1");
	}
}
