/// <summary>
/// Moves Giran to position 0 of the character order at the first turn start, if Giran exists and is
/// live.
/// </summary>
public class BattleSceneScript11Giran : BattleSceneScript {
    private bool event1101;
    public BattleSceneScript11Giran() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        yield break;
    }
    protected override System.Collections.IEnumerator StartTurn() {
        if (!event1101) {
            // The flag is set before the lookup, so the move is tried only once, even when Giran
            // is missing or not live at that moment.
            event1101 = true;
            BattleCharacter target = GetCharacter(StatusName.Giran);
            if (target != null && target.IsLive()) {
                ChangeCharacterOrder(target, 0);
            }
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
