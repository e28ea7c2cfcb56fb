/// <summary>
/// Scripts a boss battle against Yamucha_boss with three once-only events, each guarded by its own
/// flag. At battle start, if Yamcha is in the party, a dialogue plays in which a Puar sprite
/// appears and disappears behind smoke drawn at fixed screen coordinates. When the boss starts its
/// action at or below half HP while Yamcha is present and active, it speaks, shows an aura and
/// switches to sprite pattern "1". When Bulma ends an Attack action with the boss as a target and
/// both still live, the boss is made Groggy.
/// </summary>
public class BattleSceneScript04Yamucha_boss : BattleSceneScript {
    private bool event401;
    private bool event402;
    private bool event404;
    public BattleSceneScript04Yamucha_boss() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        if (!event401 && ExistCharacter(StatusName.Yamcha)) {
            event401 = true;
            BattleCharacter boss = GetCharacter(StatusName.Yamucha_boss);
            BattleCharacter player = GetCharacter(StatusName.Yamcha);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(player, "stage04_yamcha_boss", "event_401_01");
            yield return ShowMessage(boss, "stage04_yamcha_boss", "event_401_02");
            // The smoke uses z 310 and the Puar sprite uses z 300, at the same x and y. The
            // callbacks passed to DrawSprite here do nothing.
            DrawSprite(285f, 415f, 310f, "sprites/battle/effect/effect_smoke", new System.Action<UISprite>((UISprite s) => {
                return;
            } ), 1);
            yield return Wait(0.2f);
            UISprite puar = DrawSprite(285f, 415f, 300f, "sprites/field_chara/f_puar/f_puar_right", new System.Action<UISprite>((UISprite s) => {
                return;
            } ), 0);
            yield return Wait(0.2f);
            yield return ShowMessage(CharacterName.Puar, "stage04_yamcha_boss", "event_401_03");
            DrawSprite(285f, 415f, 310f, "sprites/battle/effect/effect_smoke", new System.Action<UISprite>((UISprite s) => {
                return;
            } ), 1);
            yield return Wait(0.2f);
            // The Puar sprite reference kept from its DrawSprite call lets it be removed after the
            // second smoke puff.
            puar.RemoveSelf();
            yield return Wait(0.2f);
        }
        yield break;
    }
    protected override System.Collections.IEnumerator StartTurn() {
        yield break;
    }
    protected override System.Collections.IEnumerator StartChara(BattleCharacter chara) {
        if (!event402 && ExistAndActiveCharacter(StatusName.Yamcha) && chara.StatusName == StatusName.Yamucha_boss && chara.IsLive() && chara.Hp <= chara.HpMax / 2) {
            BattleCharacter player = GetCharacter(StatusName.Yamcha);
            event402 = true;
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(chara, "stage04_yamcha_boss", "event_402_01");
            yield return ShowMessage(player, "stage04_yamcha_boss", "event_402_02");
            yield return ShowMessage(chara, "stage04_yamcha_boss", "event_402_03");
            yield return DrawSpriteAndWait(chara, "sprites/battle/effect/effect_aura");
            // Unlike the other half-HP scenes in these scripts, no Anger condition is added here.
            chara.Handle.ChangePattern("1");
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
        }
        yield break;
    }
    protected override System.Collections.IEnumerator EndChara(BattleCharacter chara) {
        if (!event404 && ExistCharacter(StatusName.Bulma)) {
            BattleCharacter boss = GetCharacter(StatusName.Yamucha_boss);
            if (chara.StatusName == StatusName.Bulma && chara.IsLive() && boss.IsLive() && ActionType == BattleActionType.Attack && ExistTarget(StatusName.Yamucha_boss)) {
                event404 = true;
                yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
                yield return ShowMessage(chara, "stage04_yamcha_boss", "event_404_01");
                yield return ShowMessage(boss, "stage04_yamcha_boss", "event_404_02");
                // Groggy is added with the value 3, and the boss sprite is set to its Wait pose
                // with a null second argument.
                boss.AddCondition(Screen, ConditionId.Groggy, 3);
                boss.SetSprite(BattleActionType.Wait, null);
                yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            }
        }
        yield break;
    }
    protected override System.Collections.IEnumerator EndBattle(bool win) {
        yield break;
    }
}
