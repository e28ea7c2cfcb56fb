/// <summary>
/// Scripts two transformations of the Rr_murasaki boss. At battle start it speaks, vanishes in
/// smoke and is replaced with Rr_murasaki_01, which is given fixed damage 10 and speaks again. The
/// first time an action ends while ExistTarget reports Rr_murasaki_01, the boss speaks and every
/// live party member in PlayerCharaList answers with a line chosen by StatusName. It then turns
/// back into Rr_murasaki with the same smoke-and-swap steps and speaks a final line. Two flags keep
/// each scene to a single run.
/// </summary>
public class BattleSceneScript15Rr_murasaki_01 : BattleSceneScript {
    private bool event1501_1;
    private bool event1501_2;
    public BattleSceneScript15Rr_murasaki_01() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        if (!event1501_1) {
            event1501_1 = true;
            BattleCharacter boss = GetCharacter(StatusName.Rr_murasaki);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(boss, "stage15_rr_murasaki_01", "event_1501_01");
            // The smoke is drawn at the boss's current X, Y and Z, which are read through the
            // CydetecBehaviour cast.
            DrawSprite(((Cydetec.CydetecBehaviour)boss).X, ((Cydetec.CydetecBehaviour)boss).Y, ((Cydetec.CydetecBehaviour)boss).Z, "sprites/battle/effect/effect_smoke", new System.Action<UISprite>((UISprite s) => {
                return;
            } ), 1);
            yield return Wait(0.2f);
            ChangeCharacter(boss, StatusName.Rr_murasaki_01, true);
            yield return Wait(0.2f);
            // After the swap, the reference is looked up again under the new StatusName, so the
            // next lines act on the character that is now in the battle.
            boss = GetCharacter(StatusName.Rr_murasaki_01);
            // FixedDamage 10 is set on Rr_murasaki_01 and is not reset anywhere in this script.
            boss.FixedDamage = 10;
            yield return ShowMessage(boss, "stage15_rr_murasaki_01", "event_1501_02");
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
        if (!event1501_2 && ExistTarget(StatusName.Rr_murasaki_01)) {
            event1501_2 = true;
            BattleCharacter boss = GetCharacter(StatusName.Rr_murasaki_01);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(boss, "stage15_rr_murasaki_01", "event_1501_03");
            // Lines follow PlayerCharaList order; for example, if Goku comes before Kuririn in the
            // list and both are live, Goku speaks first, then Kuririn. Members who are not live,
            // and names without a case, are skipped by continue.
            foreach (BattleCharacter player in Screen.Script.PlayerCharaList) {
                if (player.IsLive()) {
                    switch (player.StatusName) {
                    case StatusName.Goku:
                        yield return ShowMessage(player, "stage15_rr_murasaki_01", "event_1501_03_goku");
                        continue;
                    case StatusName.Bulma:
                        yield return ShowMessage(player, "stage15_rr_murasaki_01", "event_1501_03_bulma");
                        continue;
                    case StatusName.Kamesennin:
                        yield return ShowMessage(player, "stage15_rr_murasaki_01", "event_1501_03_kamesennin");
                        continue;
                    case StatusName.Yamcha:
                        yield return ShowMessage(player, "stage15_rr_murasaki_01", "event_1501_03_yamcha");
                        continue;
                    case StatusName.Kuririn:
                        yield return ShowMessage(player, "stage15_rr_murasaki_01", "event_1501_03_kuririn");
                        continue;
                    case StatusName.Tenshinhan:
                        yield return ShowMessage(player, "stage15_rr_murasaki_01", "event_1501_03_tenshinhan");
                        continue;
                    case StatusName.Chaozu:
                        yield return ShowMessage(player, "stage15_rr_murasaki_01", "event_1501_03_chaozu");
                        continue;
                    case StatusName.Yajirobe:
                        yield return ShowMessage(player, "stage15_rr_murasaki_01", "event_1501_03_yajirobe");
                        continue;
                    default:
                        continue;
                    }
                }
            }
            yield return ShowMessage(boss, "stage15_rr_murasaki_01", "event_1501_04");
            DrawSprite(((Cydetec.CydetecBehaviour)boss).X, ((Cydetec.CydetecBehaviour)boss).Y, ((Cydetec.CydetecBehaviour)boss).Z, "sprites/battle/effect/effect_smoke", new System.Action<UISprite>((UISprite s) => {
                return;
            } ), 1);
            yield return Wait(0.2f);
            ChangeCharacter(boss, StatusName.Rr_murasaki, true);
            yield return Wait(0.2f);
            // As at battle start, the boss is fetched again under its restored StatusName before
            // its last line.
            boss = GetCharacter(StatusName.Rr_murasaki);
            yield return ShowMessage(boss, "stage15_rr_murasaki_01", "event_1501_05");
        }
        yield break;
    }
    protected override System.Collections.IEnumerator EndBattle(bool win) {
        yield break;
    }
}
