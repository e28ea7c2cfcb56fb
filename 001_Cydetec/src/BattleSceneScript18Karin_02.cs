/*
 * Keeps the same stage18 win bookkeeping as the first Karin script, without dialogue. win becomes
 * true at battle start. It is reset to false on escape, or when StartTurn reaches turn 4 and exits
 * the battle.
 */
using Cydetec;
using System.Collections;

/// <summary>
/// バトルシーンスクリプト18_3：カリン
/// </summary>
public class BattleSceneScript18Karin_02 : BattleSceneScript
{
    protected override IEnumerator StartBattle()
    {
      if (Variables.Instance.stage18 != null)
        Variables.Instance.stage18.win = true; 
      yield break;
    }

    protected override IEnumerator StartTurn()
    {
      // Turn > 3 is first true on turn 4.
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
