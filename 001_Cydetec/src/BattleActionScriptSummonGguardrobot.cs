/*
 * Summon attack without the drain step: it fades the players out and brings in the summon from
 * item.SummonData on the player side. It runs the summon's action and waits for the completion
 * callback, then fades the players back in and removes the summon.
 */
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// 召喚獣（ぐわり）攻撃用
/// </summary>
public class BattleActionScriptSummonGguardrobot : BattleActionScript {

	protected void FadePlayerCharacter(bool fadein) {
		var playerList = Screen.Script.PlayerCharaList;
		foreach (var chara in playerList) {
			chara.SetFade(fadein, 0.2f);
		}
	}

	protected override System.Collections.IEnumerator RunScript(List<BattleCharacter> targetList, ItemData item) {
		ShowNotice(TextResources.GetReplaceString("battle_message", "use_item", new string[] { "$name", item.DisplayName }), DefaultWaitTime_Notice);

		yield return Wait(DefaultWaitTime_Skill);
		yield return SetSpriteAndWait(BattleActionType.Aura);
		SetSprite(BattleActionType.Wait);
		FadePlayerCharacter(false);

		// The summon spawns at an X of the virtual screen width plus 100 and a Y of 400, with the
		// user's Z. It faces reversed before jumping to the player-side center.
		var summonChara = BattleCharacter.CreateCharacter(Screen, item.SummonData.StatusName, BattleCharacterKind.Player, (int)VirtualScreen.Width + 100, 400, (int)Character.Z);
		Screen.Add(summonChara);
		summonChara.SpriteReverse = true;
		summonChara.SetSprite(BattleActionType.Wait);
		yield return JumpToCenter(summonChara, BattleCharacterKind.Player, 0.2f);

		// waitFlag is cleared only by the callback given to StartAction. Until then the loop
		// yields one Wait(0) per pass, which keeps the fade-back and RemoveSelf from running
		// early.
		var waitFlag = true;
		summonChara.StartAction(item.SummonData.ActionType, targetList, item, () => {
			waitFlag = false;
		});

		while (waitFlag) {
			yield return Wait(0.0f);
		}

		yield return Wait(0.5f);
		summonChara.SetFade(false, 0.2f);
		FadePlayerCharacter(true);
		yield return Wait(0.5f);
		SetSprite(BattleActionType.Wait);
		summonChara.RemoveSelf();
	}
}
