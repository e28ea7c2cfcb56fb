/// <summary>
/// Overrides every BattleSceneScript coroutine hook with an empty body, so the Tyrannosaur_02_boss
/// battle runs with no scripted events at all; each override only yields break and returns at once.
/// </summary>
public class BattleSceneScript06Tyrannosaur_02_boss : BattleSceneScript {
    public BattleSceneScript06Tyrannosaur_02_boss() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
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
