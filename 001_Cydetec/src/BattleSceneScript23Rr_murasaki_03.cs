using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript23Rr_murasaki_03 : BattleSceneScript
{
	// 23-01
	private bool event2301 = false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		// 23-01 悟空が存在する場合のみ
		if (!event2301)
		{
			// The flag is set before the presence check, so the scene is given up for good rather
			// than retried when the ally is absent.
			event2301 = true;
			if (!ExistCharacter(StatusName.Goku))
			{
				yield break;
			}

			BattleCharacter boss = GetCharacter(StatusName.Rr_murasaki_03);

			// 23-01 バトル開始時イベント
			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(boss, "stage23_rr_murasaki_03", "event_2301_01");
			// The smoke is not awaited; only the 0.2 second wait paces the script after it starts.
			DrawSprite(boss.X, boss.Y, boss.Z, "sprites/battle/effect/effect_smoke", (s) => { });
			yield return Wait(0.2f);
			boss.SetSprite(BattleActionType.Hide, (s) => { });
			yield return Wait(0.5f);
			yield return ShowMessage(boss, "stage23_rr_murasaki_03", "event_2301_02");
			BattleCharacter goku = GetCharacter(StatusName.Goku);
            // AttackHit and FixedDamage are set only for this one attack. They are put back to
            // false and -1 right after, the same reset value these scripts use after each
            // fixed-damage action.
            goku.AttackHit = true;
            goku.FixedDamage = 1;
			yield return StartActionAndWait(goku, BattleActionType.Attack, boss);
            goku.AttackHit = false;
            goku.FixedDamage = -1;
			DrawSprite(boss.X, boss.Y, boss.Z, "sprites/battle/effect/effect_smoke", (s) => { });
			yield return Wait(0.2f);
			yield return ShowMessage(boss, "stage23_rr_murasaki_03", "event_2301_03");
			yield return Wait(0.2f);
			yield return ShowMessage(boss, "stage23_rr_murasaki_03", "event_2301_04");
			yield return ShowMessage(goku, "stage23_rr_murasaki_03", "event_2301_05");
			yield return ShowMessage(boss, "stage23_rr_murasaki_03", "event_2301_06");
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
		yield break;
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
