/*
 * Flash skill that flashes three times: the same sequence as the single-flash version (notice,
 * cut-in, action sprite, skill on each target in order, then Wait), except that ShowFlash is given
 * 3.
 */
using System;
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// スキル：フラッシュ（３回）連続攻撃使用処理用
/// </summary>
public class BattleActionScriptSkillFlashThree : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		ShowNotice(TextResources.GetReplaceString("battle_message", "use_skill", new string[] { "$name", item.DisplayName }), DefaultWaitTime_Notice);

		yield return Wait(DefaultWaitTime_Skill);
		yield return CutinEffect();
		HideNotice();

		yield return SetSpriteAndWait(ActionData.Type);
		yield return ShowFlash(3);

		foreach (var target in targetList) {
			yield return UseSkill(target, item);
		}

		SetSprite(BattleActionType.Wait);
	}
}
