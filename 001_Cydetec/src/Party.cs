/*
 * Keeps the party as static state: every recruited member, kept ordered by the data Sort key, up
 * to three active members, and a saved copy of the active list for later restore. Money and a
 * shared growth-point total also live here, and raising the total passes the increase to every
 * member. Write stores members in full and stores the active and saved lists as indexes into
 * Members, so Read must rebuild Members before it resolves those indexes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cydetec;
using UnityEngine;

public static class Party
{
    public static readonly int Max = 8;

    public static readonly int ActiveMax = 3;

    private static int zenny;

    private static int growPoint;

    private static List<Status> Members { get; set; } = new List<Status>();

    private static List<Status> ActiveMembers { get; set; } = new List<Status>();

    private static List<Status> SaveMembers { get; set; } = new List<Status>();

    public static int ActiveCount => ActiveMembers.Count;

    public static int Zenny
    {
        get => zenny;
        set
        {
            zenny = value;
            Achievement.Unlock(zenny, "zenny");
        }
    }

    public static int GrowPoint
    {
        get => growPoint;
        set
        {
            // Only increases take effect; the difference goes to each member. Example: the total
            // goes 100 → 150, so every member gains 50 points, and the stored total is capped at
            // 99999.
            if (value > growPoint)
            {
                for (var i = 0; i < Members.Count; i++)
                {
                    Members[i].Point += value - growPoint;
                }

                growPoint = Mathf.Min(value, 99999);
            }
        }
    }

    public static void Init()
    {
        ActiveMembers.Clear();
    }

    public static void Add(StatusName name)
    {
        if (ContainsMember(name))
        {
            return;
        }

        var status = Status.CreateNewStatus(name);
        // A newcomer receives the whole total granted so far, which puts it on the same footing as
        // members who joined earlier.
        status.Point += GrowPoint;
        Members.Add(status);
        // Ascending by Data.Sort, compared by subtraction.
        Members.Sort((Status s1, Status s2) => s1.Data.Sort - s2.Data.Sort);
        Achievement.Unlock(Members.Count, "member");
    }

    public static Status Get(StatusName name)
    {
        return Members.Find((Status s) => s.Data.StatusName == name);
    }

    public static Status Get(int index)
    {
        return Members[index];
    }

    public static int IndexOfActive(Status status)
    {
        return ActiveMembers.IndexOf(status);
    }

    public static void AddActive(Status status)
    {
        // Null, an existing active member, or a full roster of three leave the list unchanged
        // without any signal.
        if (ActiveMembers.Count < ActiveMax && status != null && !ActiveMembers.Contains(status))
        {
            ActiveMembers.Add(status);
        }
    }

    public static void AddActive(StatusName name)
    {
        AddActive(Get(name));
    }

    public static void RemoveActive(Status status)
    {
        ActiveMembers.Remove(status);
    }

    public static void ReplaceActive(int sort, Status status)
    {
        ActiveMembers[sort] = status;
    }

    public static void InsertActive(int sort, Status status)
    {
        // Inserts first, then removes the older copy found at any position other than sort.
        // Example: [A,B,C] with InsertActive(0, C) becomes [C,A,B,C], then [C,A,B]. When the older
        // copy lies before sort, removing it shifts the inserted member down by one.
        ActiveMembers.Insert(sort, status);
        for (var i = 0; i < ActiveMembers.Count; i++)
        {
            if (i != sort && ActiveMembers[i] == status)
            {
                ActiveMembers.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Matches the member's data Sort value, not its position in the list.
    /// </summary>
    public static Status Serach(int sort)
    {
        return Members.Find((Status s) => s.Data.Sort == sort);
    }

    public static Status GetActive(int sort)
    {
        return ActiveMembers[sort];
    }

    /// <summary>
    /// Returns the position in Members of the member holding item, or -1.
    /// </summary>
    public static int IndexOf(Item item)
    {
        for (var num = 0; num < Members.Count; num++)
        {
            var status = Members[num];
            if (status != null && status.EquipItem == item)
            {
                return num;
            }
        }

        return -1;
    }

    public static void ApplyStatusPanel(UIPanel panel)
    {
        for (var i = 0; i < ActiveMax; i++)
        {
            var uIPanel = panel[i.ToString()] as UIPanel;
            // Slots at or past the active count are hidden; the rest show their member.
            uIPanel.Active = i < ActiveCount;
            if (i < ActiveCount)
            {
                GetActive(i).SetStatusPanel(uIPanel);
            }
        }
    }

    public static bool ContainsMember(StatusName name)
    {
        return Members.Exists((Status m) => m.Data.StatusName == name);
    }

    public static bool ContainsActiveMember(StatusName name)
    {
        return ActiveMembers.Exists((Status m) => m.Data.StatusName == name);
    }

    public static bool ExistsEquipedMember(Item item)
    {
        // Looks only at active members, while GetEquipedMember searches every member.
        return ActiveMembers.Exists((Status s) => s.EquipItem == item);
    }

    public static Status GetEquipedMember(Item item)
    {
        return Members.Find((Status s) => s.EquipItem == item);
    }

    public static void Recovery()
    {
        Members.ForEach(delegate(Status m)
        {
            m.Recovery();
        });
    }

    public static void InitPartyStatus()
    {
        Members.ForEach(delegate(Status m)
        {
            // Resets both flags on everyone, restores any saved active list, then heals all
            // members in full.
            m.CanJoin = true;
            m.CanRemove = true;
        });
        LoadParty();
        Recovery();
    }

    public static void SaveParty()
    {
        // ToList makes a separate list, so later changes to the active roster leave the saved copy
        // alone; the Status objects themselves are shared.
        SaveMembers = ActiveMembers.ToList();
    }

    public static void LoadParty()
    {
        if (SaveMembers.Count > 0)
        {
            // Clearing after the restore makes a second LoadParty do nothing until SaveParty runs
            // again.
            ActiveMembers = SaveMembers.ToList();
            SaveMembers.Clear();
        }
    }

    public static void Write(BinaryWriter bw)
    {
        bw.Write(Zenny);
        bw.Write(GrowPoint);
        bw.Write(Members.Count);
        foreach (var item in Members)
        {
            item.Write(bw);
        }

        bw.Write(ActiveMembers.Count);
        foreach (var activeMember in ActiveMembers)
        {
            bw.Write(Members.IndexOf(activeMember));
        }

        bw.Write(SaveMembers.Count);
        foreach (var saveMember in SaveMembers)
        {
            bw.Write(Members.IndexOf(saveMember));
        }
    }

    public static void Read(BinaryReader br)
    {
        Members.Clear();
        ActiveMembers.Clear();
        SaveMembers.Clear();
        // Goes through the setter, so loading also runs the money achievement check.
        Zenny = br.ReadInt32();
        // Set directly: the setter ignores a total not above the current one, and each member's
        // own balance comes from its Growth data.
        growPoint = br.ReadInt32();
        var num = br.ReadInt32();
        for (var i = 0; i < num; i++)
        {
            var item = Status.CreateStatus(br);
            Members.Add(item);
        }

        var num2 = br.ReadInt32();
        for (var j = 0; j < num2; j++)
        {
            var index = br.ReadInt32();
            // Indexes refer to the Members list just rebuilt, so members must be read before the
            // active and saved lists.
            ActiveMembers.Add(Members[index]);
        }

        var num3 = br.ReadInt32();
        for (var k = 0; k < num3; k++)
        {
            var index2 = br.ReadInt32();
            SaveMembers.Add(Members[index2]);
        }
    }
}
