/*
 * Party arrangement screen where roster panels are dragged onto member slots. InitPanel must run
 * first: it fills the roster, bench-position and slot arrays from scene children found by name.
 * SetPartyPanel then places each roster panel and wires its touch handlers. On release,
 * StatusPanelMove snaps the panel to the nearest permitted target and returns the slot index, or
 * -1 for its bench position. ChangeParty applies that result to Party and re-animates the panels
 * whose slots shifted. UserInteraction is switched off for the length of each snap.
 */
using Cydetec;
using System;
using System.Collections.Generic;
using System.Linq;

public class PartyScreen : AbstractMenuScreen
{
    public PartyScreen()
    {
    }

    private static readonly float MoveTime = 0.2f;

    private UIPanel[] StatusPanels { get; set; }

    private UIView[] CharaPanels { get; set; }

    private UIView[] MemberPanels { get; set; }

    public static PartyScreen CreateScreen()
    {
        var screen = new UnityEngine.GameObject("PartyScreen").AddComponent<PartyScreen>();
        return screen;
    }

    public static PartyScreen CreateTutorial(string script)
    {
        var screen = CreateScreen();
        screen.ScriptExecutor = MenuScriptExecutor.CreateScript(screen, script);
        return screen;
    }

    protected override void InitMenuScreen(Action<UIPanel> loaded)
    {
        if (GameDebug.AllParty)
        {
            Party.Add(StatusName.Kuririn);
            Party.Add(StatusName.Kamesennin);
            Party.Add(StatusName.Yamcha);
            Party.Add(StatusName.Tenshinhan);
            Party.Add(StatusName.Chaozu);
            Party.Add(StatusName.Yajirobe);
        }

        UIPanel.CreatePanelFromScene("menu_party", p =>
        {
            OnSceneLoaded(p);
            loaded(p);
        });
    }

    private void OnSceneLoaded(UIPanel panel)
    {
        InitPanel(panel);
        SetPartyPanel();
    }

    private void SetPartyPanel()
    {
        // Each index i is used both for Party.Serach and as the StatusPanels index, so an empty
        // roster entry simply hides that panel.
        for (var i = 0; i < Party.Max; i++)
        {
            var status = Party.Serach(i);
            var statusPanel = StatusPanels[i];
            statusPanel.Active = status != null;
            if (status != null)
            {
                // Panels pop in from zero scale with a 0.05 s stagger per index. A member already
                // in the active party starts on its slot instead of its bench position.
                statusPanel.Scale = new UnityEngine.Vector3(0f, 0f, 1f);
                statusPanel.To(Easing.OutBack, "delay", i * 0.05f, "time", AnimationTime, "scaleX", 1, "scaleY", 1);
                statusPanel.UserInteraction = status.CanJoin;
                var index = Party.IndexOfActive(status);
                if (index >= 0)
                {
                    statusPanel.Position = new UnityEngine.Vector3(MemberPanels[index].X, MemberPanels[index].Y, statusPanel.Z);
                }

                status.SetStatusPanel(statusPanel);

                // Down and Drag raise the panel to Z 300 so it draws above the others while held.
                // It drops back to 12 when the snap tween ends.
                statusPanel.Down += _ => statusPanel.To(Easing.OutBack, "time", 0.2f, "scaleX", 1.2f, "scaleY", 1.2f);
                statusPanel.Down += v => statusPanel.Z = 300;

                statusPanel.Drag += (v, position) => statusPanel.Position += new UnityEngine.Vector3(position.x, position.y);
                statusPanel.Drag += (v, position) => statusPanel.Z = 300;

                statusPanel.Up += v => ChangeParty(StatusPanelMove(status), status);
            }
        }
    }

