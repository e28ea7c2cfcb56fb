/*
 * Scripted enemy AI for Jackie_chun: each turn it waits when no player lives, plays a one-time
 * exchange with Goku once HP falls to half, or otherwise runs RunNormal. The event1103 field keeps
 * the exchange to once per script instance. In the exchange this character fires at Goku, then
 * Goku fires back through StartCharaAction, and dialogue frames both hits.
 */
using System.Collections.Generic;

/// <summary>
/// キャラごとのスクリプト：11-Jackie_chun用
/// </summary>
public class BattleAIScript11Jackie_chun : BattleAIScriptEnemyAttack {

	//--------------------------------------------
	//11-Jackie_chun用
	private bool event1103 = false;

	protected override System.Collections.IEnumerator RunScript() {

		var targetList = LivePlayerList;
		if (targetList.Count == 0) {
			yield return StartCharaAction(BattleActionType.Wait, targetList, null);
		}
		//HP50%以下で悟空と共闘
		else if (!event1103 && Character.Hp <= Character.HpMax / 2 && ExistCharacter(StatusName.Goku)) {
			// The flag is raised before the event so it never repeats. The threshold is HpMax / 2,
			// e.g. HpMax 400 gives 200, so Hp 200 triggers and Hp 201 does not.
			event1103 = true;
			yield return RunHpHalf();
		}
		else {
			yield return RunNormal();
		}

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

		yield return ShowMessage(Character, "stage11_jackie_chun", "event_1103_01");

		//亀仙人ビーム
		Character.AttackHit = true;
		Character.NotAttackDead = true;
		targetList.Clear();
		targetList.Add(GetCharacter(StatusName.Goku));
		yield return StartCharaAction(BattleActionType.Jackie_chun_kamehame, targetList, ItemData.Get(SkillName.Jackie_chun_kamehame));
		Character.NotAttackDead = false;
		Character.AttackHit = false;

		yield return ShowMessage(goku, "stage11_jackie_chun", "event_1103_02");

		//かめはめ波
		goku.AttackHit = true;
		goku.NotAttackDead = true;
		targetList.Clear();
		targetList.Add(Character);
		yield return StartCharaAction(goku, BattleActionType.Kamehameha, targetList, ItemData.Get(SkillName.Kamehameha));
		goku.AttackHit = false;
		goku.NotAttackDead = false;
		
		yield return ShowMessage(Character, "stage11_jackie_chun", "event_1103_03");
		yield return ShowMessage(goku, "stage11_jackie_chun", "event_1103_04");
	}
}
