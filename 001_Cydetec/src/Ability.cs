/*
 * Holds one character's eleven integer stats: four core stats, HP, MP, two trigger rates and three
 * defence rates. They can be stored through Unity field serialization, through XmlSerializer under
 * the element names shown, or through a fixed binary layout in Write and Read. Levelup and
 * operator + add one stat set onto another. IsSatisfy checks the four core stats against a
 * requirement set. Init and the arithmetic go through the virtual properties, so a derived type
 * such as GrowthAbility can react to each change.
 */
using System.IO;
using System.Xml.Serialization;
using Cydetec;
using UnityEngine;

[System.Serializable]
[XmlType("ability_data")]
public class Ability
{
    /// <summary>
    ///     素早さ
    /// </summary>
    [SerializeField] private int speed;

    /// <summary>
    ///     技巧
    /// </summary>
    [SerializeField] private int technic;

    /// <summary>
    ///     力
    /// </summary>
    [SerializeField] private int power;

    /// <summary>
    ///     体力
    /// </summary>
    [SerializeField] private int defence;

    /// <summary>
    ///     HP
    /// </summary>
    [SerializeField] private int hp;

    /// <summary>
    ///     MP
    /// </summary>
    [SerializeField] private int mp;

    /// <summary>
    ///     クリティカル発生率
    /// </summary>
    [SerializeField] private int criticalRate;

    /// <summary>
    ///     カウンター発生率
    /// </summary>
    [SerializeField] private int counterRate;

    /// <summary>
    ///     通常攻撃防御率
    /// </summary>
    [SerializeField] private int defenceNormal;

    /// <summary>
    ///     技攻撃防御率
    /// </summary>
    [SerializeField] private int defenceEnergy;

    /// <summary>
    ///     特専技防御率
    /// </summary>
    [SerializeField] private int defenceMind;

    /// <summary>
    ///     素早さ
    /// </summary>
    [XmlElement("speed")]
    public virtual int Speed
    {
        get => speed;
        set => speed = value;
    }

    /// <summary>
    ///     技巧
    /// </summary>
    [XmlElement("technic")]
    public virtual int Technic
    {
        get => technic;
        set => technic = value;
    }

    /// <summary>
    ///     力
    /// </summary>
    [XmlElement("power")]
    public virtual int Power
    {
        get => power;
        set => power = value;
    }

    /// <summary>
    ///     体力
    /// </summary>
    [XmlElement("defence")]
    public virtual int Defence
    {
        get => defence;
        set => defence = value;
    }

    /// <summary>
    ///     HP
    /// </summary>
    [XmlElement("hp")]
    public virtual int Hp
    {
        get => hp;
        set => hp = value;
    }

    /// <summary>
    ///     MP
    /// </summary>
    [XmlElement("mp")]
    public virtual int Mp
    {
        get => mp;
        set => mp = value;
    }

    /// <summary>
    ///     クリティカル発生率
    /// </summary>
    [XmlElement("critical_rate")]
    public virtual int CriticalRate
    {
        get => criticalRate;
        set => criticalRate = value;
    }

    /// <summary>
    ///     カウンター発生率
    /// </summary>
    [XmlElement("counter_rate")]
    public virtual int CounterRate
    {
        get => counterRate;
        set => counterRate = value;
    }

    /// <summary>
    ///     通常攻撃防御率
    /// </summary>
    [XmlElement("defence_normal")]
    public virtual int DefenceNormal
    {
        get => defenceNormal;
        set => defenceNormal = value;
    }

    /// <summary>
    ///     技攻撃防御率
    /// </summary>
    [XmlElement("defence_energy")]
    public virtual int DefenceEnergy
    {
        get => defenceEnergy;
        set => defenceEnergy = value;
    }

    /// <summary>
    ///     特専技防御率
    /// </summary>
    [XmlElement("defence_mind")]
    public virtual int DefenceMind
    {
        get => defenceMind;
        set => defenceMind = value;
    }

    /// <summary>
    ///     初期化
    /// </summary>
    public virtual void Init()
    {
        // Resets through the properties rather than the fields, so an overriding setter in a
        // derived type runs for each stat it overrides.
        Hp = 0;
        Mp = 0;
        Speed = 0;
        Technic = 0;
        Power = 0;
        Defence = 0;
        CriticalRate = 0;
        CounterRate = 0;
        DefenceNormal = 0;
        DefenceEnergy = 0;
        DefenceMind = 0;
    }

