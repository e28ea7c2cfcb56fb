/*
 * Handles enemy-wave entrances for ContinuousId 1 to 3, each with its own narration. IDs up to 2
 * jump in from X = -100, IDs above 2 use the MoveChara entrance, and the closing wait grows with
 * the enemy count. Only ID 3 adds a follow-up line from a party member once the enemies have
 * arrived.
 */
using Cydetec;
using System.Collections;

/// <summary>
/// バトルシーンスクリプト19_Count4：ケールの部下
/// </summary>
public class BattleSceneScript19_Count4 : BattleSceneScript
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

        // A ContinuousId outside 1 to 3 shows no narration. Values of 0 or less still take the
        // jump entrance below, and values above 3 take the MoveChara one.
        if (ContinuousId == 1)
        {
            yield return ShowMessage(null, "stage19_sboss", "event_19_4_1");
        }
        else if (ContinuousId == 2)
        {
            yield return ShowMessage(null, "stage19_sboss", "event_19_4_2");
        }
        else if (ContinuousId == 3)
        {
            yield return ShowMessage(null, "stage19_sboss", "event_19_4_3");
        }

        // ID3以外はジャンプで登場
        if (ContinuousId <= 2)
        {
            float delay = 0;
            foreach (BattleCharacter chara in EnemyCharaList)
            {
                chara.Active = true;
                var x = chara.X;
                chara.X = -100;
                yield return JumpToChara(chara, x, chara.Y, chara.Z, 0.30f, false, delay);
                delay += 0.1f;
            }
        }
        // ID3はスケールダウンで登場
        else
        {
            float delay = 0;
            foreach (BattleCharacter chara in EnemyCharaList)
            {
                chara.Active = true;
                yield return MoveChara(chara, chara.X, chara.Y, 0.30f, false, delay);
                chara.X = -100;
                delay += 0.1f;
            }
        }

        // Delays run 0, 0.1, 0.2 and so on, so the last entrance starts at 0.1 × (Count − 1).
        // Adding the 0.30 move leaves 0.1 spare; 4 enemies wait 0.7.
        yield return Wait(0.3f + 0.1f * EnemyCharaList.Count);

        // ID3は全キャラにメッセージ
        if (ContinuousId == 3)
        {
            // The break after the switch leaves the foreach, so only the first living player in
            // PlayerCharaList is checked. If that player's StatusName matches no case, nobody
            // speaks.
            foreach (BattleCharacter player in PlayerCharaList)
            {
                if (!player.IsLive()) continue;
                switch (player.StatusName)
                {
                    case StatusName.Goku:
                        yield return ShowMessage(player, "stage19_sboss", "event_1903_goku");
                        break;
                    case StatusName.Bulma:
                        yield return ShowMessage(player, "stage19_sboss", "event_1903_bulma");
                        break;
                    case StatusName.Kamesennin:
                        yield return ShowMessage(player, "stage19_sboss", "event_1903_kamesennin");
                        break;
                    case StatusName.Yamcha:
                        yield return ShowMessage(player, "stage19_sboss", "event_1903_yamcha");
                        break;
                    case StatusName.Kuririn:
                        yield return ShowMessage(player, "stage19_sboss", "event_1903_kuririn");
                        break;
                    case StatusName.Tenshinhan:
                        yield return ShowMessage(player, "stage19_sboss", "event_1903_tenshinhan");
                        break;
                    case StatusName.Chaozu:
                        yield return ShowMessage(player, "stage19_sboss", "event_1903_chaozu");
                        break;
                    case StatusName.Yajirobe:
                        yield return ShowMessage(player, "stage19_sboss", "event_1903_yajirobe");
                        break;
                }
                break;
            }
        }
    }
}
