/*
 * Static battle formulas, all working on two BattleCharacter objects: hit chance for plain attacks
 * and skills, condition landing, counter chance, critical chance, damage, and a
 * damage-versus-max-HP threshold check. Forced flags on either character (forced hit or miss,
 * forced counter, fixed damage, leave-at-1-HP) are checked first and can skip the formula
 * entirely. Damage, counter and critical formulas all scale by CalcLevelCorrection, and damage and
 * hit rolls draw from Cydetec.Random. BattleAIScript uses CalcDamage without critical to rank
 * targets.
 */
using Cydetec;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 計算クラス
/// </summary>
public static class BattleCalc
{
    /// <summary>
    /// Multiplier that a critical applies in the plain-attack CalcDamage.
    /// </summary>
    private const float CRITICAL_RATE = 1.5f;

    /// <summary>
    /// 命中計算(通常攻撃)
    /// </summary>
    /// <param name="attackChara">攻撃キャラ</param>
    /// <param name="targetChara">ターゲットキャラ</param>
    /// <param name="counterCount">反撃回数(反撃は命中しやすい)</param>
    /// <returns></returns>
    public static bool CalcHitRate(BattleCharacter attackChara, BattleCharacter targetChara, int counterCount)
    {
        // The forced-miss flags are checked before AttackHit, so a forced miss wins over a forced
        // hit. A target with FixedCounter is never hit.
        if (attackChara.NotAttackHit || targetChara.NotDefenceHit || targetChara.FixedCounter)
        {
            return false;
        }

        if (attackChara.AttackHit)
        {
            return true;
        }

        // Example: attacker speed 60 against target speed 50 gives 1.10, plus GetAbs(5f)/100. An
        // avoid rate of 20 then lowers it by 0.20. The result is compared against a GetAbs(1f)
        // roll.
        float hitRate = ((100f + attackChara.StatusData.Speed - targetChara.StatusData.Speed) / 100f) + (Cydetec.Random.GetAbs(5f) / 100f);
        hitRate -= targetChara.ConditionManager.GetAvoidRate() / 100f;

        return Cydetec.Random.GetAbs(1f) < hitRate;
    }

    /// <summary>
    /// 命中計算(スキル攻撃)
    /// </summary>
    /// <param name="attackChara">攻撃キャラ</param>
    /// <param name="targetChara">ターゲットキャラ</param>
    /// <param name="counterCount">反撃回数(反撃は命中しやすい)</param>
    /// <returns></returns>
    public static bool CalcHitRate(BattleCharacter attackChara, BattleCharacter targetChara, ItemData skill, int counterCount)
    {
        if (attackChara.NotAttackHit || targetChara.NotDefenceHit || targetChara.FixedCounter)
        {
            return false;
        }

        if (attackChara.AttackHit)
        {
            return true;
        }

        // Uses integer maths, so the boost truncates. Example: HitRate 90 minus SkillAvoid 10
        // gives 80; a 25% skill-hit bonus adds 20 to make 100; avoid 15 leaves 85. The attack hits
        // when rand ≤ 85.
        int hitRate = skill.GetAttackData(targetChara).HitRate - targetChara.StatusData.Base.Data.SkillAvoid;
        hitRate += hitRate * attackChara.ConditionManager.GetSkillHitRate() / 100;
        hitRate -= targetChara.ConditionManager.GetAvoidRate();
        int rand = Cydetec.Random.GetIntAbs(100);

        return rand <= hitRate;
    }

    public static bool CalcConditionHitRate(BattleCharacter attackChara, BattleCharacter targetChara, ItemData skill, ConditionId conditionId)
    {
        // A forced hit lands the condition even ahead of the equipment guard below.
        if (attackChara.AttackHit)
        {
            return true;
        }

        var equipItem = targetChara.StatusData.Base.EquipItem;
        // If the target's equipment lists the same condition, the condition is blocked whatever
        // the skill's rate.
        if (equipItem != null)
        {
            foreach (var item in equipItem.Data.Conditions)
            {
                if (item.ConditionId == conditionId)
                {
                    Debug.Log("condition guard by equip : " + conditionId);
                    return false;
                }
            }
        }

        // Find returns the default when the skill does not list this condition. The skill must
        // list it or Rate cannot be read. Bosses roll from the list AddSkillCondition adds from.
        var conditions = (targetChara.StatusData.Base.Data.EnemyType != EnemyType.Normal && skill.SeparateForBoss) ? skill.ConditionsForBoss : skill.Conditions;
        var condition = conditions.ToList().Find(o => o.ConditionId == conditionId);
        int rand = Cydetec.Random.GetIntAbs(100);
        // Because of ≤, a Rate of 0 still succeeds when the roll is 0.
        return rand <= condition.Rate;
    }

