/*
 * Holds the runtime state of one character: level, experience, current HP/MP, equipment and
 * skills. Its effective stats are the sums of three Ability layers: Base grows with level, Growth
 * is bought with points, and Equip holds the equipped item's effects. A character is built either
 * fresh from StatusData or from a save stream, and Write produces the same field order that
 * CreateStatus reads back. Panel methods push numbers, gauges and face or name selection into UI
 * views by key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cydetec;
using UnityEngine;

public class Status
{
    /// <summary>
    /// Keys are UI element names, and SetParam fills only those the panel has. Level is zero-based
    /// inside the code and shown as +1. num_exp shows the experience still needed, never below 0.
    /// </summary>
    private static readonly Dictionary<string, Func<Status, int>> StatusMap = new Dictionary<string, Func<Status, int>>
    {
        {
            "num_lv",
            (Status s) => s.Level + 1
        },
        {
            "num_power",
            (Status s) => s.Power
        },
        {
            "num_speed",
            (Status s) => s.Speed
        },
        {
            "num_technic",
            (Status s) => s.Technic
        },
        {
            "num_defence",
            (Status s) => s.Defence
        },
        {
            "num_hp_now",
            (Status s) => s.Hp
        },
        {
            "num_hp_max",
            (Status s) => s.HpMax
        },
        {
            "num_mp_now",
            (Status s) => s.Mp
        },
        {
            "num_mp_max",
            (Status s) => s.MpMax
        },
        {
            "num_exp",
            (Status s) => Math.Max(0, s.ReqExp - s.Exp)
        }
    };

    private Item equipItem;

    private StrongPointType strongPointType;

    private Status()
    {
        CanJoin = true;
        CanRemove = true;
    }

    public AttributeType AttackType => Data.AttackType;

    public StrongPointType StrongPointType
    {
        // An unset (zero) value reads back as Random.
        get => (strongPointType != 0) ? strongPointType : StrongPointType.Random;
        set => strongPointType = value;
    }

    public int Level { get; private set; } = 0;

    public int ReqExp => ExperienceTable.Next(Level);

    public int Exp { get; set; } = 0;

    public Ability Base { get; private set; }

    public GrowthAbility Growth { get; private set; }

    public Ability Equip { get; private set; }

    public int Point
    {
        get => Growth.Point;
        set => Growth.Point = value;
    }

    public int Speed => Base.Speed + Growth.Speed + Equip.Speed;

    public int Technic => Base.Technic + Growth.Technic + Equip.Technic;

    public int Power => Base.Power + Growth.Power + Equip.Power;

    public int Defence => Base.Defence + Growth.Defence + Equip.Defence;

    /// <summary>
    /// The stat caps count Base and Growth only; equipment bonuses may push the total past
    /// ParamMax.
    /// </summary>
    public bool CanSpeedUp => Base.Speed + Growth.Speed < GameSettings.ParamMax;

    public bool CanTechnichUp => Base.Technic + Growth.Technic < GameSettings.ParamMax;

    public bool CanPowerUp => Base.Power + Growth.Power < GameSettings.ParamMax;

    public bool CanDefenceUp => Base.Defence + Growth.Defence < GameSettings.ParamMax;

    public int Hp { get; set; }

    public int Mp { get; set; }

    public int HpMax => Mathf.Min(GameSettings.HpMax, Base.Hp + Growth.Hp + Equip.Hp);

    public int MpMax => Mathf.Min(GameSettings.MpMax, Base.Mp + Growth.Mp + Equip.Mp);

    public int CriticalRate => Base.CriticalRate + Growth.CriticalRate + Equip.CriticalRate;

    public int CounterRate => Base.CounterRate + Growth.CounterRate + Equip.CounterRate;

    public int DefenceNormal => Base.DefenceNormal + Growth.DefenceNormal + Equip.DefenceNormal;

    public int DefenceEnergy => Base.DefenceEnergy + Growth.DefenceEnergy + Equip.DefenceEnergy;

    public int DefenceMind => Base.DefenceMind + Growth.DefenceMind + Equip.DefenceMind;

    public Item EquipItem
    {
        get => equipItem;
        set
        {
            equipItem = value;
            // Unequipping swaps in an all-zero Ability. Current HP/MP are then cut down to the new
            // maximum but never raised.
            Equip = ((equipItem != null) ? equipItem.Data.EffectStatus : new Ability());
            Hp = Mathf.Min(Hp, HpMax);
            Mp = Mathf.Min(Mp, MpMax);
        }
    }

    /// <summary>
    /// At max level ReqExp is -1, so the ReqExp &gt; 0 test stops further levels.
    /// </summary>
    public bool CanLevelup => Exp >= ReqExp && ReqExp > 0;

    public bool CanJoin { get; set; }

    public bool CanRemove { get; set; }

    public bool IsMaxLevel => ReqExp == -1;

    public StatusData Data { get; set; }

    private SkillList Skills { get; set; }

    private float HpRate => (HpMax <= 0) ? 0f : (Hp / (float)HpMax);

    private float MpRate => (MpMax <= 0) ? 0f : (Mp / (float)MpMax);

    private float ExpRate
    {
        get
        {
            if (ReqExp == -1)
            {
                return 100f;
            }

            // Progress within the current level. Example: previous threshold 100, next 250 and Exp
            // 175 give (175 − 100) / 150 = 0.5. At max level it returns 100 rather than a
            // fraction.
            var num = (Level <= 0) ? 0 : ExperienceTable.Next(Level - 1);
            return (Exp - num) / (float)(ReqExp - num);
        }
    }

    public static Status CreateNewStatus(StatusName name)
    {
        var status = new Status();
        status.Data = StatusData.Get(name);
        status.Init();
        return status;
    }

    public static Status CreateStatus(BinaryReader br)
    {
        var status = new Status();
        // The character name is stored as the enum's string and parsed back here.
        var name = (StatusName)Enum.Parse(typeof(StatusName), br.ReadString());
        status.Data = StatusData.Get(name);
        // Init(false) builds fresh layers without granting skills, and the saved values then
        // overwrite them. Growth.Read replaces the Point that Init added.
        status.Init(false);
        status.Level = br.ReadInt32();
        status.Exp = br.ReadInt32();
        status.Hp = br.ReadInt32();
        status.Mp = br.ReadInt32();
        status.CanJoin = br.ReadBoolean();
        status.CanRemove = br.ReadBoolean();
        status.strongPointType = StringExtensions.ToEnum<StrongPointType>(br.ReadString());
        status.Base.Read(br);
        status.Growth.Read(br);
        status.Skills.Read(br);
        return status;
    }

    public void Levelup()
    {
        // Loops so that one large experience gain can raise several levels at once.
        while (CanLevelup)
        {
            LevelupAbility();
        }
    }

    public void Write(BinaryWriter bw)
    {
        bw.Write(Data.StatusName.ToString());
        bw.Write(Level);
        bw.Write(Exp);
        bw.Write(Hp);
        bw.Write(Mp);
        bw.Write(CanJoin);
        bw.Write(CanRemove);
        bw.Write(StrongPointType.ToString());
        Base.Write(bw);
        Growth.Write(bw);
        Skills.Write(bw);
    }

    public void SetStatusPanel(UIPanel panel)
    {
        SetFaceWithName(panel["chara"] as UIPanel);
        SetParam(panel);
        if (panel["label_equip"] != null)
        {
            ((UILabel)panel["label_equip"]).Text = ((EquipItem != null) ? EquipItem.Data.DisplayName : string.Empty);
        }

        if (panel["chara_type"] != null)
        {
            ((UIPanel)panel["chara_type"]).ForEach(delegate(UIView v)
            {
                v.Active = false;
            });
            // Turns on only the child whose name is the lowercased strong-point type.
            panel["chara_type"][StrongPointType.ToString().ToLower()].Active = true;
        }

        // HP uses three brackets, so it switches images at 25% and at 50%.
        SetGauge(panel, "gauge_hp", HpRate, 25, 50, 100);
        SetGauge(panel, "gauge_mp", MpRate, 100);
        SetGauge(panel, "gauge_exp", ExpRate, 100);
    }

    public void SetParam(UIPanel panel)
    {
        foreach (var item in StatusMap)
        {
            var uIView = panel[item.Key];
            if (uIView != null)
            {
                ((UINumber)uIView).Number = item.Value(this);
            }
        }
    }

    public void SetGauge(UIPanel panel, string name, float percent, params int[] percents)
    {
        if (panel[name + "_bg"] == null)
        {
            return;
        }

        var uIImage = panel[name + "_bg"] as UIImage;
        // Hides every variant name0..name(N−1), picks the first bracket at or above percent, and
        // shows image N−j−1 with its width scaled from the background. Example: brackets 25, 50,
        // 100 and rate 0.4 select j = 1, which shows gauge_hp1 at 40% width; rate 0.2 shows
        // gauge_hp2.
        for (var i = 0; i < percents.Length; i++)
        {
            panel[name + i].Active = false;
        }

        UIImage uIImage2 = null;
        for (var j = 0; j < percents.Length; j++)
        {
            if (percent <= percents[j] / 100f)
            {
                uIImage2 = (panel[name + (percents.Length - j - 1)] as UIImage);
                break;
            }
        }

        if (uIImage2 == null)
        {
            return;
        }

        var atlas = uIImage2.image.Atlas;
        uIImage2.image.Atlas = new Rect(atlas.x, atlas.y, uIImage.image.Atlas.width * percent, atlas.height);
        uIImage2.Active = true;
    }

    public void SetFaceWithName(UIPanel panel)
    {
        panel.Active = true;
        panel.ForEach(delegate(UIView v)
        {
            v.Active = false;
        });
        panel[Data.FaceObj].Active = true;
        panel[Data.NameObj].Active = true;
    }

    public List<ItemData> SetNewSkills()
    {
        // Skill unlocks are judged on Base + Growth, so equipment bonuses do not count.
        return Skills.SetNewSkills(Base + Growth, Data);
    }

    public List<Item> GetSkills()
    {
        return Skills.GetList();
    }

    public bool IsEnabledItem(ItemData data)
    {
        // Usability checks current HP/MP and total stats, which include equipment.
        return Hp >= data.UseHp && Mp >= data.UseMp && Power >= data.NeedStatus.Power &&
               Technic >= data.NeedStatus.Technic && Speed >= data.NeedStatus.Speed &&
               Defence >= data.NeedStatus.Defence;
    }

    public void SortSkills()
    {
        Skills.Sort();
    }

    public void Recovery()
    {
        Hp = HpMax;
        Mp = MpMax;
    }

    private void Init(bool newSkill = true)
    {
        Base = Data.Init;
        Growth = new GrowthAbility(Data.Request);
        Equip = new Ability();
        Skills = new SkillList();
        Level = Data.InitLevel;
        Hp = Base.Hp;
        Mp = Base.Mp;
        StrongPointType = Data.StrongPointType;
        // A character that starts above level 0 gets GrowPoint points per level. Example:
        // InitLevel 3 and GrowPoint 5 give 15 points.
        Point += Data.GrowPoint * Level;
        if (newSkill)
        {
            SetNewSkills();
            SortSkills();
            if (Level > 0)
            {
                // Exp starts at the previous threshold, so the experience gauge shows no progress
                // into the starting level.
                Exp = ExperienceTable.Next(Level - 1);
            }
        }
    }

    private void LevelupAbility()
    {
        // Level rises first, then points and base growth are added and HP/MP are refilled to the
        // new maximums.
        Level++;
        Growth.Point += Data.GrowPoint;
        Base.Levelup(Level, Data.Growth);
        Hp = HpMax;
        Mp = MpMax;
    }
}
