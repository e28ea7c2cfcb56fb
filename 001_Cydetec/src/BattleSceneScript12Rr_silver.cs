/// <summary>
/// Plays a once-only anger scene for Rr_silver. When it starts its action while live at or below
/// half its HpMax, it speaks, shows an aura, switches to sprite pattern "1" and gains Anger.
/// </summary>
public class BattleSceneScript12Rr_silver : BattleSceneScript {
    private bool event1201;
    public BattleSceneScript12Rr_silver() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        yield break;
    }
    protected override System.Collections.IEnumerator StartTurn() {
        yield break;
    }
    protected override System.Collections.IEnumerator StartChara(BattleCharacter chara) {
        if (!event1201 && chara.StatusName == StatusName.Rr_silver && chara.IsLive() && chara.Hp <= chara.HpMax / 2) {
            // The flag is set before any message. With HpMax 500 the scene triggers at Hp 250 or
            // lower.
            event1201 = true;
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(chara, "stage12_rr_silver", "event_1201_01");
            yield return DrawSpriteAndWait(chara, "sprites/battle/effect/effect_aura");
            chara.Handle.ChangePattern("1");
            chara.AddCondition(Screen, ConditionId.Anger, 0);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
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
