/*
 * On turn 1 with Goku present, the enemy shows an opening line and attacks Goku alone with
 * NotAttackHit set. Every other turn uses RunNormal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleAIScriptMohikan : BattleAIScriptEnemyAttack
{
	protected override IEnumerator RunScript()
	{
		if (Turn == 1 && ExistCharacter(StatusName.Goku))
		{
			yield return RunMohikan();
		}
		else
		{
			yield return RunNormal();
		}
	}

	private IEnumerator RunMohikan()
	{
		yield return Wait(DefaultWaitTime_AI);
		List<BattleCharacter> targetList = LivePlayerList;
		// With no live players, only a Wait action runs and the scene is skipped.
		if (targetList.Count == 0)
		{
			yield return StartCharaAction(BattleActionType.Wait, targetList, null);
			yield break;
		}
		yield return Wait(DefaultWaitTime_Message);
		yield return ShowMessage(Character, "stage02_field01_boss", "boss_start");
		// NotAttackHit covers only this one attack on Goku and is cleared right after it.
		Character.NotAttackHit = true;
		targetList.Clear();
		targetList.Add(GetCharacter(StatusName.Goku));
		yield return StartCharaAction(BattleActionType.Attack, targetList, null);
		Character.NotAttackHit = false;
	}
}
