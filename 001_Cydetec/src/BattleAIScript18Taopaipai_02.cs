/*
 * Enemy turn script that uses RunNormal until its HP first drops to half or below. Then, once, it
 * shows a line, fires the dodonpa skill at a UseSkill-chosen target and switches to action pattern
 * "1".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleAIScript18Taopaipai_02 : BattleAIScriptEnemyAttack
{
	/// <summary>
	/// This is set on the turn the half-HP scene runs, so that scene plays at most once.
	/// </summary>
	private bool event1805;

	protected override IEnumerator RunScript()
	{
		List<BattleCharacter> targetList = LivePlayerList;
		if (targetList.Count == 0)
		{
			yield return StartCharaAction(BattleActionType.Wait, targetList, null);
		}
		else if (!event1805 && Character.Hp <= Character.HpMax / 2)
		{
			event1805 = true;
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
		yield return ShowMessage(Character, "stage18_taopaipai_02", "event_1805_01");
		// AttackHit is raised only for this one skill and cleared right after it.
		Character.AttackHit = true;
		yield return UseSkill(BattleActionType.Taopaipai_02_dodonpa, SkillName.Taopaipai_02_dodonpa);
		Character.AttackHit = false;
		Character.Handle.ChangePattern("1");
	}
}
