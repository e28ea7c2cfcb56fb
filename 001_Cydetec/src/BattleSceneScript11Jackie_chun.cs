/// <summary>
/// Ends the Jackie_chun battle with a scene once the boss is no longer live and Goku is present and
/// active. EndChara checks this after any character's action. The scene is four lines of dialogue,
/// Goku jumping onto the boss's current X, Y and Z over 0.8f, a 0.5f fade-out and an exit with no
/// result.
/// </summary>
public class BattleSceneScript11Jackie_chun : BattleSceneScript {
    public BattleSceneScript11Jackie_chun() {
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
        BattleCharacter boss = GetCharacter(StatusName.Jackie_chun);
        if (!boss.IsLive() && ExistAndActiveCharacter(StatusName.Goku)) {
            BattleCharacter goku = GetCharacter(StatusName.Goku);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(boss, "stage11_jackie_chun", "event_1104_01");
            yield return ShowMessage(goku, "stage11_jackie_chun", "event_1104_02");
            yield return ShowMessage(boss, "stage11_jackie_chun", "event_1104_03");
            yield return ShowMessage(goku, "stage11_jackie_chun", "event_1104_04");
            goku.SetSprite(BattleActionType.Jump, null);
            // The boss is cast to CydetecBehaviour to read its current position rather than a
            // start position.
            yield return JumpToChara(goku, ((Cydetec.CydetecBehaviour)boss).X, ((Cydetec.CydetecBehaviour)boss).Y, ((Cydetec.CydetecBehaviour)boss).Z, 0.8f, false, 0f);
            FadeOut(0.5f, null);
            yield return Wait(1f);
            ExitBattleNoResult();
        }
        yield break;
    }
    protected override System.Collections.IEnumerator EndBattle(bool win) {
        yield break;
    }
}
