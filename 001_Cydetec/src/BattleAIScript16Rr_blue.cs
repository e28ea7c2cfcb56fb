/*
 * Enemy turn script that attacks through the shared RunNormal logic until its HP first falls to
 * half or below. On that turn it plays a scripted scene instead of a normal action. With a Chaozu
 * character present, the psychic skill is aimed at him alone. Otherwise the skill goes through
 * UseSkill's random targeting, and the character then switches to action pattern "1".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleAIScript16Rr_blue : BattleAIScriptEnemyAttack
{
	/// <summary>
	/// This is set when the half-HP scene starts, so each later turn falls back to RunNormal.
	/// </summary>
	private bool event1605;

	protected override IEnumerator RunScript()
	{
		List<BattleCharacter> targetList = LivePlayerList;
		// With no live players left, only a Wait action runs, and the HP check is skipped for that
		// turn.
		if (targetList.Count == 0)
		{
			yield return StartCharaAction(BattleActionType.Wait, targetList, null);
		}
		else if (!event1605 && Character.Hp <= Character.HpMax / 2)
		{
			event1605 = true;
			if (ExistCharacter(StatusName.Chaozu))
			{
				yield return RunHpHalfChaozu();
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

	private IEnumerator RunHpHalfChaozu()
	{
		yield return Wait(DefaultWaitTime_AI);
		List<BattleCharacter> targetList = new List<BattleCharacter>();
		BattleCharacter chaozu = GetCharacter(StatusName.Chaozu);
		// The target list holds only Chaozu, so the psychic skill is aimed at him rather than at a
		// live player.
		targetList.Add(chaozu);
		yield return Wait(DefaultWaitTime_Message);
		yield return ShowMessage(Character, "stage16_rr_blue", "event_1604_01");
		Character.NotAttackHit = true;
		yield return StartCharaAction(BattleActionType.Rr_blue_psychic, targetList, ItemData.Get(SkillName.Rr_blue_psychic));
		Character.NotAttackHit = false;
		yield return ShowMessage(chaozu, "stage16_rr_blue", "event_1604_02");
		yield return ShowMessage(Character, "stage16_rr_blue", "event_1604_03");
	}

	private IEnumerator RunHpHalf()
	{
		yield return Wait(DefaultWaitTime_AI);
		yield return Wait(DefaultWaitTime_Message);
		yield return ShowMessage(Character, "stage16_rr_blue", "event_1605_01");
		Character.AttackHit = true;
		yield return UseSkill(BattleActionType.Rr_blue_psychic, SkillName.Rr_blue_psychic);
		Character.AttackHit = false;
		Character.Handle.ChangePattern("1");
		yield return ShowMessage(Character, "stage16_rr_blue", "event_1605_02");
	}
}
