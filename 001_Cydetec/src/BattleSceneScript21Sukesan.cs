using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;


/// <summary>
/// Stage 21-09 script: every hook is empty, so this battle runs with no scripted events.
/// </summary>
public class BattleSceneScript21Sukesan : BattleSceneScript
{
	// 21-09
	protected override IEnumerator StartBattle()
	{
		yield break;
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
