using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript22Pirafu_3 : BattleSceneScript
{
	// 22-03
	private bool event2201 = false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		if (!event2201)
		{
			BattleCharacter boss = GetCharacter(StatusName.Pirafu_3);

			// 22-03 バトル発生時イベント
			yield return Wait(DefaultWaitTime_Message);
			yield return FlashCharacterAndWait(boss, 2);
			yield return ShowMessage(CharacterName.Pirafu, "stage22_pirafu_3", "event_2201_01");

			// This is set after the message finishes, so later StartBattle calls skip the scene.
			event2201 = true;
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
