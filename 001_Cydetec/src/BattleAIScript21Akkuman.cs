/*
 * Enemy turn script that attacks through RunNormal until its HP first falls to half or below, then
 * runs one of two one-time scenes. With Goku present, the beam is aimed at Goku alone with
 * NotAttackHit set, and a three-line exchange follows. Without him, the beam goes to a UseSkill
 * target with DamageRest1 and AttackHit set. Only that branch switches the character to action
 * pattern "1".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleAIScript21Akkuman : BattleAIScriptEnemyAttack
{
	/// <summary>
	/// This is set before the branch is chosen, so whichever scene runs, neither plays again.
	/// </summary>
	private bool event2105;

	protected override IEnumerator RunScript()
	{
		List<BattleCharacter> targetList = LivePlayerList;
		if (targetList.Count == 0)
		{
			yield return StartCharaAction(BattleActionType.Wait, targetList, null);
		}
		else if (!event2105 && Character.Hp <= Character.HpMax / 2)
		{
			event2105 = true;
			if (ExistCharacter(StatusName.Goku))
			{
				yield return RunHpHalfGoku();
			}
			else
			{
				yield return RunHpHalf();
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
		yield return ShowMessage(Character, "stage21_akkuman", "event_2105_01");
		BattleCharacter goku = GetCharacter(StatusName.Goku);
		Character.NotAttackHit = true;
		// The live-player list is emptied and refilled with Goku only, so the beam has one fixed
		// target.
		targetList.Clear();
		targetList.Add(goku);
		yield return StartCharaAction(BattleActionType.Akkuman_beam, targetList, ItemData.Get(SkillName.Akkuman_beam));
		Character.NotAttackHit = false;
		yield return ShowMessage(goku, "stage21_akkuman", "event_2105_02");
		yield return ShowMessage(Character, "stage21_akkuman", "event_2105_03");
		yield return ShowMessage(goku, "stage21_akkuman", "event_2105_04");
	}

	private IEnumerator RunHpHalf()
	{
		yield return Wait(DefaultWaitTime_AI);
		yield return Wait(DefaultWaitTime_Message);
		yield return ShowMessage(Character, "stage21_akkuman", "event_2106_01");
		Character.DamageRest1 = true;
		Character.AttackHit = true;
		yield return UseSkill(BattleActionType.Akkuman_beam, SkillName.Akkuman_beam);
		// Both flags are lowered straight after the skill, before the closing line and the pattern
		// change.
		Character.DamageRest1 = false;
		Character.AttackHit = false;
		yield return ShowMessage(Character, "stage21_akkuman", "event_2106_02");
		Character.Handle.ChangePattern("1");
	}
}
