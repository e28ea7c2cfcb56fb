/// <summary>
/// Adds two one-shot scripted events to a battle. When Budoukai_puteranodon_01 or Mohikan_01 starts
/// its action at or below half its HpMax, it speaks, shows an aura effect, switches to sprite
/// pattern "1" and gains the Anger condition. After each character's action, EndChara checks
/// whether Budoukai_puteranodon_01 is no longer live. The first time it isn't, that character is
/// replaced with Mohikan_01, which jumps to the fallen character's start position and speaks. The
/// three bool fields are the once-only flags for these events and last for the life of the script
/// instance.
/// </summary>
public class BattleSceneScript03Budoukai_puteranodon_01 : BattleSceneScript {
    private bool event0;
    private bool event1;
    private bool event2;
    public BattleSceneScript03Budoukai_puteranodon_01() {
    }
    protected override System.Collections.IEnumerator StartBattle() {
        yield break;
    }
    protected override System.Collections.IEnumerator StartTurn() {
        yield break;
    }
    protected override System.Collections.IEnumerator StartChara(BattleCharacter chara) {
        // event0 and event2 are separate flags, so each of the two characters gets its own anger
        // scene. With HpMax 300 the threshold is 150, so the scene triggers from Hp 150 down.
        if (!event0 && chara.StatusName == StatusName.Budoukai_puteranodon_01 && chara.IsLive() && chara.Hp <= chara.HpMax / 2) {
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(chara, "stage03_field01_boss", "puteranodon_anger_01");
            event0 = true;
            yield return DrawSpriteAndWait(chara, "sprites/battle/effect/effect_aura");
            chara.Handle.ChangePattern("1");
            chara.AddCondition(Screen, ConditionId.Anger, 0);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
        }
        if (!event2 && chara.StatusName == StatusName.Mohikan_01 && chara.IsLive() && chara.Hp <= chara.HpMax / 2) {
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(chara, "stage03_field01_boss", "mohikan_anger_01");
            event2 = true;
            yield return DrawSpriteAndWait(chara, "sprites/battle/effect/effect_aura");
            chara.Handle.ChangePattern("1");
            chara.AddCondition(Screen, ConditionId.Anger, 0);
            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
        }
        yield break;
    }
    protected override System.Collections.IEnumerator EndChara(BattleCharacter chara) {
        if (!event1) {
            BattleCharacter target = GetCharacter(StatusName.Budoukai_puteranodon_01);
            if (!target.IsLive()) {
                yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
                // ChangeCharacter is called with false as its third argument, and the jump below
                // runs only if it returned a character.
                BattleCharacter inChara = ChangeCharacter(target, StatusName.Mohikan_01, false);
                if (inChara != null) {
                    yield return JumpToChara(inChara, target.StartPosition.x, target.StartPosition.y, target.StartPosition.z, 0.2f, true, 0f);
                }
                yield return ShowMessage(inChara, "stage03_field01_boss", "mohikan_start_01");
                event1 = true;
                yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            }
        }
        yield break;
    }
    protected override System.Collections.IEnumerator EndBattle(bool win) {
        yield break;
    }
}
