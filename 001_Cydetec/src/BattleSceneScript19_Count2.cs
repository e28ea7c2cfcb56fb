/*
 * Stages the entrance of a new enemy wave. All enemies are first made inactive and a narration
 * line with no speaker is shown. Each enemy is then reactivated and given a MoveChara to its
 * current X and Y, with a start delay that grows by 0.1 per enemy.
 */
using Cydetec;
using System.Collections;

/// <summary>
/// バトルシーンスクリプト19_Count2：サイヤ人に変化後
/// </summary>
public class BattleSceneScript19_Count2 : BattleSceneScript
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

        yield return ShowMessage(null, "stage19_sboss", "event_19_2_1");

        float delay = 0;
        foreach (BattleCharacter chara in EnemyCharaList)
        {
            chara.Active = true;
            yield return MoveChara(chara, chara.X, chara.Y, 0.30f, false, delay);
            chara.X = -100;
            delay += 0.1f;
        }
        // With 3 enemies the delays are 0, 0.1 and 0.2, and this waits 0.3 + 0.3 = 0.6. That
        // covers the last 0.30 move, which starts at 0.2, with 0.1 to spare.
        yield return Wait(0.3f + 0.1f * EnemyCharaList.Count);
    }
}
