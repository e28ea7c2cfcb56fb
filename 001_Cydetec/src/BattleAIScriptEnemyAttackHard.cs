/*
 * Enemy turn logic that follows the same steps as BattleAIScriptEnemyAttack.RunNormal, with two
 * differences. Targets come from CalcAttackTarget and CalcTarget rather than random picks. A
 * skill's HP and MP costs come straight off StatusData before it acts. It derives from
 * BattleAIScript directly, so it has its own attack and skill steps inline.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleAIScriptEnemyAttackHard : BattleAIScript
{
	protected override IEnumerator RunScript()
	{
		yield return RunNormal();
	}

	protected IEnumerator RunNormal()
	{
		yield return Wait(DefaultWaitTime_AI);
		List<BattleCharacter> targetList = LivePlayerList;
		if (targetList.Count == 0)
		{
			yield return StartCharaAction(BattleActionType.Wait, targetList, null);
			yield break;
		}
		RemovePatternFromHpMp();
		// With no patterns left after RemovePatternFromHpMp, the turn becomes a plain attack.
		if (ActionPattern == null || ActionPattern.Count == 0)
		{
			targetList = CalcAttackTarget();
			yield return StartCharaAction(BattleActionType.Attack, targetList, null);
			yield break;
		}
		BattleActionPatternData pattern = GetPattern();
		if (pattern.Type == BattleActionType.Attack)
		{
			targetList = CalcAttackTarget();
			yield return StartCharaAction(BattleActionType.Attack, targetList, null);
			yield break;
		}
		if (pattern.Type == BattleActionType.Skill)
		{
			BattleActionType actionType = BattleActionType.Skill;
			try
			{
				// If the parse fails, the exception is logged and actionType stays Skill.
				actionType = (BattleActionType)(int)Enum.Parse(typeof(BattleActionType), pattern.SkillId.ToTitleCase());
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
			ItemData item = ItemData.Get(pattern.SkillName);
			// Costs are taken before targeting. For example, Hp 30 with UseHp 10 leaves the
			// character acting at Hp 20.
			Character.StatusData.Hp -= item.UseHp;
			Character.StatusData.Mp -= item.UseMp;
			targetList = CalcTarget(item);
			yield return StartCharaAction(actionType, targetList, item);
			yield break;
		}
	}
}
