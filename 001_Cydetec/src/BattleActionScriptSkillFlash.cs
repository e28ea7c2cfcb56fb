/*
 * Flash skill: after the use_skill notice and the cut-in, it plays the action sprite, shows one
 * screen flash, applies the skill to each target in order and returns to the Wait sprite.
 */
using System;
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// スキル：フラッシュ使用処理用
/// </summary>
public class BattleActionScriptSkillFlash : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		ShowNotice(TextResources.GetReplaceString("battle_message", "use_skill", new string[] { "$name", item.DisplayName }), DefaultWaitTime_Notice);

		yield return Wait(DefaultWaitTime_Skill);
		yield return CutinEffect();
		HideNotice();

		yield return SetSpriteAndWait(ActionData.Type);
		yield return ShowFlash(1);

		foreach (var target in targetList) {
			yield return UseSkill(target, item);
		}

		SetSprite(BattleActionType.Wait);
	}
}
