/*
 * Runs a one-time opening scene for this battle. If the first named ally is active, it trades one
 * scripted attack each way with the boss between two lines. If the second ally is active, a
 * two-line exchange follows. Both scenes can play in that order, and every other hook yields
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript21Songohan : BattleSceneScript
{
	// 21-07
	private bool event2107 = false;
	// 21-08
	protected override IEnumerator StartBattle()
	{
		if (!event2107)
		{
			BattleCharacter boss = GetCharacter(StatusName.Songohan);

			// 21-07 ご飯登場イベント
			if (ExistAndActiveCharacter(StatusName.Goku))
			{
				BattleCharacter goku = GetCharacter(StatusName.Goku);
				yield return Wait(DefaultWaitTime_Message);
				yield return ShowMessage(goku, "stage21_songohan", "event_2107_01");
				// The flag is raised only around this one attack and lowered right after, so it
				// touches only this scripted action; the boss's reply below does the same on its
				// own side.
				goku.NotAttackHit = true;
				yield return StartActionAndWait(goku, BattleActionType.Attack, boss);
				goku.NotAttackHit = false;
				boss.NotAttackHit = true;
				yield return StartActionAndWait(boss, BattleActionType.Attack, goku);
				boss.NotAttackHit = false;
				yield return ShowMessage(goku, "stage21_songohan", "event_2107_02");
				yield return Wait(0.5f);
			}

			// 21-08 ご飯登場イベント
			if (ExistAndActiveCharacter(StatusName.Kamesennin))
			{
				BattleCharacter kamesennin = GetCharacter(StatusName.Kamesennin);
				yield return Wait(DefaultWaitTime_Message);
				yield return ShowMessage(kamesennin, "stage21_songohan", "event_2108_01");
				yield return ShowMessage(boss, "stage21_songohan", "event_2108_02");
				yield return Wait(0.5f);
			}

			// This is set only after both optional scenes, so later StartBattle calls skip the
			// opening even if neither ally was present.
			event2107 = true;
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
