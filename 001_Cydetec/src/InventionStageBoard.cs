/*
 * Shows up to four quest stages per page and passes slot taps to a callback along with the tapped
 * stage. Stages that are not opened are skipped. SetPage reads stage ids page*4 to page*4+3 into
 * dataList and fills the slots in order, so opened stages pack to the front and leftover slots are
 * hidden. Click handlers are attached once the scene loads, and again on every duplicate board.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;

public class InventionStageBoard : AbstractPageBoard
{
    List<InventionStage> dataList = new List<InventionStage>();
    private Action<InventionStageBoard, InventionStage> OnItemClick;
    
    public static InventionStageBoard CreateBoard(Cydetec.UIPanel.SceneLoadedCallBack cb, Action<InventionStageBoard, InventionStage> onItemClick)
    {
        InventionStageBoard board = new GameObject("InventionStageBoard").AddComponent<InventionStageBoard>();
        board.LoadLevel("invention_quest_board", p => {
            cb(p);
            board.OnLoadLevel();
        });
        board.OnItemClick = onItemClick;
        return board;
    }

    public void ResetPage()
    {
        for (int i = 0; i < Count; ++i)
        {
            SetItemPanel(this[i + ""] as Cydetec.UIPanel, (i < dataList.Count) ? dataList[i] : null);
        }
    }

    public override void SetPage(int page)
    {
        dataList.Clear();
        for (int i = 0; i < 4; ++i)
        {
            // Stage ids are consecutive numbers as strings: page 1 reads "4" to "7".
            var stage = InventionStage.Get((i + (page * 4)) + "");
            if (stage.Data.Opened)
            {
                dataList.Add(stage);
            }
        }

        for (int i = 0; i < Count; ++i)
        {
            SetItemPanel(this[i + ""] as Cydetec.UIPanel, (i < dataList.Count) ? dataList[i] : null);
        }
    }

    protected override void SetDuplicateBoard(AbstractPageBoard board)
    {
        var b = board as InventionStageBoard;

        b.OnItemClick = OnItemClick;
        b.SetClickEvent();
    }

    protected void SetItemPanel(Cydetec.UIPanel panel, InventionStage stage)
    {
        if (stage == null)
        {
            panel.Active = false;
            return;
        }

        panel.Active = true;
        // All children, including "on" and "off", are hidden first, so only the stage's own view
        // and one marker end up shown.
        panel.ForEach(v => { v.Active = false; });
        panel[stage.Data.Id].Active = true;

        panel[stage.Data.Id].UserInteraction = true;
        panel[stage.Data.Id]["image"].UserInteraction = true;
        panel[stage.Data.Id]["name"].UserInteraction = true;

        if (stage.Data.Id == InventionStage.QuestStageId)
        {
            panel["on"].Active = true;
        }
        else
        {
            panel["off"].Active = true;
        }
    }

    private void OnLoadLevel()
    {
        SetClickEvent();

        UserInteraction = true;
    }

    private void SetClickEvent()
    {
        foreach (var v in viewers)
        {
            // Slot views are named by index, and the index is captured per view so each handler
            // reads its own entry from dataList at click time.
            int index = int.Parse(v.name);
            v.Click += view => {
                OnItemClick(this, dataList[index]);
            };
        }
    }
}
