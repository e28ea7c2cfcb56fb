/// <summary>
/// Shows a single opening line from Soba_boss at the start of the first turn; every other hook is
/// left empty.
/// </summary>
public class BattleSceneScript08Soba_boss : BattleSceneScript {
    private bool event801;
    public BattleSceneScript08Soba_boss() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        yield break;
    }
    protected override System.Collections.IEnumerator StartTurn() {
        if (!event801) {
            // event801 is set on the first StartTurn call, so every later turn skips this block.
            event801 = true;
            BattleCharacter boss = GetCharacter(StatusName.Soba_boss);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(boss, "stage08_soba_boss", "event_801_01");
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
