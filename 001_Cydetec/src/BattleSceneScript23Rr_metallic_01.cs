using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript23Rr_metallic_01 : BattleSceneScript
{
	// 23-02
	private bool event2302 = false;
	// 23-03
	private bool event2303 = false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		// 23-02 ロケット開始イベント
		if (!event2302)
		{
			// The flag is set before the first yield, so the opening counts as used from the
			// moment it begins.
			event2302 = true;

			BattleCharacter boss = GetCharacter(StatusName.Rr_metallic_01);

			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(boss, "stage23_rr_metallic_01", "event_2302_01");
			// This stays true across both rocket actions and is cleared only after the second, so
			// it covers exactly this scripted volley.
			boss.NotAttackDead = true;
			yield return StartActionAndWait(boss, BattleActionType.Rr_metallic_01_rocket1, PlayerCharaList, ItemData.Get(SkillName.Rr_metallic_01_rocket1));
			yield return Wait(0.2f);
			yield return StartActionAndWait(boss, BattleActionType.Rr_metallic_01_rocket2, PlayerCharaList, ItemData.Get(SkillName.Rr_metallic_01_rocket2));
			boss.NotAttackDead = false;
			yield return Wait(0.2f);
			yield return ShowMessage(boss, "stage23_rr_metallic_01", "event_2302_02");
		}
	}

	// ターン開始時
	protected override IEnumerator StartTurn()
	{
		yield break;
	}

	// キャラクター開始時
	protected override IEnumerator StartChara(BattleCharacter chara)
	{
		yield break;
	}

	// キャラクター終了時
	protected override IEnumerator EndChara(BattleCharacter chara)
	{
		BattleCharacter boss = GetCharacter(StatusName.Rr_metallic_01);

		// 23-03 ボスのHPが50%以下になったときのイベント
		if (!event2303 && boss.IsLive() && boss.Hp <= boss.HpMax / 2)
		{
			event2303 = true;

			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(boss, "stage23_rr_metallic_01", "event_2303_01");
			yield return Wait(1.0f);
			yield return ShowMessage(boss, "stage23_rr_metallic_01", "event_2303_02");
			yield return Wait(0.2f);
			yield return DrawSpriteAndWait(boss, "sprites/battle/effect/effect_aura");
			boss.Handle.ChangePattern("1");
			boss.AddCondition(Screen, ConditionId.Anger);
			yield return Wait(DefaultWaitTime_Message);
		}
	}

	// バトル終了時
	protected override IEnumerator EndBattle(bool win)
	{
		yield break;
	}

	// 継続バトル開始時
	protected override IEnumerator StartContinuousEnemy()
	{
		yield break;
	}
}
