/*
 * Aura skill that travels: after the notice, the Aura sprite and the cut-in, the user jumps to
 * each target in order, plays the action sprite and applies the skill there. Finally it returns to
 * its default position.
 */
using System;
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// スキル：オーラ（遠くへ移動）使用処理用
/// </summary>
public class BattleActionScriptSkillAuraJump : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		ShowNotice(TextResources.GetReplaceString("battle_message", "use_skill", new string[] { "$name", item.DisplayName }), DefaultWaitTime_Notice);

		yield return Wait(DefaultWaitTime_Skill);
		yield return SetSpriteAndWait(BattleActionType.Aura);
		yield return CutinEffect();
		HideNotice();

		var jumpType = BattleActionType.Jump_start;
		foreach (var target in targetList) {
			SetSprite(jumpType);
			// Only the first jump plays Jump_start; each later target is reached with the Jump
			// sprite.
			jumpType = BattleActionType.Jump;
			yield return JumpToTarget(target, 0.2f);
			yield return SetSpriteAndWait(ActionData.Type);
			yield return UseSkill(target, item);
		}

		yield return SetDefaultPosition(true);
	}
}
