/*
 * Enemy turn script that uses RunNormal until its HP is at half or below. Then, once, it shows a
 * line, fires the big missile skill at a UseSkill-chosen target and shows a follow-up line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleAIScript20Rr_black : BattleAIScriptEnemyAttack
{
	private bool event2003;

	protected override IEnumerator RunScript()
	{
		List<BattleCharacter> targetList = LivePlayerList;
		if (targetList.Count == 0)
		{
			yield return StartCharaAction(BattleActionType.Wait, targetList, null);
		}
		else if (!event2003 && Character.Hp <= Character.HpMax / 2 && !ExistCharacter(StatusName.Goku))
		{
			event2003 = true;
			yield return RunHpHalf();
		}
		else
		{
			yield return RunNormal();
		}
	}

	private IEnumerator RunHpHalf()
	{
		yield return Wait(DefaultWaitTime_AI);
		yield return Wait(DefaultWaitTime_Message);
		yield return ShowMessage(Character, "stage20_rr_black", "event_2003_01");
		yield return UseSkill(BattleActionType.Rr_black_robo_big_missile, SkillName.Rr_black_robo_big_missile);
		yield return ShowMessage(Character, "stage20_rr_black", "event_2003_02");
	}
}
