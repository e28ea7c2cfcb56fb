/*
 * Summon that visits targets one by one: both sides fade out and the summon is created as the kind
 * opposite the user. For each living character of that kind, it zooms to that character's slot and
 * runs its action on that character alone. After the last target, both sides fade back in and the
 * summon is removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cydetec;

/// <summary>
/// 召喚獣攻撃用（ウーロン）
/// </summary>
public class BattleActionScriptSummonUron : BattleActionScript {

	protected void FadePlayerCharacter(bool fadein) {
		var playerList = Screen.Script.PlayerCharaList;
		foreach (var chara in playerList) {
			chara.SetFade(fadein, 0.2f);
		}
	}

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
		FadePlayerCharacter(false);
		FadeEnemyCharacter(false);

		var kind = GetOppositeKind(Character.Kind);

		var summonChara = BattleCharacter.CreateCharacter(Screen, item.SummonData.StatusName, kind, (int)VirtualScreen.Width + 100, 400, (int)Character.Z);
		Screen.Add(summonChara);
		// The summon's initial facing is reversed when the user is an enemy; the facing is set
		// again for each target below.
		summonChara.SpriteReverse = (Character.Kind == BattleCharacterKind.Enemy);

		var charaList = Screen.Script.CharaList;
		// The targets are every living character of the kind opposite the user, not the passed
		// targetList.
		var targetCharaList = charaList.FindAll(p => p.IsLive() && p.Kind == kind);
		foreach (var target in targetCharaList) {
			var charaPos = (kind == BattleCharacterKind.Player) ? PlayerPosList : EnemyPosList;
			// The slot index is the position of the target's Point in PlayerPosList or
			// EnemyPosList, chosen by kind, and ZoomInChara moves the summon to that slot. The
			// summon faces reversed when visiting players.
			var index = Array.FindIndex(charaPos, p => p == target.Point);
			summonChara.SpriteReverse = (kind == BattleCharacterKind.Player);
			yield return ZoomInChara(summonChara, index, 0.3f);
			var actionType = item.SummonData.ActionType;
			// StartAction gets no callback here. Action types whose name starts with Poison_attack
			// get a fixed 2-second wait; all others wait 0.2 seconds and then WaitBusy. Either
			// way, another 0.5 seconds passes before the next target.
			var motionWait = !actionType.ToString().StartsWith("Poison_attack");
			summonChara.StartAction(item.SummonData.ActionType, new List<BattleCharacter>() { target }, item);
			if (motionWait) {
				yield return Wait(0.2f);
				yield return WaitBusy();
			}
			else {
				yield return Wait(2.0f);
			}
			yield return Wait(0.5f);
		}

		yield return Wait(0.5f);

		SetSprite(BattleActionType.Wait);
		FadePlayerCharacter(true);
		FadeEnemyCharacter(true);
		summonChara.RemoveSelf();
	}
}
