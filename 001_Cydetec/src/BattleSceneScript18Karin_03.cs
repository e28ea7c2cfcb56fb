/*
 * Records stage18.win as true at battle start and clears it only on escape. Unlike the other two
 * Karin scripts it has no turn limit, so StartTurn neither ends the battle nor changes the result.
 */
using Cydetec;
using System.Collections;

/// <summary>
/// バトルシーンスクリプト18_3：カリン
/// </summary>
public class BattleSceneScript18Karin_03 : BattleSceneScript
{
    protected override IEnumerator StartBattle()
    {
      if (Variables.Instance.stage18 != null)
        Variables.Instance.stage18.win = true; 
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
