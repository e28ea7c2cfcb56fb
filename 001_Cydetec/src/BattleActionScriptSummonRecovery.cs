/*
 * Healing summon: it fades the enemies instead of the players and creates the summon as Player
 * kind at the virtual screen width and Y 400. It moves the summon to the enemy-side center and
 * waits on the summon's action callback, then fades the enemies back in and removes the summon.
 */
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// 召喚獣（回復用）攻撃用
/// </summary>
public class BattleActionScriptSummonRecovery : BattleActionScript {

	protected void FadeEnemyCharacter(bool fadein) {
		var enemyList = Screen.Script.EnemyCharaList;
		foreach (var chara in enemyList) {
			chara.SetFade(fadein, 0.2f);
		}
	}

	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		ShowNotice(TextResources.GetReplaceString("battle_message", "use_item", new string[] { "$name", item.DisplayName }), DefaultWaitTime_Notice);

		yield return Wait(DefaultWaitTime_Skill);
		yield return SetSpriteAndWait(BattleActionType.Aura);
		SetSprite(BattleActionType.Wait);
		FadeEnemyCharacter(false);

		var summonChara = BattleCharacter.CreateCharacter(Screen, item.SummonData.StatusName, BattleCharacterKind.Player, (int)VirtualScreen.Width, 400, (int)Character.Z);
		Screen.Add(summonChara);
		// JumpToCenter is given Enemy kind although the summon is Player kind, so the summon is
		// placed at the enemy-side center rather than the player side.
		yield return JumpToCenter(summonChara, BattleCharacterKind.Enemy, 0.2f);

		var waitFlag = true;
		summonChara.StartAction(item.SummonData.ActionType, targetList, item, () => {
			waitFlag = false;
		});

		// The loop only yields Wait(0) until the StartAction callback clears waitFlag.
		while (waitFlag) {
			yield return Wait(0.0f);
		}

		yield return Wait(0.5f);
		summonChara.SetFade(false, 0.2f);
		FadeEnemyCharacter(true);
		yield return Wait(0.5f);
		SetSprite(BattleActionType.Wait);
		summonChara.RemoveSelf();
	}
}
