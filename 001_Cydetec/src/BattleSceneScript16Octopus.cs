/*
 * Plays a one-time opening cutscene for the octopus battle when StatusName.Bulma and
 * StatusName.Kuririn are both present. The boss speaks and uses its Octopus_sumi skill through
 * StartActionAndWait, then the two party members reply. Every other hook yields nothing.
 */
using System.Collections;

/// <summary>
/// バトルシーンスクリプト16_1：タコ
/// </summary>
public class BattleSceneScript16Octopus : BattleSceneScript
{
    // イベントフラグ
    private bool event1602;

    protected override IEnumerator StartBattle()
    {
        // イベントチェック
        if (!event1602 && ExistCharacter(Cydetec.StatusName.Bulma) && ExistCharacter(Cydetec.StatusName.Kuririn))
        {
            BattleCharacter boss = GetCharacter(Cydetec.StatusName.Octopus);
            BattleCharacter bulma = GetCharacter(Cydetec.StatusName.Bulma);
            BattleCharacter kuririn = GetCharacter(Cydetec.StatusName.Kuririn);
            
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);            
            
            yield return ShowMessage(boss, "stage16_octopus", "event_1602_01");
            // NotAttackDead is raised only while the scripted skill is awaited and is cleared
            // right after, so the flag covers this one action and not regular turns.
            boss.NotAttackDead = true;
            yield return StartActionAndWait(boss, BattleActionType.Octopus_sumi, ItemData.Get(SkillName.Octopus_sumi), true);
            boss.NotAttackDead = false;
          
            yield return ShowMessage(bulma, "stage16_octopus", "event_1602_02");
            yield return ShowMessage(kuririn, "stage16_octopus", "event_1602_03");
        }
        // The flag is set even when the party check failed, so the cutscene is only ever
        // considered on the first StartBattle of this instance.
        event1602 = true;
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
