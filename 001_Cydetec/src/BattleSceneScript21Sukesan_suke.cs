using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript21Sukesan_suke : BattleSceneScript
{
	// 21-10
	private bool event2103 = false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		yield break;
	}

	// ターン開始時
	protected override IEnumerator StartTurn()
	{
		// Turn > 3 first holds at turn 4; turns 1 to 3 play normally.
		if (Turn > 3)
		{
			ExitBattleNoResult();
		}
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
		// 21-10
		if (!event2103 && ExistTarget(StatusName.Sukesan_suke) && Screen.Data.Counter)
		{
			// The flag is raised before the message, so the line shows only once even if the
			// condition stays true after later actions.
			event2103 = true;
			yield return ShowMessage(StatusName.Sukesan_suke, "stage21_sukesan_suke", "event_2103_01");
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
