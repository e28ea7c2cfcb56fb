/*
 * Summon attack: the players fade out, and a summoned character built from item.SummonData enters
 * and runs its own action against the targets. This script waits for that action's callback before
 * fading the players back in and removing the summon. When the item's attack data has DrainDamage
 * set, each living player then gains HP.
 */
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// 召喚獣攻撃用
/// </summary>
public class BattleActionScriptSummonAttack : BattleActionScript {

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
		// The summon is created as Player kind at an X of the virtual screen width plus 100 and a
		// Y of 400, with the user's Z. It faces reversed and jumps to the player-side center.
		var summonChara = BattleCharacter.CreateCharacter(Screen, item.SummonData.StatusName, BattleCharacterKind.Player, (int)VirtualScreen.Width + 100, 400, (int)Character.Z);
		Screen.Add(summonChara);
		summonChara.SpriteReverse = true;
		summonChara.SetSprite(BattleActionType.Wait);
		yield return JumpToCenter(summonChara, BattleCharacterKind.Player, 0.2f);

		// The callback passed to StartAction is the only thing that clears waitFlag. The loop
		// below yields Wait(0) until then, so the fade-back never starts mid-action.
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

		if (item.AttackData.DrainDamage) {
			foreach (var chara in Screen.Script.PlayerCharaList) {
				if (chara.IsLive()) {
					// Each living player gains Screen.Data.Damage HP, and a hit number is shown
					// for each one. The status panel is refreshed once after the loop.
					chara.StatusData.Hp += Screen.Data.Damage;
					chara.SetSprite(BattleActionType.Wait);

					yield return SetHitNumber(chara, HitNumberType.Hp, Screen.Data.Damage, 1);
				}
			}
			SetStatusPanel();
		}
	}



}
