/*
 * Records the shared stage18 result in Variables.Instance and plays a one-time intro. StartBattle
 * marks stage18.win true up front, then plays dialogue for the Kamesennin character or, failing
 * that, for the Yamcha character with a scripted attack. The mark is turned back to false if the
 * party escapes, or if StartTurn sees Turn pass 3, which also exits the battle.
 */
using Cydetec;
using System.Collections;

/// <summary>
/// バトルシーンスクリプト18_1：カリン
/// </summary>
public class BattleSceneScript18Karin : BattleSceneScript
{
    // イベントフラグ
    private bool event1801;

    protected override IEnumerator StartBattle()
    {
        // イベントチェック
        if (!event1801)
        {
          // stage18 can be null, so each write to it is guarded. When it is null, the battle runs
          // without recording a result.
          if (Variables.Instance.stage18 != null)
            Variables.Instance.stage18.win = true; 

          BattleCharacter boss = GetCharacter(StatusName.Karin);
          // Falls back to StatusName.Karin_01 when the encounter holds that character instead of
          // StatusName.Karin.
          if (boss == null)
            boss = GetCharacter(StatusName.Karin_01);

          if (ExistCharacter(Cydetec.StatusName.Kamesennin))
          {
            BattleCharacter kamesennin = GetCharacter(StatusName.Kamesennin);

            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);

            yield return ShowMessage(kamesennin, "stage18_karin", "event_1801_01");
            yield return ShowMessage(boss, "stage18_karin", "event_1801_02");
            yield return ShowMessage(kamesennin, "stage18_karin", "event_1801_03");
          }
          else if (ExistCharacter(Cydetec.StatusName.Yamcha))
          {
            BattleCharacter yamcha = GetCharacter(StatusName.Yamcha);

            yield return Wait(BattleScriptBase.DefaultWaitTime_Message);
            yield return ShowMessage(yamcha, "stage18_karin", "event_1802_01");
            yield return ShowMessage(boss, "stage18_karin", "event_1802_02");
            yield return ShowMessage(yamcha, "stage18_karin", "event_1802_03");

            yamcha.NotAttackHit = true;
            yield return StartActionAndWait(yamcha, BattleActionType.Attack, boss, null, true);
            yamcha.NotAttackHit = false;

            yield return ShowMessage(yamcha, "stage18_karin", "event_1802_04");
            yield return ShowMessage(boss, "stage18_karin", "event_1802_05");
            yield return ShowMessage(yamcha, "stage18_karin", "event_1802_06");
          }
        }
        event1801 = true;
    }

    protected override IEnumerator StartTurn()
    {
        // Reaching turn 4 counts as not winning. win is cleared before ExitBattle(true), so the
        // recorded result is false even though ExitBattle receives true.
        if (Turn > 3)
        {
          if (Variables.Instance.stage18 != null)
            Variables.Instance.stage18.win = false;

          ExitBattle(true);
        }
        yield break;
    }

    protected override IEnumerator StartChara(BattleCharacter chara)
    {
        yield break;
    }

    protected override IEnumerator EndChara(BattleCharacter chara)
    {
        yield break;
    }

    protected override IEnumerator EndBattle(bool win)
    {
        yield break;
    }

    protected override IEnumerator EscapeBattle()
    {
      if (Variables.Instance.stage18 != null)
        Variables.Instance.stage18.win = false;

      yield break;
    }
}
