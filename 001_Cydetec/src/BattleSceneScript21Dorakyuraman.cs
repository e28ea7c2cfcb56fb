/*
 * Plays a one-time intro in which the boss uses Dorakyuraman_blood on a party member. If the
 * Kamesennin character is present and active, it is the target, with the hit forced and
 * FixedDamage set to 0. Otherwise the first entry of PlayerCharaList is hit, with AttackHit and
 * NotAttackDead forced. Every flag is restored once the action finishes.
 */
using System.Collections;

/// <summary>
/// バトルシーンスクリプト21_2：ドラキュラ
/// </summary>
public class BattleSceneScript21Dorakyuraman : BattleSceneScript
{
    // イベントフラグ
    private bool event2101;

    protected override IEnumerator StartBattle()
    {
        // イベントチェック
        if (!event2101)
        {
            BattleCharacter boss = GetCharacter(Cydetec.StatusName.Dorakyuraman);

            if (ExistAndActiveCharacter(Cydetec.StatusName.Kamesennin))
            {
              BattleCharacter kamesennin = GetCharacter(Cydetec.StatusName.Kamesennin);
              yield return Wait(BattleScriptBase.DefaultWaitTime_Message);

              yield return ShowMessage(boss, "stage21_dorakyuraman", "event_2101_01");

              boss.AttackHit = true;
              // The forced hit uses FixedDamage 0 for this one action only. FixedDamage returns to
              // -1 afterwards, the same reset the Taopaipai script uses.
              boss.FixedDamage = 0;
              yield return StartActionAndWait(boss, BattleActionType.Dorakyuraman_blood, kamesennin, ItemData.Get(SkillName.Dorakyuraman_blood), true);
              boss.AttackHit = false;
              boss.FixedDamage = -1;

              yield return ShowMessage(boss, "stage21_dorakyuraman", "event_2101_02");
              yield return ShowMessage(kamesennin, "stage21_dorakyuraman", "event_2101_03");
              yield return Wait(0.5f);
            } else {
              var player = PlayerCharaList[0];
              yield return Wait(BattleScriptBase.DefaultWaitTime_Message);

              yield return ShowMessage(boss, "stage21_dorakyuraman", "event_2102_01");

              boss.AttackHit = true;
              boss.NotAttackDead = true;
              yield return StartActionAndWait(boss, BattleActionType.Dorakyuraman_blood, player, ItemData.Get(SkillName.Dorakyuraman_blood), true);
              boss.AttackHit = false;
              boss.NotAttackDead = false;

              yield return ShowMessage(boss, "stage21_dorakyuraman", "event_2102_02");
              yield return Wait(0.5f);
              
            }

            // Set inside the check after either branch finishes, so the intro plays at most once
            // per instance.
            event2101 = true; 
            
        }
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

    protected override IEnumerator StartContinuousEnemy()
    {
        yield break;
    }
}
