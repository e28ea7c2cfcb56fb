/*
 * Supplies empty coroutines for every battle hook, including StartContinuousEnemy, so this battle
 * runs with no scripted dialogue, actions or entrance staging.
 */
using System.Collections;

/// <summary>
/// バトルシーンスクリプト21_1：悪魔くん
/// </summary>
public class BattleSceneScript21Akkuman : BattleSceneScript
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

    protected override IEnumerator StartContinuousEnemy()
    {
        yield break;
    }
}
