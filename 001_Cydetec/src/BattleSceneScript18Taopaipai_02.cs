/*
 * Plays a short boss line once at battle start and a defeat sequence from EndChara once the boss
 * is no longer alive. With an active Goku character, the sequence adds dialogue, a scripted bomb
 * on that character and its answering attack. Without one, it goes straight to the effect sprite
 * and the Taopaipai_02_dead action. event1806 stops the sequence from repeating on later EndChara
 * calls.
 */
using Cydetec;
using System.Collections;
using UnityEngine;

/// <summary>
/// バトルシーンスクリプト18_2：タオパイパイ
/// </summary>
public class BattleSceneScript18Taopaipai_02 : BattleSceneScript
{
    // イベントフラグ
    private bool event1804;
    private bool event1806;

    protected override IEnumerator StartBattle()
    {
        // イベントチェック
        if (!event1804)
        {
            BattleCharacter boss = GetCharacter(Cydetec.StatusName.Taopaipai_02);

            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(boss, "stage18_taopaipai_02", "event_1804_01");
        }
        event1804 = true;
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
      var boss = GetCharacter(Cydetec.StatusName.Taopaipai_02);
      if (!event1806 && !boss.IsLive())
      {
        if (ExistAndActiveCharacter(Cydetec.StatusName.Goku))
        {
          var goku = GetCharacter(StatusName.Goku);

          yield return Wait(BattleScriptBase.DefaultWaitTime_Message);

          yield return ShowMessage(goku, "stage18_taopaipai_02", "event_1806_01");
          yield return ShowMessage(boss, "stage18_taopaipai_02", "event_1806_02");
          yield return ShowMessage(goku, "stage18_taopaipai_02", "event_1806_03");
          yield return ShowMessage(boss, "stage18_taopaipai_02", "event_1806_04");

          // NotDefenceHit is set on the target only while the bomb resolves, and is cleared before
          // the counterattack.
          goku.NotDefenceHit = true;
          yield return StartActionAndWait(boss, BattleActionType.Taopaipai_02_bomb_02, goku, ItemData.Get(SkillName.Taopaipai_02_bomb_02), true);
          goku.NotDefenceHit = false;
          yield return StartActionAndWait(goku, BattleActionType.Attack, boss, null, true);

          DrawSprite(boss, "sprites/battle/effect/effect_special_a", (s) => { });
          // StartAction is not awaited and gets an empty callback, so the fixed Wait(0.5f) below
          // is what paces the end of the sequence.
          boss.StartAction(BattleActionType.Taopaipai_02_dead, goku, null, () => { });
          yield return Wait(0.5f);

          event1806 = true;
        }
        else
        {
          DrawSprite(boss, "sprites/battle/effect/effect_special_a", (s) => { });
          // Without that character, the dead action is aimed at the first entry of
          // PlayerCharaList.
          boss.StartAction(BattleActionType.Taopaipai_02_dead, PlayerCharaList[0], null, () => { });
          yield return Wait(0.5f);

          event1806 = true;
        }
      }
    }

    protected override IEnumerator EndBattle(bool win)
    {
      yield break;
    }
}
