using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript24Kuririn_boss_01 : BattleSceneScript
{
	// 24-02
	private bool event2402 = false;
	// 24-03
	private bool event2403 = false;
	// 24-04
	private bool event2404 = false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		// 24-02 悟空が存在する時のみ
		if (!event2402)
		{
			// The flag is set before the presence check, so the opening is skipped for good when
			// the ally is absent.
			event2402 = true;
			if (!ExistCharacter(StatusName.Goku))
			{
				yield break;
			}

			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(StatusName.Goku, "stage24_kuririn_boss_01", "event_2402_01");
			yield return ShowMessage(StatusName.Kuririn_boss_01, "stage24_kuririn_boss_01", "event_2402_02");
			yield return Wait(0.2f);
		}
	}

	// ターン開始時
	protected override IEnumerator StartTurn()
	{
		// 24-03 2ターン目に悟空が存在する時のみ
		if (Turn == 2 && !event2403)
		{
			// Because of Turn == 2 and the flag, this scene can play only on turn 2; if the ally
			// is missing then, it never plays.
			event2403 = true;
			if (!ExistCharacter(StatusName.Goku))
			{
				yield break;
			}

			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(StatusName.Goku, "stage24_kuririn_boss_01", "event_2403_01");
			yield return ShowMessage(StatusName.Kuririn_boss_01, "stage24_kuririn_boss_01", "event_2403_02");
			yield return ShowMessage(StatusName.Goku, "stage24_kuririn_boss_01", "event_2403_03");
			yield return Wait(0.2f);
		}
	}

	// キャラクター開始時
	protected override IEnumerator StartChara(BattleCharacter chara)
	{
		// 24-04 クリリン：ほんき 悟空が存在する時のみ
		if (!event2404 && chara.StatusName == StatusName.Kuririn_boss_01)
		{
			// Unlike the other two scenes, no flag is set here when the ally is missing, so this
			// check repeats on each of the boss's actions.
			if (!ExistCharacter(StatusName.Goku))
			{
				yield break;
			}

			// With HpMax 300, the scene fires when the boss starts an action at 150 HP or less;
			// the flag is set only here.
			if (chara.Hp <= chara.HpMax / 2)
			{
				event2404 = true;
				yield return Wait(DefaultWaitTime_Message);
				yield return ShowMessage(StatusName.Kuririn_boss_01, "stage24_kuririn_boss_01", "event_2404_01");
				chara.Handle.ChangePattern("1");
				yield return Wait(0.2f);
			}
		}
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