    /// <summary>
    ///     レベルアップによる成長
    /// </summary>
    /// <param name="level"></param>
    /// <param name="growth"></param>
    public void Levelup(int level, Ability growth)
    {
        // Only HP, MP and the four core stats grow; the trigger rates and defence rates keep their
        // values. Example: Power 10 with growth Power 2 becomes 12.
        Hp += growth.Hp;
        Mp += growth.Mp;
        Power += growth.Power;
        Technic += growth.Technic;
        Speed += growth.Speed;
        Defence += growth.Defence;
    }

    /// <summary>
    ///     パネルにステータスを反映
    /// </summary>
    /// <param name="panel"></param>
    public void SetPanel(UIPanel panel)
    {
        ((UINumber)panel["num_defence"]).Number = Defence;
        ((UINumber)panel["num_power"]).Number = Power;
        ((UINumber)panel["num_speed"]).Number = Speed;
        ((UINumber)panel["num_technic"]).Number = Technic;
    }

    public Ability Clone()
    {
        // MemberwiseClone keeps the runtime type and copies every field one level deep, so a
        // cloned GrowthAbility shares its Request object with the source.
        return (Ability)MemberwiseClone();
    }

    public override string ToString()
    {
        // Only the four core stats are printed; HP, MP and the rates are left out.
        return string.Format("power = {0}, defence = {1}, technic = {2}, speed = {3}", Power, Defence, Technic, Speed);
    }

    public virtual void Write(BinaryWriter bw)
    {
        // Writes eleven Int32 values (44 bytes) straight from the fields; Read must take them back
        // in exactly this order or every later value shifts.
        bw.Write(speed);
        bw.Write(technic);
        bw.Write(power);
        bw.Write(defence);
        bw.Write(hp);
        bw.Write(mp);
        bw.Write(criticalRate);
        bw.Write(counterRate);
        bw.Write(defenceNormal);
        bw.Write(defenceEnergy);
        bw.Write(defenceMind);
    }

    public virtual void Read(BinaryReader br)
    {
        // Assigns the fields directly, so setter logic in a derived type, such as point charging
        // in GrowthAbility, does not run while loading.
        speed = br.ReadInt32();
        technic = br.ReadInt32();
        power = br.ReadInt32();
        defence = br.ReadInt32();
        hp = br.ReadInt32();
        mp = br.ReadInt32();
        criticalRate = br.ReadInt32();
        counterRate = br.ReadInt32();
        defenceNormal = br.ReadInt32();
        defenceEnergy = br.ReadInt32();
        defenceMind = br.ReadInt32();
    }

    /// <summary>
    ///     要求ステータスを満たしているか
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool IsSatisfy(Ability other)
    {
        // Each core stat must be at least the required value, and the first shortfall returns
        // false. HP, MP and the rates are not compared. Example: Speed 5 against a requirement of
        // 6 fails here, whatever the other stats are.
        if (Speed < other.Speed)
        {
            return false;
        }

        if (Power < other.Power)
        {
            return false;
        }

        if (Technic < other.Technic)
        {
            return false;
        }

        if (Defence < other.Defence)
        {
            return false;
        }

        return true;
    }

    public static Ability operator +(Ability a1, Ability a2)
    {
        // Neither operand is changed; the result has a1's runtime type. When a1 is a
        // GrowthAbility, the core-stat additions pass through its overridden setters and charge
        // the clone's Point.
        var a = a1.Clone();
        a.Hp += a2.Hp;
        a.Mp += a2.Mp;
        a.Speed += a2.Speed;
        a.Power += a2.Power;
        a.Technic += a2.Technic;
        a.Defence += a2.Defence;
        a.CriticalRate += a2.CriticalRate;
        a.CounterRate += a2.CounterRate;
        a.DefenceNormal += a2.DefenceNormal;
        a.DefenceEnergy += a2.DefenceEnergy;
        a.DefenceMind += a2.DefenceMind;

        return a;
    }
}
