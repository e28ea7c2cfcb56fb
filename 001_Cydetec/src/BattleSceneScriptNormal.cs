/*
 * A battle script in which every hook returns at once, so a battle using it runs no scripted
 * events.
 */
using System.Collections;
using UnityEngine;

public class BattleSceneScriptNormal : BattleSceneScript
{
	protected override IEnumerator StartBattle()
    {
        yield break;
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

	/// <summary>
	/// Unlike the stage scripts shown, this one also overrides EscapeBattle, again with nothing to
	/// do.
	/// </summary>
	protected override IEnumerator EscapeBattle()
    {
        yield break;
    }

	protected override IEnumerator StartContinuousEnemy()
    {
        yield break;
    }
}
