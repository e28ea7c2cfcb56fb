/*
 * Item use: it shows the use_item notice naming the item, waits, applies UseItem to each target in
 * list order, waits again and returns to the Wait sprite. item must be non-null, since its
 * DisplayName is read first.
 */
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// アイテム使用用スクリプト
/// </summary>
public class BattleActionScriptItem : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		ShowNotice(TextResources.GetReplaceString("battle_message", "use_item", new string[] { "$name", item.DisplayName }), DefaultWaitTime_Notice);
		yield return Wait(DefaultWaitTime_Skill);

		foreach (var target in targetList) {
			yield return UseItem(target, item);
		}

		yield return Wait(DefaultWaitTime_Skill);

		SetSprite(BattleActionType.Wait);
	}
}
