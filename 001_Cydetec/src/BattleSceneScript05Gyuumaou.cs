/// <summary>
/// Plays one of two opening scenes in the Gyuumaou battle, then ends the battle without a result at
/// the start of turn 5. Both StartBattle branches set both flags, so at most one scene plays. With
/// Goku present, Goku speaks and lands a scripted attack with fixed damage 1, followed by a line
/// from Uron. Otherwise, if Kamesennin is present, a three-line exchange with the boss plays.
/// </summary>
public class BattleSceneScript05Gyuumaou : BattleSceneScript {
    private bool event501;
    private bool event502;
    public BattleSceneScript05Gyuumaou() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        if (!event501 && ExistCharacter(StatusName.Goku)) {
            event501 = true;
            event502 = true;
            BattleCharacter boss = GetCharacter(StatusName.Gyuumaou);
            BattleCharacter player = GetCharacter(StatusName.Goku);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(player, "stage05_gyuumaou_boss", "event_501_01");
            // FixedDamage is 1 only for this scripted attack and is set to -1 once it finishes.
            player.FixedDamage = 1;
            yield return StartActionAndWait(player, BattleActionType.Attack, boss, (ItemData)null, true);
            player.FixedDamage = -1;
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(CharacterName.Uron, "stage05_gyuumaou_boss", "event_501_02");
        }
        if (!event502 && ExistCharacter(StatusName.Kamesennin)) {
            event501 = true;
            event502 = true;
            BattleCharacter boss = GetCharacter(StatusName.Gyuumaou);
            BattleCharacter player = GetCharacter(StatusName.Kamesennin);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(player, "stage05_gyuumaou_boss", "event_502_01");
            yield return ShowMessage(boss, "stage05_gyuumaou_boss", "event_502_02");
            yield return ShowMessage(player, "stage05_gyuumaou_boss", "event_502_03");
        }
        yield break;
    }
    protected override System.Collections.IEnumerator StartTurn() {
        // Turns 1 to 4 are played; the exit follows a Wait(1f) at the start of turn 5.
        if (Turn == 5) {
            yield return Wait(1f);
            ExitBattleNoResult();
        }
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
}
