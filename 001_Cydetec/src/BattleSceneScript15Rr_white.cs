/// <summary>
/// Plays a once-only opening scene in the Rr_white battle when Goku is present. It consists of
/// three lines of dialogue, a scripted attack by the boss on Goku, and then two more lines.
/// </summary>
public class BattleSceneScript15Rr_white : BattleSceneScript {
    private bool event1504;
    public BattleSceneScript15Rr_white() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        if (!event1504 && ExistCharacter(StatusName.Goku)) {
            // The flag is set before any waiting, so this instance starts the scene only once.
            event1504 = true;
            BattleCharacter boss = GetCharacter(StatusName.Rr_white);
            BattleCharacter player = GetCharacter(StatusName.Goku);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(boss, "stage15_rr_white", "event_1504_01");
            yield return ShowMessage(player, "stage15_rr_white", "event_1504_02");
            yield return ShowMessage(boss, "stage15_rr_white", "event_1504_03");
            // The boss's FixedDamage of 1 and Goku's FixedCounter of true apply only to this one
            // action. Both are set back to -1 and false once it finishes.
            boss.FixedDamage = 1;
            player.FixedCounter = true;
            yield return StartActionAndWait(boss, BattleActionType.Attack, player, (ItemData)null, true);
            boss.FixedDamage = -1;
            player.FixedCounter = false;
            yield return ShowMessage(player, "stage15_rr_white", "event_1504_04");
            yield return ShowMessage(boss, "stage15_rr_white", "event_1504_05");
        }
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
}
