/// <summary>
/// Runs the whole tutorial battle as a fixed sequence in StartBattle and then exits without a
/// result, so no normal turn handling is scripted. Goku lands three scripted attacks on
/// Kamesennin_tutorial with a forced hit and fixed damage of 10, then 100, then 100. The boss's
/// StrongPointType is Speed for the first attack and Technic for the others. Dialogue, an aura
/// effect and an on-screen notice come between the attacks.
/// </summary>
public class BattleSceneScript10Tutorial : BattleSceneScript {
    public BattleSceneScript10Tutorial() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        BattleCharacter boss = GetCharacter(StatusName.Kamesennin_tutorial);
        BattleCharacter goku = GetCharacter(StatusName.Goku);
        yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
        yield return ShowMessage(boss, "stage10_tutorial", "event_b003_01");
        yield return ShowMessage(goku, "stage10_tutorial", "event_b003_02");
        boss.StatusData.Base.StrongPointType = StrongPointType.Speed;
        // AttackHit is set once and not cleared, so it holds for all three attacks below.
        goku.AttackHit = true;
        goku.FixedDamage = 10;
        yield return StartActionAndWait(goku, BattleActionType.Attack, boss, (ItemData)null, true);
        yield return Wait(0.5f);
        yield return ShowMessage(goku, "stage10_tutorial", "event_b003_03");
        yield return ShowMessage(boss, "stage10_tutorial", "event_b003_04");
        yield return DrawSpriteAndWait(boss, "sprites/battle/effect/effect_aura");
        // Unlike ShowMessage, this notice fetches its text directly from TextResources under
        // "battle/stage10_tutorial" and shows it for 1f.
        ShowNotice(Cydetec.TextResources.GetString("battle/stage10_tutorial", "event_b003_05"), 1f);
        yield return Wait(0.5f);
        yield return ShowMessage(boss, "stage10_tutorial", "event_b003_06");
        yield return ShowMessage(goku, "stage10_tutorial", "event_b003_07");
        boss.StatusData.Base.StrongPointType = StrongPointType.Technic;
        goku.FixedDamage = 100;
        yield return StartActionAndWait(goku, BattleActionType.Attack, boss, (ItemData)null, true);
        yield return Wait(0.5f);
        yield return ShowMessage(boss, "stage10_tutorial", "event_b003_08");
        yield return ShowMessage(goku, "stage10_tutorial", "event_b003_09");
        yield return ShowMessage(boss, "stage10_tutorial", "event_b003_10");
        yield return ShowMessage(boss, "stage10_tutorial", "event_b003_11");
        boss.StatusData.Base.StrongPointType = StrongPointType.Technic;
        goku.FixedDamage = 100;
        yield return StartActionAndWait(goku, BattleActionType.Attack, boss, (ItemData)null, true);
        yield return Wait(0.5f);
        yield return ShowMessage(boss, "stage10_tutorial", "event_b003_12");
        yield return Wait(0.5f);
        ExitBattleNoResult();
        yield break;
    }
    protected override System.Collections.IEnumerator StartTurn() {
        yield break;
    }
    protected override System.Collections.IEnumerator StartChara(BattleCharacter chara) {
        yield break;
    }
    protected override System.Collections.IEnumerator EndChara(BattleCharacter chara) {
        yield break;
    }
    protected override System.Collections.IEnumerator EndBattle(bool win) {
        yield break;
    }
    /// <summary>
    /// Only this script in the set overrides StartContinuousEnemy, and it leaves it empty.
    /// </summary>
    protected override System.Collections.IEnumerator StartContinuousEnemy() {
        yield break;
    }
}
