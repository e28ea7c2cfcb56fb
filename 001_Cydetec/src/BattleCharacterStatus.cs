/*
 * Combines a Status with two modifier sets that conditions fill in: Effect holds flat bonuses and
 * EffectRate holds percentages. Each derived stat is base plus flat bonus plus base times rate
 * divided by 100, using integer division. Hp and Mp read and write straight through to the Status,
 * clamped between 0 and the modified maximum.
 */
using UnityEngine;
using Cydetec;

public class BattleCharacterStatus {
    public BattleCharacterStatus(Status status) {
        Base = status;
        Effect = new Ability();
        Effect.Init();
        EffectRate = new Ability();
        EffectRate.Init();
    }
    public Status Base { get; private set; }
    public Ability Effect { get; set; }     // 補正値
    public Ability EffectRate { get; set; } // 補正率

    public StatusName StatusName { get { return Base.Data.StatusName; } }
    public string DisplayName { get { return Base.Data.Name; } }
    public string BattleScript { get { return Base.Data.BattleScript; } }        // AI用
    public string BattleSymbol { get { return Base.Data.BattleSymbol; } }        // モンスター記号
    public Ability BaseAbility { get { return Base.Base; } }
    public StatusData BaseStatusData { get { return Base.Data; } }
    public int Level { get { return Base.Level; } }
    public AttributeType AttackType { get { return Base.AttackType; } }
    /// <summary>
    /// Example: base 50, Effect 5, EffectRate 10 gives 50 + 5 + 500/100 = 60. Small bases lose the
    /// percentage to truncation: base 7 with rate 10 gives 70/100 = 0 bonus.
    /// </summary>
    public int Speed { get { return Base.Speed + Effect.Speed + ( Base.Speed * EffectRate.Speed / 100); } }
    public int Technic { get { return Base.Technic + Effect.Technic + (Base.Technic * EffectRate.Technic / 100); } }
    public int Power { get { return Base.Power + Effect.Power + (Base.Power * EffectRate.Power / 100); } }
    public int Defence { get { return Base.Defence + Effect.Defence + (Base.Defence * EffectRate.Defence / 100); } }
    /// <summary>
    /// The setter clamps to 0..HpMax, so with HpMax 120 a write of 150 stores 120 and -5 stores 0.
    /// The getter does not clamp, so Hp can read above HpMax after a modifier that raised HpMax is
    /// removed.
    /// </summary>
    public int Hp { get { return Base.Hp; } set { Base.Hp = Mathf.Max(0, Mathf.Min(value , HpMax)); } }
    public int Mp { get { return Base.Mp; } set { Base.Mp = Mathf.Max(0, Mathf.Min(value , MpMax)); } }
    public int HpMax { get { return Base.HpMax + Effect.Hp + (Base.HpMax * EffectRate.Hp / 100); } }
    public int MpMax { get { return Base.MpMax + Effect.Mp + (Base.MpMax * EffectRate.Mp / 100); } }
    public int CriticalRate { get { return Base.CriticalRate + Effect.CriticalRate + (Base.CriticalRate * EffectRate.CriticalRate / 100); } }
    public int CounterRate { get { return Base.CounterRate + Effect.CounterRate + (Base.CounterRate * EffectRate.CounterRate / 100); } }
    public int DefenceNormal {  get { return Base.DefenceNormal + Effect.DefenceNormal + (Base.DefenceNormal * EffectRate.DefenceNormal / 100); } }
    public int DefenceEnergy {  get { return Base.DefenceEnergy + Effect.DefenceEnergy + (Base.DefenceEnergy * EffectRate.DefenceEnergy / 100); } }
    public int DefenceMind {  get { return Base.DefenceMind + Effect.DefenceMind + (Base.DefenceMind * EffectRate.DefenceMind / 100); } }

    /// <summary>
    /// Clears both modifier sets. BattleConditionManager.SetEffect calls this before adding the
    /// conditions back in.
    /// </summary>
    public void ResetEffect() {
        Effect.Init();
        EffectRate.Init();
    }

    public void SetStatusPanel(UIPanel panel) {
        Base.SetStatusPanel(panel);
    }

    public int GetAttributeDefence(AttributeType type) {
        // None and Normal share the normal defence. Any other attribute returns 100.
        switch (type) {
            case AttributeType.None:
            case AttributeType.Normal:  return DefenceNormal;
            case AttributeType.Energy:  return DefenceEnergy;
            case AttributeType.Mind:    return DefenceMind;
        }
        return 100;
    }
}
