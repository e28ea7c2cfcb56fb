/*
 * Opens the battle with a one-time boss monologue split around a scripted Rr_blue_kick. No party
 * member is required, so the event runs on the first StartBattle whenever event1603 is still
 * false. The other hooks do nothing.
 */
using System.Collections;

/// <summary>
/// バトルシーンスクリプト16_1：Rr青
/// </summary>
public class BattleSceneScript16Rr_blue : BattleSceneScript
{
    // イベントフラグ
    private bool event1603;

    protected override IEnumerator StartBattle()
    {
        // イベントチェック
        if (!event1603)
        {
            BattleCharacter boss = GetCharacter(Cydetec.StatusName.Rr_blue);
            
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);            
            
            yield return ShowMessage(boss, "stage16_rr_blue", "event_1603_01");
            // NotAttackDead holds only while the kick is awaited and is cleared before the boss's
            // closing line.
            boss.NotAttackDead = true;
            yield return StartActionAndWait(boss, BattleActionType.Rr_blue_kick, ItemData.Get(SkillName.Rr_blue_kick), true);
            boss.NotAttackDead = false;
            yield return ShowMessage(boss, "stage16_rr_blue", "event_1603_02");
        }
        event1603 = true;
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
