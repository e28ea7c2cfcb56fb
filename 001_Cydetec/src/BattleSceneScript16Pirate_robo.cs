/*
 * Runs a one-time opening cutscene when StatusName.Goku and StatusName.Kuririn are both present.
 * The robot boss speaks and fires Pirate_robo_machinegun at the Kuririn character, then the two
 * party members trade four lines in alternating order. The other hooks are empty.
 */
using System.Collections;

/// <summary>
/// バトルシーンスクリプト16_1：ロボ
/// </summary>
public class BattleSceneScript16Pirate_robo : BattleSceneScript
{
    // イベントフラグ
    private bool event1601;

    protected override IEnumerator StartBattle()
    {
        // イベントチェック
        if (!event1601 && ExistCharacter(Cydetec.StatusName.Goku) && ExistCharacter(Cydetec.StatusName.Kuririn))
        {
            BattleCharacter boss = GetCharacter(Cydetec.StatusName.Pirate_robo);
            BattleCharacter goku = GetCharacter(Cydetec.StatusName.Goku);
            BattleCharacter kuririn = GetCharacter(Cydetec.StatusName.Kuririn);
            
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);            
            
            yield return ShowMessage(boss, "stage16_pirate_robo", "event_1601_01");
            // NotAttackDead wraps only the scripted machine-gun action and is cleared once
            // StartActionAndWait completes, so it does not carry into normal turns.
            boss.NotAttackDead = true;
            yield return StartActionAndWait(boss,
                BattleActionType.Pirate_robo_machinegun, kuririn,
                ItemData.Get(SkillName.Pirate_robo_machinegun), true);
            boss.NotAttackDead = false;
          
            yield return ShowMessage(kuririn, "stage16_pirate_robo", "event_1601_02");
            yield return ShowMessage(goku, "stage16_pirate_robo", "event_1601_03");
            yield return ShowMessage(kuririn, "stage16_pirate_robo", "event_1601_04");
            yield return ShowMessage(goku, "stage16_pirate_robo", "event_1601_05");
        }
        // The flag is set unconditionally, so the event can trigger only on the first StartBattle
        // call, even if the required pair was missing then.
        event1601 = true;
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
