/// <summary>
/// Scripts the first Rr_buyon battle. The battle ends without a result at the start of any turn
/// after 3. One reaction scene plays the first time a player character ends its action while
/// ExistTarget reports Rr_buyon. The reaction opens with a line chosen by the acting character's
/// StatusName, and then the boss and Rr_white speak.
/// </summary>
public class BattleSceneScript15Rr_buyon_01 : BattleSceneScript {
    private bool event1502;
    public BattleSceneScript15Rr_buyon_01() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        yield break;
    }
    protected override System.Collections.IEnumerator StartTurn() {
        // Turn > 3 first holds at the start of turn 4, so the exit happens then, after a Wait(1f).
        if (Turn > 3) {
            yield return Wait(1f);
            ExitBattleNoResult();
        }
        yield break;
    }
    protected override System.Collections.IEnumerator StartChara(BattleCharacter chara) {
        yield break;
    }
    protected override System.Collections.IEnumerator EndChara(BattleCharacter chara) {
        // chara.Kind must be Player, so the end of an enemy's action never triggers this scene.
        if (!event1502 && ExistTarget(StatusName.Rr_buyon) && chara.Kind == BattleCharacterKind.Player) {
            event1502 = true;
            BattleCharacter boss = GetCharacter(StatusName.Rr_buyon);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            // Eight StatusName values have a line. Any other player character gets no line here,
            // but the two lines after the switch still play.
            switch (chara.StatusName) {
            case StatusName.Goku:
                yield return ShowMessage(chara, "stage15_rr_buyon_01", "event_1502_goku");
                break;
            case StatusName.Bulma:
                yield return ShowMessage(chara, "stage15_rr_buyon_01", "event_1502_bulma");
                break;
            case StatusName.Kamesennin:
                yield return ShowMessage(chara, "stage15_rr_buyon_01", "event_1502_kamesennin");
                break;
            case StatusName.Yamcha:
                yield return ShowMessage(chara, "stage15_rr_buyon_01", "event_1502_yamcha");
                break;
            case StatusName.Kuririn:
                yield return ShowMessage(chara, "stage15_rr_buyon_01", "event_1502_kuririn");
                break;
            case StatusName.Tenshinhan:
                yield return ShowMessage(chara, "stage15_rr_buyon_01", "event_1502_tenshinhan");
                break;
            case StatusName.Chaozu:
                yield return ShowMessage(chara, "stage15_rr_buyon_01", "event_1502_chaozu");
                break;
            case StatusName.Yajirobe:
                yield return ShowMessage(chara, "stage15_rr_buyon_01", "event_1502_yajirobe");
                break;
            }
            yield return ShowMessage(boss, "stage15_rr_buyon_01", "event_1502_02");
            yield return ShowMessage(CharacterName.Rr_white, "stage15_rr_buyon_01", "event_1502_03");
        }
        yield break;
    }
    protected override System.Collections.IEnumerator EndBattle(bool win) {
        yield break;
    }
}
