using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript26Sinbaru : BattleSceneScript
{
	// 26-03
	private bool event2603 = false;
	// 26-05
	private bool event2605 = false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		if (!event2603)
		{
			// The flag is set before the lead-ally check, so the opening is dropped rather than
			// retried when that ally is missing.
			event2603 = true;
			// 26-03 悟空が存在した場合のみ
			if (!ExistCharacter(StatusName.Goku))
			{
				yield break;
			}

			BattleCharacter boss = GetCharacter(StatusName.Sinbaru);
			if (ExistCharacter(StatusName.Yajirobe))
			{
				// 26-03 バトル開始時イベント
				yield return Wait(DefaultWaitTime_Message);
				yield return ShowMessage(StatusName.Goku, "stage26_sinbaru", "event_2603_01");
				yield return ShowMessage(StatusName.Yajirobe, "stage26_sinbaru", "event_2603_02");
				yield return ShowMessage(StatusName.Sinbaru, "stage26_sinbaru", "event_2603_03");
				boss.AddCondition(Screen, ConditionId.Anger);
				yield return DrawSpriteAndWait(boss, "sprites/battle/effect/effect_aura");
				boss.Handle.ChangePattern("1");
				yield return Wait(0.5f);
			}
			else
			{
				// 26-04 バトル開始時イベント
				yield return Wait(DefaultWaitTime_Message);
				yield return ShowMessage(StatusName.Sinbaru, "stage26_sinbaru", "event_2604_01");
				boss.AddCondition(Screen, ConditionId.Careless);
				yield return Wait(0.5f);
			}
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
		// 26-05 シンバルに26-03のヤジロベーがいなくて、シンバルのHP50%を切ったとき
		if (!event2605)
		{
			// With the second ally present, the half-HP scene is closed at the first action end
			// and never checked again.
			if (ExistCharacter(StatusName.Yajirobe))
			{
				event2605 = true;
			}
			else
			{
				BattleCharacter boss = GetCharacter(StatusName.Sinbaru);
				// With HpMax 400, the scene fires at the first action end where the boss has 200
				// HP or less; until then the flag stays false.
				if (boss.Hp <= boss.HpMax / 2)
				{
					event2605 = true;
					yield return Wait(DefaultWaitTime_Message);
					yield return ShowMessage(boss, "stage26_sinbaru", "event_2605_01");
					// Careless is removed before Anger is added; Careless can come from the
					// battle-start branch for a party without the second ally.
					boss.RemoveCondition(Screen, ConditionId.Careless);
					boss.AddCondition(Screen, ConditionId.Anger);
					yield return DrawSpriteAndWait(boss, "sprites/battle/effect/effect_aura");
					yield return ShowMessage(boss, "stage26_sinbaru", "event_2605_02");
					boss.Handle.ChangePattern("1");
					yield return Wait(0.5f);
				}
			}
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
