using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript26Yajirobe_boss : BattleSceneScript
{
	// 26-01
	private bool event2601 = false;
	// 26-02
	private bool event2602 = false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		if (!event2601)
		{
			// The flag is set before the presence check, so the opening is used up even when the
			// ally is absent.
			event2601 = true;

			// 26-01 悟空が存在する場合のみ
			if (!ExistCharacter(StatusName.Goku))
			{
				yield break;
			}

			BattleCharacter goku = GetCharacter(StatusName.Goku);
			BattleCharacter boss = GetCharacter(StatusName.Yajirobe_boss);

			// 26-01 バトル開始時イベント
			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(goku, "stage26_yajirobe_boss", "event_2601_01");
			goku.AddCondition(Screen, ConditionId.Anger);
			yield return DrawSpriteAndWait(goku, "sprites/battle/effect/effect_aura");
			yield return ShowMessage(boss, "stage26_yajirobe_boss", "event_2601_02");
			boss.AddCondition(Screen, ConditionId.Anger);
			yield return DrawSpriteAndWait(boss, "sprites/battle/effect/effect_aura");
			yield return Wait(0.5f);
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
		// 26-02 悟空が存在していてヤジロベーのHPが50%を切ったとき
		if (!event2602)
		{
			if (!ExistCharacter(StatusName.Goku))
			{
				// The flag is set before leaving, so a missing ally closes this scene at the first
				// action end.
				event2602 = true;
				yield break;
			}

			BattleCharacter goku = GetCharacter(StatusName.Goku);
			BattleCharacter boss = GetCharacter(StatusName.Yajirobe_boss);
			// With HpMax 250, the scene fires once the boss has 125 HP or less; until then the
			// flag stays false and the check repeats after each action.
			if (boss.Hp <= boss.HpMax / 2)
			{
				event2602 = true;
				yield return Wait(DefaultWaitTime_Message);
				yield return ShowMessage(boss, "stage26_yajirobe_boss", "event_2602_01");
				// Anger is taken from each side just after that side's line, undoing the
				// conditions added in the battle-start scene.
				boss.RemoveCondition(Screen, ConditionId.Anger);
				yield return ShowMessage(goku, "stage26_yajirobe_boss", "event_2602_02");
				goku.RemoveCondition(Screen, ConditionId.Anger);
				yield return ShowMessage(boss, "stage26_yajirobe_boss", "event_2602_03");
				yield return ShowMessage(goku, "stage26_yajirobe_boss", "event_2602_04");
				yield return ShowMessage(boss, "stage26_yajirobe_boss", "event_2602_05");
				yield return ShowMessage(goku, "stage26_yajirobe_boss", "event_2602_06");
				yield return ShowMessage(boss, "stage26_yajirobe_boss", "event_2602_07");
				yield return Wait(0.5f);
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
