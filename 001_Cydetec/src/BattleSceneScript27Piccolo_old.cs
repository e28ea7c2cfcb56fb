using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript27Piccolo_old : BattleSceneScript
{
	// 27-03
	private bool event2703 = false;
	// 27-04
	private bool event2704 = false;
	// 27-05
	private bool event2705 = false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		if (!event2703)
		{
			event2703 = true;

			// 27-03 悟空が存在する場合のみ
			if (!ExistCharacter(StatusName.Goku))
			{
				yield break;
			}

			BattleCharacter goku = GetCharacter(StatusName.Goku);
			BattleCharacter boss = GetCharacter(StatusName.Piccolo_old);
			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(goku, "stage27_piccolo_old", "event_2703_01");
			yield return ShowMessage(boss, "stage27_piccolo_old", "event_2703_02");
			yield return Wait(0.5f);
		}
	}

	// ターン開始時
	protected override IEnumerator StartTurn()
	{
		// 27-04 4ターン目以降で悟空が存在する場合のみ
		if (!event2704 && Turn > 3)
		{
			// Both flags are set before the ally check. With the ally absent at turn 4, nothing
			// plays, the battle goes on, and the defeat route in EndChara is closed as well.
			event2704 = true;
			event2705 = true;
			if (!ExistCharacter(StatusName.Goku))
			{
				yield break;
			}

			BattleCharacter goku = GetCharacter(StatusName.Goku);
			BattleCharacter boss = GetCharacter(StatusName.Piccolo_old);
			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(boss, "stage27_piccolo_old", "event_2704_01");
			yield return ShowMessage(goku, "stage27_piccolo_old", "event_2704_02");
			yield return ShowMessage(boss, "stage27_piccolo_old", "event_2704_03");
			yield return ShowMessage(goku, "stage27_piccolo_old", "event_2704_04");
			yield return ShowMessage(boss, "stage27_piccolo_old", "event_2704_05");
			yield return Wait(0.5f);
			// 9999 is held only for this one action and reset to -1 after it; the same false
			// argument is passed in both beam calls.
			boss.FixedDamage = 9999;
			yield return StartActionAndWait(boss, BattleActionType.Piccolo_old_beam1, ItemData.Get(SkillName.Piccolo_old_beam1), false);
			boss.FixedDamage = -1;
			yield return Wait(0.5f);
			// FadeOut is not awaited; the one second wait follows before the exit.
			FadeOut();
			yield return Wait(1.0f);
			ExitBattleNoResult();
		}
	}

	// キャラクター開始時
	protected override IEnumerator StartChara(BattleCharacter chara)
	{
		yield break;
	}

	// キャラクター終了時
	protected override IEnumerator EndChara(BattleCharacter chara)
	{
		BattleCharacter boss = GetCharacter(StatusName.Piccolo_old);
		// This is checked after every action, with no ally check. If the boss falls before turn 4,
		// this route runs and closes the turn-4 one.
		if (!event2705 && !boss.IsLive())
		{
			event2704 = true;
			event2705 = true;
			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(boss, "stage27_piccolo_old", "event_2705_01");
			yield return Wait(0.5f);
			boss.FixedDamage = 9999;
			yield return StartActionAndWait(boss, BattleActionType.Piccolo_old_beam1, ItemData.Get(SkillName.Piccolo_old_beam1), false);
			boss.FixedDamage = -1;
			yield return Wait(0.5f);
			FadeOut();
			yield return Wait(1.0f);
			ExitBattleNoResult();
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