    /// <summary>
    /// 属性から倍率を取得する
    /// </summary>
    /// <param name="targetChara"></param>
    /// <param name="attr"></param>
    /// <returns></returns>
    public static float GetAttrRate(BattleCharacter targetChara, AttributeType attr)
    {
        // Converts a percent to a multiplier: 150 becomes 1.5. Callers apply it to the target's
        // defence term, not to the damage itself.
        float ret = targetChara.StatusData.GetAttributeDefence(attr);
        return ret / 100;
    }

    /// <summary>
    /// カウンター計算
    /// </summary>
    /// <param name="attackChara"></param>
    /// <param name="targetChara"></param>
    /// <param name="counterCount"></param>
    /// <returns></returns>
    public static bool CalcCounter(BattleCharacter attackChara, BattleCharacter targetChara, int counterCount)
    {
        // A forced counter is checked before the no-hit flags, so it wins over them.
        if (targetChara.FixedCounter)
        {
            return true;
        }

        if (attackChara.NotAttackHit || targetChara.NotDefenceHit)
        {
            return false;
        }

        // Example: target speed 70 and Technic 40 against attacker speed 50 and Technic 30 gives
        // (20 + 5) / 100 = 0.25, times the target-versus-attacker level correction. If the
        // attacker is faster, the rate can go negative.
        float counterRate = (((targetChara.StatusData.Speed - attackChara.StatusData.Speed) + ((targetChara.StatusData.Technic - attackChara.StatusData.Technic) / 2f)) / 100f) * CalcLevelCorrection(targetChara, attackChara);
        return Cydetec.Random.GetAbs(1f) <= counterRate;
    }

    /// <summary>
    /// ダメージ計算(通常攻撃)
    /// </summary>
    /// <param name="attackChara">攻撃キャラ</param>
    /// <param name="targetChara">ターゲットキャラ</param>
    /// <param name="critical">クリティカル(クリティカルはダメージが高くなる)</param>
    /// <returns></returns>
    public static int CalcDamage(BattleCharacter attackChara, BattleCharacter targetChara, bool critical)
    {
        // A negative FixedDamage turns the override off. 0 is a valid fixed value. The attacker's
        // override is checked before the target's.
        if (attackChara.FixedDamage >= 0)
        {
            return attackChara.FixedDamage;
        }

        if (targetChara.FixedDamage >= 0)
        {
            return targetChara.FixedDamage;
        }

        // Returns early, before the final clamp, to leave the target at 1 HP.
        if (attackChara.DamageRest1)
        {
            return targetChara.Hp - 1;
        }

        // Example: Power 40 and Technic 20 give 50, times level correction 1.0. Defence 20 plus
        // Speed/4 of 5 gives 25 at attribute rate 1.0, so damage is 25. A critical makes it 37.5,
        // and then the random factor and the strong-point percent apply.
        float damage = (attackChara.StatusData.Power + (attackChara.StatusData.Technic / 2)) * CalcLevelCorrection(attackChara, targetChara);
        damage -= (targetChara.StatusData.Defence + (targetChara.StatusData.Speed / 4)) * GetAttrRate(targetChara, attackChara.StatusData.AttackType);

        if (critical)
        {
            damage *= CRITICAL_RATE;
        }

        damage *= Cydetec.Random.GetAbs(0.4f) + 0.8f;

        float rateSP = StrongPointRate.GetRate(attackChara.StrongPointType, targetChara.StrongPointType);
        damage *= rateSP / 100;

        // Level is added or subtracted after all multipliers, so it is never scaled.
        if (attackChara.Kind == BattleCharacterKind.Player)
        {
            damage += attackChara.Level;
        }

        if (targetChara.Kind == BattleCharacterKind.Player)
        {
            damage -= targetChara.Level;
        }

        if (attackChara.NotAttackDead)
        {
            damage = Math.Min(damage, targetChara.Hp - 1);
        }

        // The cast truncates toward zero, and damage never goes below 0.
        return Math.Max((int)damage, 0);
    }

