/*
 * Drives a two-stage boss entirely from EndChara. Once Rr_black's Hp falls to half its HpMax or
 * lower, it speaks, a smoke effect plays and ChangeCharacter swaps in Rr_black_robo. When that
 * robo is no longer alive, an optional exchange with an active Goku character plays. Then the
 * death effect and action run, and ExitBattle(true) ends the battle. event2001 and event2002 keep
 * each stage to a single run.
 */
using Cydetec;
using System.Collections;

/// <summary>
/// バトルシーンスクリプト20_1：Rr黒
/// </summary>
public class BattleSceneScript20Rr_black : BattleSceneScript
{
    // イベントフラグ
    private bool event2001;
    private bool event2002;

    protected override IEnumerator StartBattle()
    {
        yield break;
    }

    protected override IEnumerator StartTurn()
    {
        yield break;
    }

    protected override IEnumerator StartChara(BattleCharacter chara)
    {
        yield break;
    }

    protected override IEnumerator EndChara(BattleCharacter chara)
    {
        if (!event2001 && ExistCharacter(Cydetec.StatusName.Rr_black))
        {
            BattleCharacter boss = GetCharacter(Cydetec.StatusName.Rr_black);

            // HPが半分以下になったらイベント終了
            if (boss.Hp <= boss.HpMax / 2)
            {
                // Set before the first yield, so an EndChara call arriving during the
                // transformation does not start it again.
                event2001 = true;
                yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
                yield return ShowMessage(boss, "stage20_rr_black", "event_2001_01");

                // 演出＆キャラクター変更
                DrawSprite(boss.X, boss.Y, boss.Z, "sprites/battle/effect/effect_smoke", (s) => { });
                yield return Wait(0.2f);
                ChangeCharacter(boss, StatusName.Rr_black_robo, true);
                yield return Wait(0.2f);

                // Looked up again by StatusName.Rr_black_robo, so the next line is spoken by the
                // swapped-in character.
                boss = GetCharacter(StatusName.Rr_black_robo);
                yield return ShowMessage(boss, "stage20_rr_black", "event_2001_02");
            }
        }

        var boss_r = GetCharacter(StatusName.Rr_black_robo);
        // Before the transformation no robo exists, so the second stage is skipped.
        if (boss_r == null)
          yield break;

        // HP 0でイベント
        if (!event2002 && !boss_r.IsLive())
        {
          if (ExistAndActiveCharacter(Cydetec.StatusName.Goku))
          {
            var goku = GetCharacter(StatusName.Goku);

            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);

            yield return ShowMessage(boss_r, "stage20_rr_black", "event_2002_01");
            goku.NotDefenceHit = true;
            yield return StartActionAndWait(boss_r, BattleActionType.Rr_black_robo_big_missile, goku, ItemData.Get(SkillName.Rr_black_robo_big_missile), true);
            goku.NotDefenceHit = false;
            yield return StartActionAndWait(goku, BattleActionType.Attack, boss_r, null, true);
            yield return ShowMessage(boss_r, "stage20_rr_black", "event_2002_02");
          }

          DrawSprite(boss_r, "sprites/battle/effect/effect_special_a", (s) => { });
          boss_r.StartAction(BattleActionType.Rr_black_robo_dead, PlayerCharaList[0], null, () => { });
          yield return Wait(0.5f);

          ExitBattle(true);
          event2002 = true;

        }
    }

    protected override IEnumerator EndBattle(bool win)
    {
      yield break;
    }
}
