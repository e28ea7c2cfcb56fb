using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript25Octopus_01 : BattleSceneScript
{
	// 25-01
	private bool event2501 = false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		if (!event2501)
		{
			// The flag is set before either branch, so a party matching neither pair sees no scene
			// and the check is not repeated.
			event2501 = true;

			if (ExistCharacter(StatusName.Kuririn) && ExistCharacter(StatusName.Bulma))
			{
				BattleCharacter boss = GetCharacter(StatusName.Octopus_01);

				// 25-01 バトル開始時イベント
				yield return Wait(DefaultWaitTime_Message);
				yield return ShowMessage(StatusName.Kuririn, "stage25_octopus_01", "event_2501_01");
				// This skill call passes no target, unlike the targeted attacks in other scripts.
				yield return StartActionAndWait(boss, BattleActionType.Octopus_sumi, ItemData.Get(SkillName.Octopus_sumi));
				yield return ShowMessage(StatusName.Bulma, "stage25_octopus_01", "event_2501_02");
				yield return ShowMessage(StatusName.Kuririn, "stage25_octopus_01", "event_2501_03");
				yield return Wait(0.5f);
			}
			else if (ExistCharacter(StatusName.Yajirobe) && ExistCharacter(StatusName.Goku))
			{
				yield return Wait(DefaultWaitTime_Message);
				yield return ShowMessage(StatusName.Yajirobe, "stage25_octopus_01", "event_2502_01");
				yield return ShowMessage(StatusName.Goku, "stage25_octopus_01", "event_2502_02");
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
