/*
 * Scripts the stage 29 Doramu opening. When Goku is present, Doramu speaks, makes one scripted
 * Attack on Goku through StartActionAndWait, and then reacts. Goku's FixedCounter and AttackHit
 * are set true only around that action, and event2903 keeps the sequence to one run.
 */
using System.Collections;
using UnityEngine;

public class BattleSceneScript29Doramu : BattleSceneScript
{
    private bool event2903 = false;

	protected override IEnumerator StartBattle()
    {
        if (!event2903)
        {
            // Set before the Goku check, so without Goku this event is used up silently.
            event2903 = true;
            
            // 悟空がいなかったら発動しない
            if (!ExistCharacter(StatusName.Goku)) yield break;

            BattleCharacter boss = GetCharacter(StatusName.Doramu);
            BattleCharacter goku = GetCharacter(StatusName.Goku);

            yield return Wait(DefaultWaitTime_Message);

            // ドラム | よーく知った気だ、手加減はしねぇぞ。
            yield return ShowMessage(boss, "stage29_doramu", "event_2903_01");

            // 悟空が２回当たってもやられないように
		    goku.FixedCounter = true;
		    goku.AttackHit = true;

		    // ドラムの攻撃
		    yield return StartActionAndWait(boss, BattleActionType.Attack, goku);

		    // 悟空はちゃんと復活する状態に戻す
		    goku.FixedCounter = false;
		    // These are fields on Goku's BattleCharacter, so without this reset they would stay
		    // true for the rest of the battle.
		    goku.AttackHit = false;

            yield return Wait(DefaultWaitTime_Message);

            // ドラム | ほ、ほんとにやられやがった！？悟空！そんな姿になりやがって？
            yield return ShowMessage(boss, "stage29_doramu", "event_2903_02");
            yield return Wait(0.5f);
        }
    }

	protected override IEnumerator StartTurn()
    {
        yield break;
    }

	protected override IEnumerator StartChara(BattleCharacter chara)
	{
        yield break;
	}

	protected override IEnumerator EndChara(BattleCharacter chara)
    {
        yield break;
    }

	protected override IEnumerator EndBattle(bool win)
    {
        yield break;
    }

	protected override IEnumerator StartContinuousEnemy()
    {
        yield break;
    }
}
