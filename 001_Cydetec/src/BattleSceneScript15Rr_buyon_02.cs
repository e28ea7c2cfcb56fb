/// <summary>
/// Plays two opening lines once at the start of the second Rr_buyon battle. One comes from the
/// character with StatusName.Rr_buyon_01; the other is passed StatusName.None as its speaker
/// instead of a battle character.
/// </summary>
public class BattleSceneScript15Rr_buyon_02 : BattleSceneScript {
    private bool event1503;
    public BattleSceneScript15Rr_buyon_02() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        if (!event1503) {
            // event1503 is set before the lines, so a repeated StartBattle call on this instance
            // skips them.
            event1503 = true;
            BattleCharacter boss = GetCharacter(StatusName.Rr_buyon_01);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(boss, "stage15_rr_buyon_02", "event_1503_01");
            yield return ShowMessage(StatusName.None, "stage15_rr_buyon_02", "event_1503_02");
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
