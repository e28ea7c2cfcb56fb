/*
 * Skill use: after the notice and the cut-in, it fires the skill either several times at random
 * targets or once at each target. The choice depends on the attack count the item reports for the
 * first target.
 */
using System;
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// スキル使用処理用
/// </summary>
public class BattleActionScriptSkill : BattleActionScript {

	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		ShowNotice(TextResources.GetReplaceString("battle_message", "use_skill", new string[] { "$name", item.DisplayName }), DefaultWaitTime_Notice);

		yield return Wait(DefaultWaitTime_Skill);
		yield return CutinEffect();
		HideNotice();

		var attackData = item.GetAttackData(targetList[0]);
		var count = attackData.CalcAttackCount();
		// With a count above 1, each hit picks a random index into targetList. Dead characters are
		// then removed from the caller's list through a ToArray copy, since a List cannot change
		// during foreach. Example: count 3 with two targets; the first hit kills one, so the other
		// two hits land on the survivor. If every target dies, the loop ends early.
		if (count > 1) {
			for (int i = 0; i < count; i++) {
				yield return SetSpriteAndWait(ActionData.Type);
				yield return UseSkill(targetList[Cydetec.Random.GetIntAbs(targetList.Count)], item);

				foreach (var chara in targetList.ToArray()) {
					//死亡していたら標的から除外
					if (!chara.IsLive()) {
						targetList.Remove(chara);
					}
				}

				//標的がいなくなったら終了
				if (targetList.Count <= 0) {
					break;
				}
			}
		}
		else {
			yield return SetSpriteAndWait(ActionData.Type);

			foreach (var target in targetList) {
				yield return UseSkill(target, item);
			}
		}

		SetSprite(BattleActionType.Wait);
	}
}
