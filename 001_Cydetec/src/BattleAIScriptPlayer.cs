/*
 * Automatic turn for a player character: after the AI delay, it attacks a CalcRandomTarget pick,
 * or waits when no enemy is alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleAIScriptPlayer : BattleAIScript
{
	protected override IEnumerator RunScript()
	{
		List<BattleCharacter> targetList = LiveEnemyList;
		yield return Wait(DefaultWaitTime_AI);
		if (targetList.Count == 0)
		{
			bool waitFlag = true;
			// StartAction reports that it is done through the callback. The loop keeps yielding
			// Wait(0f) until that callback clears waitFlag, so the turn lasts as long as the
			// action does.
			Character.StartAction(BattleActionType.Wait, targetList, null, delegate
			{
				waitFlag = false;
			});
			while (waitFlag)
			{
				yield return Wait(0f);
			}
		}
		else
		{
			targetList = CalcRandomTarget();
			bool waitFlag = true;
			Character.StartAction(BattleActionType.Attack, targetList, null, delegate
			{
				waitFlag = false;
			});
			while (waitFlag)
			{
				yield return Wait(0f);
			}
		}
	}
}
