/*
 * Base enemy turn logic for the stage scripts. RunNormal picks a plain attack or a skill from the
 * character's action patterns. Attack and UseSkill both choose targets with CalcRandomTarget and
 * then hand off to StartCharaAction. Subclasses override RunScript for scripted events and call
 * these methods for an ordinary turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class BattleAIScriptEnemyAttack : BattleAIScript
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
		// This runs before the null/empty check, so the check sees ActionPattern as it is after
		// the call.
		RemovePatternFromHpMp();
		if (ActionPattern == null || ActionPattern.Count == 0)
		{
			yield return Attack();
			yield break;
		}
		BattleActionPatternData pattern = GetPattern();
		if (pattern.Type == BattleActionType.Attack)
		{
			yield return Attack();
			yield break;
		}
		// A pattern whose Type is neither Attack nor Skill falls through, and the turn ends with
		// no action.
		if (pattern.Type == BattleActionType.Skill)
		{
			BattleActionType actionType = BattleActionType.Skill;
			try
			{
				// The skill id is title-cased and parsed as a BattleActionType name. If the parse
				// fails, the exception is logged and actionType stays Skill, while the skill
				// itself still comes from pattern.SkillName.
				actionType = (BattleActionType)(int)Enum.Parse(typeof(BattleActionType), pattern.SkillId.ToTitleCase());
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
			yield return UseSkill(actionType, pattern.SkillName);
			yield break;
		}
	}

	protected IEnumerator Attack()
	{
		List<BattleCharacter> targetList = CalcRandomTarget();
		yield return StartCharaAction(BattleActionType.Attack, targetList, null);
	}

	protected IEnumerator UseSkill(BattleActionType actionType, SkillName skillName)
	{
		ItemData item = ItemData.Get(skillName);
		// The item is passed to CalcRandomTarget, so targeting can depend on the skill.
		List<BattleCharacter> targetList = CalcRandomTarget(item);
		yield return StartCharaAction(actionType, targetList, item);
	}
}
