/*
 * Travelling skill without aura: after the notice and the cut-in, the user jumps to each target in
 * turn, first with Jump_start and afterwards with Jump. At each target it plays the action sprite
 * and applies the skill, then it returns to the default position.
 */
using System;
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// スキル（遠くに移動）使用処理用
/// </summary>
public class BattleActionScriptSkillJump : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		ShowNotice(TextResources.GetReplaceString("battle_message", "use_skill", new string[] { "$name", item.DisplayName }), DefaultWaitTime_Notice);

		yield return Wait(DefaultWaitTime_Skill);
		yield return CutinEffect();
		HideNotice();

		var jumpType = BattleActionType.Jump_start;
		foreach (var target in targetList) {
			SetSprite(jumpType);
			jumpType = BattleActionType.Jump;
			yield return JumpToTarget(target, 0.2f);
			yield return SetSpriteAndWait(ActionData.Type);
			yield return UseSkill(target, item);
		}

		yield return SetDefaultPosition(true);
		HideNotice();
	}
}
