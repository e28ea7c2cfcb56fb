/*
 * No-op action: the coroutine ends at once without yielding a single frame.
 */
using System.Collections.Generic;

/// <summary>
/// 行動なし
/// </summary>
public class BattleActionScriptNone : BattleActionScript {
	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		yield break;
	}
}
