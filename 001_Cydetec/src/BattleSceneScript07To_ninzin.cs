/// <summary>
/// Shows a single opening line from the To_ninzin boss at the start of the first turn; every other
/// hook is left empty.
/// </summary>
public class BattleSceneScript07To_ninzin : BattleSceneScript {
    private bool event701;
    public BattleSceneScript07To_ninzin() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        yield break;
    }
    protected override System.Collections.IEnumerator StartTurn() {
        if (!event701) {
            // event701 is set on the first StartTurn call, so every later turn skips this block.
            event701 = true;
            BattleCharacter boss = GetCharacter(StatusName.To_ninzin);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(boss, "stage07_to_ninzin_boss", "event_701_01");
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
