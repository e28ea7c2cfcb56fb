/*
 * Enemy turn script that takes no attack at all: it waits the usual AI and message delays, then
 * shows one dialogue line picked by turn number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleAIScript15Rr_murasaki_kakure : BattleAIScriptEnemyAttack
{
	protected override IEnumerator RunScript()
	{
		yield return Wait(DefaultWaitTime_AI);
		yield return Wait(DefaultWaitTime_Message);
		// Turns 1 and 2 each have their own line, and every later turn repeats the third line.
		if (Turn == 1)
		{
			yield return ShowMessage(Character, "stage15_rr_murasaki_01", "event_1501_turn01");
		}
		else if (Turn == 2)
		{
			yield return ShowMessage(Character, "stage15_rr_murasaki_01", "event_1501_turn02");
		}
		else
		{
			yield return ShowMessage(Character, "stage15_rr_murasaki_01", "event_1501_turn03");
		}
	}
}
