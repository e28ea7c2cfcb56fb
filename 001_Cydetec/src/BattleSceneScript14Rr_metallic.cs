/// <summary>
/// Plays at most one opening scene for the Rr_metallic battle, chosen by who is in the party. With
/// Kamesennin present, he flashes twice and lands a scripted attack with fixed damage 1, followed
/// by two lines. Otherwise, if both Tenshinhan and Chaozu are present, Tenshinhan does the same and
/// three lines follow.
/// </summary>
public class BattleSceneScript14Rr_metallic : BattleSceneScript {
    private bool event1401;
    private bool event1402;
    public BattleSceneScript14Rr_metallic() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        if (!event1401 && ExistCharacter(StatusName.Kamesennin)) {
            BattleCharacter boss = GetCharacter(StatusName.Rr_metallic);
            BattleCharacter player = GetCharacter(StatusName.Kamesennin);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return FlashCharacterAndWait(player, 2, null);
            player.FixedDamage = 1;
            yield return StartActionAndWait(player, BattleActionType.Attack, boss, (ItemData)null, true);
            player.FixedDamage = -1;
            yield return ShowMessage(boss, "stage14_rr_metallic", "event_1401_01");
            yield return ShowMessage(player, "stage14_rr_metallic", "event_1401_02");
        } else if (!event1402 && ExistCharacter(StatusName.Tenshinhan) && ExistCharacter(StatusName.Chaozu)) {
            BattleCharacter boss = GetCharacter(StatusName.Rr_metallic);
            BattleCharacter tenshinhan = GetCharacter(StatusName.Tenshinhan);
            BattleCharacter chaozu = GetCharacter(StatusName.Chaozu);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return FlashCharacterAndWait(tenshinhan, 2, null);
            // Fixed damage 1 lasts only for the scripted attack and is set to -1 once it ends.
            tenshinhan.FixedDamage = 1;
            yield return StartActionAndWait(tenshinhan, BattleActionType.Attack, boss, (ItemData)null, true);
            tenshinhan.FixedDamage = -1;
            yield return ShowMessage(boss, "stage14_rr_metallic", "event_1402_01");
            yield return ShowMessage(tenshinhan, "stage14_rr_metallic", "event_1402_02");
            yield return ShowMessage(chaozu, "stage14_rr_metallic", "event_1402_03");
        }
        // Both flags are set whether either branch ran or neither did, so any later StartBattle
        // call on this instance plays nothing.
        event1401 = true;
        event1402 = true;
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
