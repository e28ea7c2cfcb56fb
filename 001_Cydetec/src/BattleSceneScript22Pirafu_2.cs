using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript22Pirafu_2 : BattleSceneScript
{
	// 22-02
	private bool event2202 = false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		if (!event2202)
		{
			BattleCharacter boss = GetCharacter(StatusName.Pirafu_2);

			// 22-02 モブ編成開始イベント
			yield return Wait(DefaultWaitTime_Message);
			yield return FlashCharacterAndWait(boss, 2);
			yield return ShowMessage(CharacterName.Pirafu, "stage22_pirafu_2", "event_2202_01");
			yield return FlashCharacterAndWait(boss, 2);
			yield return ShowMessage(CharacterName.Syu, "stage22_pirafu_2", "event_2202_02");
			yield return FlashCharacterAndWait(boss, 2);
			yield return ShowMessage(CharacterName.Mai, "stage22_pirafu_2", "event_2202_03");
			yield return FlashCharacterAndWait(boss, 2);
			yield return ShowMessage(CharacterName.Pirafu, "stage22_pirafu_2", "event_2202_04");

			// This is set only after the fourth line, so later StartBattle calls skip the scene.
			event2202 = true;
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