    private int StatusPanelMove(Status status)
    {
        // The panel is looked up by Data.Sort, so that value must match the index SetPartyPanel
        // used for the same status.
        var index = Party.IndexOfActive(status);
        var statusPanel = StatusPanels[status.Data.Sort];
        var views = new List<UIView>();
        // The bench position is a target only if the status can be removed and is not the last
        // active member, so a drag never empties the party.
        if (index == -1 || (index >= 0 && Party.ActiveCount > 1))
        {
            if (status.CanRemove)
            {
                views.Add(CharaPanels[status.Data.Sort]);
            }
        }

        // Slots inside the party are targets when their occupant can be removed or is the dragged
        // status itself. A benched status also gets one empty slot past the end while there is
        // room. For example, with 2 of 4 active it may land on slots 0 to 2.
        var count = index >= 0 ? Party.ActiveCount : UnityEngine.Mathf.Min(Party.ActiveCount + 1, Party.ActiveMax);
        for (var i = 0; i < count; i++)
        {
            if (i >= Party.ActiveCount || Party.GetActive(i).CanRemove || status == Party.GetActive(i))
            {
                views.Add(MemberPanels[i]);
            }
        }

        UserInteraction = false;
        var member = views.OrderBy(v => UnityEngine.Vector2.Distance(statusPanel.Position, v.Position)).First();
        statusPanel.To((Action<CydetecBehaviour>)(o =>
        {
            UserInteraction = true;
            o.Z = 12;
        }), Easing.OutExpo, "x", member.X, "y", member.Y, "scaleX", 1, "scaleY", 1, "time", MoveTime);

        // The bench position is not in MemberPanels, so choosing it yields -1, which ChangeParty
        // treats as removal.
        return Array.IndexOf(MemberPanels, member);
    }

    private void ChangeParty(int next, Status status)
    {
        if (next == -1)
        {
            RemoveParty(status);
        }
        else if (next >= Party.ActiveCount)
        {
            Party.AddActive(status);
        }
        else
        {
            var current = Party.IndexOfActive(status);
            if (next == current)
            {
                return;
            }
            else if (current >= 0)
            {
                // When moving toward the front, slots from next+1 to the end are re-animated. With
                // current 2 and next 0, that covers slots 1 and 2.
                if (next < current)
                {
                    Party.InsertActive(next, status);
                    RelocationMemberPanels(next + 1, Party.ActiveCount);
                }
                else
                {
                    // When moving toward the back, insertion is at next+1 and slots 0 to next-1
                    // are re-animated. With current 0 and next 2, that covers slots 0 and 1.
                    Party.InsertActive(next + 1, status);
                    RelocationMemberPanels(0, next);
                }
            }
            else if (Party.ActiveCount < Party.ActiveMax)
            {
                Party.InsertActive(next, status);
                RelocationMemberPanels(next + 1, Party.ActiveCount);
            }
            else
            {
                // With the party full, the occupant's panel is sent back to its own bench position
                // before its slot is handed over.
                var prev = Party.GetActive(next).Data.Sort;
                StatusPanels[prev].To((Action<CydetecBehaviour>)(o => { o.Z = 12; }), Easing.OutExpo, "x", CharaPanels[prev].X, "y", CharaPanels[prev].Y, "time", MoveTime);
                Party.ReplaceActive(next, status);
            }
        }
    }

    private void RemoveParty(Status status)
    {
        var index = Party.IndexOfActive(status);
        if (index >= 0)
        {
            Party.RemoveActive(status);
            // After a removal, every remaining slot is re-animated because later members may have
            // moved up.
            RelocationMemberPanels(0, Party.ActiveCount);
        }
    }

    private void InitPanel(UIPanel panel)
    {
        StatusPanels = new UIPanel[Party.Max];
        CharaPanels = new UIView[Party.Max];
        MemberPanels = new UIView[Party.ActiveMax];

        for (var i = 0; i < Party.Max; i++)
        {
            StatusPanels[i] = panel[i.ToString()] as UIPanel;
            CharaPanels[i] = panel["charapanel_" + i];
        }

        for (var i = 0; i < Party.ActiveMax; i++)
        {
            MemberPanels[i] = panel["partypanel_" + i];
        }
    }

    private void RelocationMemberPanels(int start, int end)
    {
        for (var i = start; i < end; i++)
        {
            // Each active member's panel is found through its Data.Sort and tweened onto slot i.
            MoveMemberPanel(Party.GetActive(i).Data.Sort, i);
        }
    }

    private void MoveMemberPanel(int index1, int index2)
    {
        StatusPanels[index1].To((Action<CydetecBehaviour>)(o => { o.Z = 12; }), Easing.OutExpo, "x", MemberPanels[index2].X, "y", MemberPanels[index2].Y, "time", MoveTime);
    }
}