    /// <summary>
    /// ダメージ計算(スキル攻撃)
    /// </summary>
    /// <param name="attackChara">攻撃キャラ</param>
    /// <param name="targetChara">ターゲットキャラ</param>
    /// <param name="skill">スキル</param>
    /// <param name="critical">クリティカル(クリティカルはダメージが高くなる)</param>
    /// <returns></returns>
    public static int CalcDamage(BattleCharacter attackChara, BattleCharacter targetChara, ItemData skill, bool critical)
    {
        // The attack data is read before the fixed-damage checks, so GetAttackData runs even when
        // an override returns early.
        AttackData attackData = skill.GetAttackData(targetChara);
        if (attackChara.FixedDamage >= 0)
        {
            return attackChara.FixedDamage;
        }

        if (targetChara.FixedDamage >= 0)
        {
            return targetChara.FixedDamage;
        }

        if (attackChara.DamageRest1)
        {
            return targetChara.Hp - 1;
        }

        float damage = 0f;

        if (attackData.DamageType == DamageType.Direct)
        {
            // ダメージが決まっている時
            damage = attackData.Damage;
            // Direct damage skips level correction and defence, and keeps only the random spread.
            damage *= Cydetec.Random.GetAbs(0.4f) + 0.8f;
        }
        else if (attackData.DamageType == DamageType.Percent)
        {
            // 割合ダメージの場合
            damage = targetChara.Hp;
            // Example: target HP 300 and Damage 25 give 75.
            damage = damage * attackData.Damage / 100;
            // Capped at the target's HP minus 1, so it never kills. No level or defence factor
            // applies here.
            damage = Math.Min(damage, targetChara.Hp - 1);
        }
        else if (attackData.DamageType == DamageType.PowerPercent)
        {
            // 世界樹「竜技」フォルテ系
            damage = (attackChara.StatusData.Power + (attackChara.StatusData.Technic / 2)) * attackData.Damage;
            damage *= CalcLevelCorrection(attackChara, targetChara);
            damage -= (targetChara.StatusData.Defence + (targetChara.StatusData.Speed / 4)) * GetAttrRate(targetChara, skill.AttackData.AttributeType);
            damage *= Cydetec.Random.GetAbs(0.4f) + 0.8f;
        }
        else
        {
            // Default branch: the skill's Damage plus the attacker's Technic, scaled by level,
            // with the attribute-weighted defence then subtracted.
            damage = (attackData.Damage + attackChara.StatusData.Technic) * CalcLevelCorrection(attackChara, targetChara);
            damage -= (targetChara.StatusData.Defence + (targetChara.StatusData.Speed / 4)) * GetAttrRate(targetChara, skill.AttackData.AttributeType);
            damage *= Cydetec.Random.GetAbs(0.4f) + 0.8f;
        }

        // Every damage type, Percent included, gets the same level adjustment, NotAttackDead cap
        // and zero clamp below.
        if (attackChara.Kind == BattleCharacterKind.Player)
        {
            damage += attackChara.Level;
        }

        if (targetChara.Kind == BattleCharacterKind.Player)
        {
            damage -= targetChara.Level;
        }

        if (attackChara.NotAttackDead)
        {
            damage = Math.Min(damage, targetChara.Hp - 1);
        }

        return Math.Max((int)damage, 0);
    }

    /// <summary>
    /// クリティカル計算
    /// </summary>
    /// <param name="attackChara">攻撃キャラ</param>
    /// <param name="targetChara">ターゲットキャラ</param>
    /// <returns></returns>
    public static bool CalcCritical(BattleCharacter attackChara, BattleCharacter targetChara)
    {
        float criticalRate = 0f;

        // Enemies use a flat percent from their status. Players use the speed and technic lead
        // over the target, scaled by level.
        if (attackChara.Kind == BattleCharacterKind.Enemy)
        {
            criticalRate = attackChara.StatusData.CriticalRate / 100f;
        }
        else
        {
            // Example: speed 60 against 40 and Technic 30 against 10 give (20 + 10) / 100 = 0.30,
            // before level correction.
            criticalRate = ((attackChara.StatusData.Speed - targetChara.StatusData.Speed) + ((attackChara.StatusData.Technic - targetChara.StatusData.Technic) / 2f)) / 100f;
            criticalRate *= CalcLevelCorrection(attackChara, targetChara);
        }
        return Cydetec.Random.GetAbs(1f) <= criticalRate;
    }

    public static float CalcLevelCorrection(BattleCharacter attackChara, BattleCharacter targetChara)
    {
        // Bands by attacker level minus target level: below 0 gives 0.8, 0–3 gives 1.0, 4–9 gives
        // 1.1, and 10 or more gives 1.2. Example: 15 against 8 is 7, giving 1.1.
        int diff = attackChara.Level - targetChara.Level;

        if (diff < 0)
        {
            return 0.8f;
        }

        if (diff < 4)
        {
            return 1.0f;
        }

        if (diff < 10)
        {
            return 1.1f;
        }

        return 1.2f;
    }

    /// <summary>
    /// 追加でA攻撃が発生するかをチェックする(せかいじゅ)
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="attackChara"></param>
    /// <param name="targetChara"></param>
    /// <returns></returns>
    public static bool CheckAdditionalAttack(int damage, BattleCharacter attackChara, BattleCharacter targetChara)
    {
        // Example: HpMax 100 with AttackCount 0 needs damage above 300. Each added AttackCount
        // raises the bar by HpMax.
        float check = targetChara.StatusData.HpMax * (3 + attackChara.AttackCount);
        return damage > check;
    }
}
