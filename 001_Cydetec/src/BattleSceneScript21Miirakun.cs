/*
 * Shows one line for the Miirakun status on the first StartBattle, using the ShowMessage overload
 * that takes a StatusName rather than a BattleCharacter. All other hooks are empty.
 */
using System.Collections;

/// <summary>
/// バトルシーンスクリプト21_3：ミイラくん
/// </summary>
public class BattleSceneScript21Miirakun : BattleSceneScript
{
    // イベントフラグ
    private bool event2101;

    protected override IEnumerator StartBattle()
    {
        // イベントチェック
        if (!event2101)
        { 

          // The flag is raised before any yield, so re-entering StartBattle while the line is
          // still showing cannot play it twice.
          event2101 = true; 

          yield return Wait(BattleScriptBase.DefaultWaitTime_Message);

          yield return ShowMessage(Cydetec.StatusName.Miirakun, "stage21_miirakun", "event_2104_01");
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
