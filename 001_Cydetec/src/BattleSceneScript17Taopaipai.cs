/*
 * Scripts a battle that is built to close through a cutscene. StartBattle plays one intro chosen
 * by the party: the checks run in the order Tenshinhan, Chaozu, Kamesennin, and only the first
 * match plays. EndTaopaipaiEvent is requested from StartTurn once Turn passes 3, and from EndChara
 * once the boss is no longer alive. eventEnd lets only the first request play it, and it leaves
 * the battle with ExitBattleNoResult after a fade.
 */
using Cydetec;
using System.Collections;
using UnityEngine;

/// <summary>
/// バトルシーンスクリプト17_2：タオパイパイ
/// </summary>
public class BattleSceneScript17Taopaipai : BattleSceneScript
{
    // イベントフラグ
    private bool event1702;
    /// <summary>
    /// Guards EndTaopaipaiEvent so the ending runs once, even though both StartTurn and EndChara
    /// keep requesting it.
    /// </summary>
    private bool eventEnd;

    protected override IEnumerator StartBattle()
    {
        // イベントチェック
        if (!event1702)
        {
            BattleCharacter boss = GetCharacter(StatusName.Taopaipai);
            if (ExistCharacter(Cydetec.StatusName.Tenshinhan))
            {
              BattleCharacter tenshinhan = GetCharacter(StatusName.Tenshinhan);

              yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
              yield return ShowMessage(boss, "stage17_taopaipai", "event_1702_01");
              yield return ShowMessage(tenshinhan, "stage17_taopaipai", "event_1702_02");

            } else if (ExistCharacter(Cydetec.StatusName.Chaozu)) {
              BattleCharacter chaozu = GetCharacter(StatusName.Chaozu);

              yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
              yield return ShowMessage(boss, "stage17_taopaipai", "event_1703_01");
              yield return ShowMessage(chaozu, "stage17_taopaipai", "event_1703_02");
              yield return ShowMessage(boss, "stage17_taopaipai", "event_1703_03");

              yield return ShowMessage(chaozu, "stage17_taopaipai", "event_1703_04");
              chaozu.AddCondition(Screen, ConditionId.Bind, 3);
              yield return Wait(0.5f);
            } else if (ExistCharacter(Cydetec.StatusName.Kamesennin)) {
              BattleCharacter kamesennin = GetCharacter(StatusName.Kamesennin);

              yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
              yield return ShowMessage(kamesennin, "stage17_taopaipai", "event_1704_01");
              // The flag is set only around this scripted attack on the boss and is cleared right
              // after, confining it to the cutscene.
              kamesennin.NotAttackHit = true;
              yield return StartActionAndWait(kamesennin, BattleActionType.Attack, boss, null, true);
              kamesennin.NotAttackHit = false;

              yield return ShowMessage(boss, "stage17_taopaipai", "event_1704_02");

              // The boss's damage is fixed to half of the Kamesennin character's current Hp, so Hp
              // 120 gives 60, and its hit is forced. FixedDamage returns to -1 and AttackHit to
              // false once the action finishes.
              boss.FixedDamage = kamesennin.Hp / 2;
              boss.AttackHit = true;
              yield return StartActionAndWait(boss, BattleActionType.Attack, kamesennin, null, true);
              boss.FixedDamage = -1;
              boss.AttackHit = false;

              yield return ShowMessage(boss, "stage17_taopaipai", "event_1704_03");
            }
        }
        event1702 = true;
    }

    protected override IEnumerator StartTurn()
    {
        // This first holds when Turn reaches 4. Later turns call again, but eventEnd makes those
        // calls return at once.
        if (Turn > 3)
        {
            yield return EndTaopaipaiEvent();
        }  
    }

    protected override IEnumerator StartChara(BattleCharacter chara)
    {
        yield break;
    }

    protected override IEnumerator EndChara(BattleCharacter chara)
    {
        // Checked after each character acts, so the ending can start as soon as the boss dies,
        // before turn 4.
        var boss = GetCharacter(Cydetec.StatusName.Taopaipai);
        if (!boss.IsLive())
        {
            yield return EndTaopaipaiEvent();
        }
    }

    protected override IEnumerator EndBattle(bool win)
    {
        yield break;
    }

    protected IEnumerator EndTaopaipaiEvent()
    {
      if (eventEnd) yield break;
      // The flag is set before any yield, so a second request arriving while this cutscene is
      // still playing also returns immediately.
      eventEnd = true;

      var boss = GetCharacter(Cydetec.StatusName.Taopaipai);

      // With an active Goku character, the ending adds a scripted exchange and a forced
      // Kamehameha_max. Otherwise the boss uses Taopaipai_dodonpa with no target argument. Both
      // paths end with the same fade and exit.
      if (ExistAndActiveCharacter(Cydetec.StatusName.Goku))
      {
        var goku = GetCharacter(Cydetec.StatusName.Goku);

        yield return Wait(BattleScriptBase.DefaultWaitTime_Message);

        yield return ShowMessage(goku, "stage17_taopaipai", "event_1705_01");
        goku.AttackHit = true;
        yield return StartActionAndWait(goku, BattleActionType.Kamehameha_max, boss, ItemData.Get(SkillName.Kamehameha_max), true);
        goku.AttackHit = false;

        yield return Wait(2.0f);

        yield return ShowMessage(boss, "stage17_taopaipai", "event_1705_02");
        yield return ShowMessage(goku, "stage17_taopaipai", "event_1705_03");
        yield return ShowMessage(boss, "stage17_taopaipai", "event_1705_04");

        yield return StartActionAndWait(boss, BattleActionType.Taopaipai_dodonpa, goku, ItemData.Get(SkillName.Taopaipai_dodonpa), false);
        yield return Wait(0.5f);
        FadeOut(0.5f);
        yield return Wait(1f);
        ExitBattleNoResult();
      }
      else
      {
        yield return ShowMessage(boss, "stage17_taopaipai", "event_1706_01");
        yield return StartActionAndWait(boss, BattleActionType.Taopaipai_dodonpa, ItemData.Get(SkillName.Taopaipai_dodonpa), false);
        yield return Wait(0.5f);
        FadeOut(0.5f);
        yield return Wait(1f);
        ExitBattleNoResult();
      }
    }
}
