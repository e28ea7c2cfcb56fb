using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


public class BattleSceneScript24Panputto : BattleSceneScript
{
	// 24-01
	private bool event2401 = false;

	// バトル開始時
	protected override IEnumerator StartBattle()
	{
		// 24-01 悟空が存在する場合のみ
		if (!event2401)
		{
			event2401 = true;
			if (!ExistCharacter(StatusName.Goku))
			{
				yield break;
			}

			yield return Wait(DefaultWaitTime_Message);
			yield return ShowMessage(StatusName.Panputto, "stage24_panputto", "event_2401_01");
			// These speakers are passed as CharacterName values, while the boss is passed by
			// StatusName.
			yield return ShowMessage(CharacterName.Audience, "stage24_panputto", "event_2401_02");
			yield return ShowMessage(CharacterName.Bulma, "stage24_panputto", "event_2401_03");
			yield return ShowMessage(CharacterName.Uron, "stage24_panputto", "event_2401_04");
			yield return ShowMessage(CharacterName.Bulma, "stage24_panputto", "event_2401_05");
			yield return ShowMessage(CharacterName.Uron, "stage24_panputto", "event_2401_06");
			yield return Wait(1.0f);
			yield return ShowMessage(StatusName.Panputto, "stage24_panputto", "event_2401_07");
			yield return Wait(0.2f);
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
