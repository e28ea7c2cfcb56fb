/*
 * Area aura skill: every character other than the user and its targets fades out, and the user
 * jumps to the center and powers up. The screen is filled black while the skill hits each target.
 * Then the fill and the fades are undone and the user returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cydetec;

/// <summary>
/// スキル：オーラ（敵全体の中心へ移動）使用処理用
/// </summary>
public class BattleActionScriptSkillAuraJumpCenter : BattleActionScript {

	protected void FadeOtherCharacter(BattleCharacter actionChara, List<BattleCharacter> targetList, bool fadein) {
		// ToList makes a separate list, so removing the user and the targets here leaves
		// Screen.Script.CharaList untouched. Passing false fades the remaining characters out;
		// passing true brings them back.
		var otherList = Screen.Script.CharaList.ToList();
		otherList.Remove(actionChara);
		foreach (var target in targetList) {
			otherList.Remove(target);
		}

		foreach (var chara in otherList) {
			chara.SetFade(fadein, 0.2f);
		}
	}

	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		ShowNotice(TextResources.GetReplaceString("battle_message", "use_skill", new string[] { "$name", item.DisplayName }), DefaultWaitTime_Notice);

		yield return Wait(DefaultWaitTime_Skill);

		FadeOtherCharacter(Character, targetList, false);

		SetSprite(BattleActionType.Jump);
		yield return JumpToCenter(0.2f);
		yield return SetSpriteAndWait(BattleActionType.Aura);
		yield return CutinEffect();
		HideNotice();

		SetFillScreenBlack(true);
		yield return SetSpriteAndWait(ActionData.Type);

		foreach (var target in targetList) {
			yield return UseSkill(target, item);
		}

		// The black fill and the fade are undone in reverse order of setup, before the user walks
		// back.
		SetFillScreenBlack(false);
		FadeOtherCharacter(Character, targetList, true);

		yield return SetDefaultPosition(true);
	}
}
