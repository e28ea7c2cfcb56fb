/*
 * Aura skill: it shows the use_skill notice, plays the Aura sprite and the cut-in, then hides the
 * notice. It then plays the action sprite and applies the skill to each target in list order
 * before returning to Wait.
 */
using System;
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// スキル：オーラ使用処理用
/// </summary>
public class BattleActionScriptSkillAura : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		ShowNotice(TextResources.GetReplaceString("battle_message", "use_skill", new string[] { "$name", item.DisplayName }), DefaultWaitTime_Notice);

		yield return Wait(DefaultWaitTime_Skill);
		yield return SetSpriteAndWait(BattleActionType.Aura);
		yield return CutinEffect();
		HideNotice();

		yield return SetSpriteAndWait(ActionData.Type);

		foreach (var target in targetList) {
			yield return UseSkill(target, item);
		}

		SetSprite(BattleActionType.Wait);
	}
}
