/*
 * Lets the four core stats be bought with a point balance: each overridden setter charges (new −
 * old) × the matching Request stat against Point before storing the value. Raising a stat spends
 * points and lowering it refunds them. Write and Read append Point after the base fields.
 */
using System.IO;
using UnityEngine;

[System.Serializable]
public class GrowthAbility : Ability
{
    private int point;

    public GrowthAbility(Ability request)
    {
        Request = request;
    }

    public int Point
    {
        get => point;
        // Clamped to 0..99999, so a purchase that costs more than the balance leaves it at 0
        // instead of negative.
        set => point = Mathf.Clamp(value, 0, 99999);
    }

    public override int Speed
    {
        set
        {
            ChangeAbility(Speed, value, Request.Speed);
            base.Speed = value;
        }
    }

    public override int Technic
    {
        set
        {
            ChangeAbility(Technic, value, Request.Technic);
            base.Technic = value;
        }
    }

    public override int Power
    {
        set
        {
            ChangeAbility(Power, value, Request.Power);
            base.Power = value;
        }
    }

    public override int Defence
    {
        set
        {
            ChangeAbility(Defence, value, Request.Defence);
            base.Defence = value;
        }
    }

    public int SpeedCost => Request.Speed;

    public int TechnicCost => Request.Technic;

    public int PowerCost => Request.Power;

    public int DefenceCost => Request.Defence;

    public int TotalCount => Speed + Technic + Power + Defence;

    private Ability Request { get; set; }

    public override void Write(BinaryWriter bw)
    {
        base.Write(bw);
        bw.Write(Point);
    }

    public override void Read(BinaryReader br)
    {
        base.Read(br);
        Point = br.ReadInt32();
    }

    public override void Init()
    {
        // Going through the setters refunds the points spent. Example: Speed 2 at cost 3 gives
        // back 6 points when it is reset to 0.
        Speed = 0;
        Technic = 0;
        Power = 0;
        Defence = 0;
    }

    private void ChangeAbility(int now, int next, int cost)
    {
        // Example: Power 3 → 5 at cost 4 subtracts (5 − 3) × 4 = 8 from Point.
        Point -= (next - now) * cost;
    }
}
