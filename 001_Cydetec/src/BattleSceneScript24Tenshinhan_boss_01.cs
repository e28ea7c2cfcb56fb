using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript24Tenshinhan_boss_01 : BattleSceneScript
{
	// 24-07
	private bool event2407= false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		if (!event2407)
		{
			// 悟空が存在する場合のみ
			if (!ExistCharacter(StatusName.Goku))
			{
				yield break;
			}

			// Unlike most scripts here, the flag is set after the presence check, so with the ally
			// absent the check runs again on each StartBattle call.
			event2407 = true;

			BattleCharacter goku = GetCharacter(StatusName.Goku);
			BattleCharacter boss = GetCharacter(StatusName.Tenshinhan_boss);

			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(goku, "stage24_tenshinhan_boss_01", "event_2407_01");
			// Both flags stay raised only for this action and are lowered right after it, before
			// the two second pause.
			goku.NotAttackDead = true;
			goku.AttackHit = true;
			yield return StartActionAndWait(goku, BattleActionType.Punch_three, boss, ItemData.Get(SkillName.Punch_three));
			goku.NotAttackDead = false;
			goku.AttackHit = false;
			yield return Wait(2.0f);
			yield return ShowMessage(goku, "stage24_tenshinhan_boss_01", "event_2407_02");
			yield return Wait(1.0f);
			yield return ShowMessage(boss, "stage24_tenshinhan_boss_01", "event_2407_03");
			yield return ShowMessage(goku, "stage24_tenshinhan_boss_01", "event_2407_04");
			yield return ShowMessage(boss, "stage24_tenshinhan_boss_01", "event_2407_05");
			boss.Handle.ChangePattern("2");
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
