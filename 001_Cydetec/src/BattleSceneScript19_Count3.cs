/*
 * Introduces an enemy wave in one of two ways, chosen by ContinuousId. For 1, narration plays and
 * then each enemy jumps in from X = -100 to its stored X. For any other value, different narration
 * plays, followed by a staggered MoveChara entrance. Enemies are deactivated first and reactivated
 * one by one as their entrance begins.
 */
using Cydetec;
using System.Collections;

/// <summary>
/// バトルシーンスクリプト19_Count3：本物のケール
/// </summary>
public class BattleSceneScript19_Count3 : BattleSceneScript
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
        // 全キャラを停止しておく
        foreach (BattleCharacter chara in EnemyCharaList)
        {
            chara.Active = false;
        }

        if (ContinuousId == 1)
        {
            yield return ShowMessage(null, "stage19_sboss", "event_19_3_1");

            // ジャンプで登場
            float delay = 0;
            foreach (BattleCharacter chara in EnemyCharaList)
            {
                chara.Active = true;
                // The original X is saved before the character is placed at -100, so JumpToChara
                // can bring it back to its own spot.
                var x = chara.X;
                chara.X = -100;
                yield return JumpToChara(chara, x, chara.Y, chara.Z, 0.30f, false, delay);
                delay += 0.1f;
            }
        }
        else
        {
            yield return ShowMessage(null, "stage19_sboss", "event_19_3_2");

            // スケールダウンで登場
            float delay = 0;
            foreach (BattleCharacter chara in EnemyCharaList)
            {
                chara.Active = true;
                // In this branch MoveChara receives the current X and Y as its destination, and
                // only then is X set to -100.
                yield return MoveChara(chara, chara.X, chara.Y, 0.30f, false, delay);
                chara.X = -100;
                delay += 0.1f;
            }
        }

        yield return Wait(0.3f + 0.1f * EnemyCharaList.Count);
    }
}
