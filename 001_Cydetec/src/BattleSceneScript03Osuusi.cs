/// <summary>
/// Plays scripted dialogue in a battle against Osuusi and ends the battle on the third turn. At the
/// start of turn 1, if Goku is present, Osuusi and Goku trade five lines. Osuusi's own action on
/// turns 1, 2 and 3 each opens with a line keyed to the turn. On turn 3 the battle is then ended
/// with ExitBattle(true).
/// </summary>
public class BattleSceneScript03Osuusi : BattleSceneScript {
    public BattleSceneScript03Osuusi() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        yield break;
    }
    protected override System.Collections.IEnumerator StartTurn() {
        if (Turn == 1 && ExistCharacter(StatusName.Goku)) {
            BattleCharacter goku = GetCharacter(StatusName.Goku);
            BattleCharacter osuusi = GetCharacter(StatusName.Osuusi);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(osuusi, "stage03_osuusi", "event_401_01");
            yield return ShowMessage(goku, "stage03_osuusi", "event_401_03");
            yield return ShowMessage(osuusi, "stage03_osuusi", "event_401_04");
            yield return ShowMessage(goku, "stage03_osuusi", "event_401_06");
            yield return ShowMessage(osuusi, "stage03_osuusi", "event_401_07");
        }
        yield break;
    }
    protected override System.Collections.IEnumerator StartChara(BattleCharacter chara) {
        // No once-only flag is kept here; each line is tied to the value of Turn, so turns after 3
        // show nothing.
        if (chara.StatusName == StatusName.Osuusi) {
            if (Turn == 1) {
                yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
                yield return ShowMessage(chara, "stage03_osuusi", "event_402_01");
            } else if (Turn == 2) {
                yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
                yield return ShowMessage(chara, "stage03_osuusi", "event_403_01");
            }
            if (Turn == 3) {
                yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
                yield return ShowMessage(chara, "stage03_osuusi", "event_404_01");
                // The exit comes only after the turn-3 line has been shown.
                ExitBattle(true);
            }
        }
        yield break;
    }
    protected override System.Collections.IEnumerator EndChara(BattleCharacter chara) {
        yield break;
    }
    protected override System.Collections.IEnumerator EndBattle(bool win) {
        yield break;
    }
}
