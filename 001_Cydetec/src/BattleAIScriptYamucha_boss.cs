/*
 * Enemy turn script with a one-time scene. The scene runs when Goku exists, Yamcha is not both
 * present and active, and HP is below half. It plays an exchange with Goku, fires the rouga skill
 * at Goku alone with AttackHit and DamageRest1 set, waits one second, and ends on Goku's reply.
 * Every other turn uses RunNormal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleAIScriptYamucha_boss : BattleAIScriptEnemyAttack
{
	private bool event403;

	protected override IEnumerator RunScript()
	{
		// The HP test is strict: with HpMax 100, Hp 50 does not trigger the scene, but Hp 49 does.
		if (!event403 && ExistCharacter(StatusName.Goku) && !ExistAndActiveCharacter(StatusName.Yamcha) && Character.Hp < Character.HpMax / 2)
		{
			event403 = true;
			yield return RunYamucha();
		}
		else
		{
			yield return RunNormal();
		}
	}

	private IEnumerator RunYamucha()
	{
		yield return Wait(DefaultWaitTime_AI);
		List<BattleCharacter> targetList = LivePlayerList;
		// event403 is already set at this point, so if no live players remain, the scene is
		// replaced by a Wait and never plays.
		if (targetList.Count == 0)
		{
			yield return StartCharaAction(BattleActionType.Wait, targetList, null);
			yield break;
		}
		BattleCharacter goku = GetCharacter(StatusName.Goku);
		yield return Wait(DefaultWaitTime_Message);
		yield return ShowMessage(Character, "stage04_yamcha_boss", "event_403_01");
		yield return ShowMessage(goku, "stage04_yamcha_boss", "event_403_02");
		yield return ShowMessage(Character, "stage04_yamcha_boss", "event_403_03");
		Character.AttackHit = true;
		Character.DamageRest1 = true;
		targetList.Clear();
		targetList.Add(GetCharacter(StatusName.Goku));
		yield return StartCharaAction(BattleActionType.Yamucha_boss_rouga, targetList, ItemData.Get(SkillName.Yamucha_boss_rouga));
		// Both flags are cleared right after the skill, before the one-second pause.
		Character.DamageRest1 = false;
		Character.AttackHit = false;
		yield return Wait(1f);
		yield return ShowMessage(goku, "stage04_yamcha_boss", "event_403_04");
	}
}
