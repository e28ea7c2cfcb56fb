/*
 * Enemy turn script that uses RunNormal until its HP first falls to half or below, then plays one
 * scripted kamehame scene aimed at a single character. In both scenes, AttackHit and NotAttackDead
 * are raised only for that action, dialogue follows, and the character switches to action pattern
 * "1". If neither Kamesennin nor Goku is present, the flag is still set and that turn runs no
 * action, so no scene plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleAIScript21Songohan : BattleAIScriptEnemyAttack
{
	/// <summary>
	/// This is set before the character checks, so the half-HP branch is entered at most once per
	/// battle.
	/// </summary>
	private bool event2109;

	protected override IEnumerator RunScript()
	{
		List<BattleCharacter> targetList = LivePlayerList;
		if (targetList.Count == 0)
		{
			yield return StartCharaAction(BattleActionType.Wait, targetList, null);
		}
		else if (!event2109 && Character.Hp <= Character.HpMax / 2)
		{
			event2109 = true;
			// Kamesennin is checked first, so when both are present only his scene runs.
			if (ExistCharacter(StatusName.Kamesennin))
			{
				yield return RunHpHalfKamesennin();
			}
			else if (ExistCharacter(StatusName.Goku))
			{
				yield return RunHpHalfGoku();
			}
		}
		else
		{
			yield return RunNormal();
		}
	}

	private IEnumerator RunHpHalfGoku()
	{
		yield return Wait(DefaultWaitTime_AI);
		List<BattleCharacter> targetList = LivePlayerList;
		yield return Wait(DefaultWaitTime_Message);
		yield return ShowMessage(Character, "stage21_songohan", "event_2109_01");
		BattleCharacter goku = GetCharacter(StatusName.Goku);
		Character.AttackHit = true;
		Character.NotAttackDead = true;
		// The list is emptied and refilled with Goku alone, so the kamehame has exactly one
		// target.
		targetList.Clear();
		targetList.Add(goku);
		yield return StartCharaAction(BattleActionType.Songohan_kamehame, targetList, ItemData.Get(SkillName.Songohan_kamehame));
		// Both flags are cleared right after the action, before the three-line exchange with Goku.
		Character.AttackHit = false;
		Character.NotAttackDead = false;
		yield return ShowMessage(goku, "stage21_songohan", "event_2109_02");
		yield return ShowMessage(Character, "stage21_songohan", "event_2109_03");
		yield return ShowMessage(goku, "stage21_songohan", "event_2109_04");
		Character.Handle.ChangePattern("1");
	}

	private IEnumerator RunHpHalfKamesennin()
	{
		yield return Wait(DefaultWaitTime_AI);
		List<BattleCharacter> targetList = LivePlayerList;
		yield return Wait(DefaultWaitTime_Message);
		yield return ShowMessage(Character, "stage21_songohan", "event_2110_01");
		BattleCharacter kamesennin = GetCharacter(StatusName.Kamesennin);
		Character.AttackHit = true;
		Character.NotAttackDead = true;
		// The list is emptied and refilled with Kamesennin alone, so he is the single target of
		// this kamehame.
		targetList.Clear();
		targetList.Add(kamesennin);
		yield return StartCharaAction(BattleActionType.Songohan_kamehame, targetList, ItemData.Get(SkillName.Songohan_kamehame));
		Character.AttackHit = false;
		Character.NotAttackDead = false;
		yield return ShowMessage(kamesennin, "stage21_songohan", "event_2110_02");
		Character.Handle.ChangePattern("1");
	}
}
