/*
 * Shows a single boss line after the standard message wait the first time StartBattle runs,
 * guarded by event1701. Every other hook is an empty coroutine.
 */
using System.Collections;

/// <summary>
/// バトルシーンスクリプト17_1：Rr黄
/// </summary>
public class BattleSceneScript17Rr_yellow : BattleSceneScript
{
    // イベントフラグ
    private bool event1701;

    protected override IEnumerator StartBattle()
    {
        // イベントチェック
        if (!event1701)
        {
            BattleCharacter boss = GetCharacter(Cydetec.StatusName.Rr_yellow);
            
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            
            yield return ShowMessage(boss, "stage17_rr_yellow", "event_1701_01");
        }
        // Setting the flag after the block keeps the line from repeating if StartBattle is entered
        // again.
        event1701 = true;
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
}
