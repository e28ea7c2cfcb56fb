/*
 * Fills a board of index-named slot views with one page of items and slides the visible slots in.
 * SetItem works out which item goes in each slot. SetItemPanel switches each slot between its "on"
 * and "none" children and hands filled slots to the subclass's SetActiveItemPanel.
 */
using Cydetec;
using UnityEngine;
using System.Collections.Generic;

public abstract class AbstractItemBoard : UIPanel
{
    protected AbstractItemBoard()
    {
    }
    
    public void SetStartAnimation()
    {
        for (int i = 0; i < Count; i++)
        {
            var view = this[i.ToString()];
            if (view.Active)
            {
                SetBoardAnimation(view, i);
            }
        }
    }

    public void SetItem(List<Item> items, ItemCategory category, int page)
    {
        for (int i = 0; i < Count; i++)
        {
            // Slot i on page p shows item p*Count+i: with 6 slots, page 2 slot 1 reads item 13,
            // and an index past the list's end leaves the slot empty.
            int itemIndex = page * Count + i;
            SetItemPanel(this[i.ToString()], itemIndex < items.Count ? items[itemIndex] : null, category);
        }
    }

    public AbstractItemBoard Duplicate()
    {
        AbstractItemBoard board = Object.Instantiate(this) as AbstractItemBoard;
        SetDuplicateBoard(board);
        return board;
    }

    protected virtual void SetItemPanel(UIView view, Item item, ItemCategory category)
    {
        view["on"].Active = (item != null);
        view["none"].Active = (item == null);

        if (item != null)
        {
            SetActiveItemPanel(view["on"] as UIPanel, item);
        }
    }

    protected abstract void SetActiveItemPanel(UIPanel panel, Item item);

    protected virtual void SetDuplicateBoard(AbstractItemBoard board)
    {
    }

    protected virtual void SetBoardAnimation(UIView view, int index)
    {
        // The tween is queued toward the current X before the view is pushed one screen width
        // right, so the slot slides back in, each 0.05 seconds after the previous one.
        view.To(Easing.OutExpo, "delay", index * 0.05f, "x", view.X, "time", 0.3f);
        view.X += VirtualScreen.Width;
    }

    protected virtual void PanelToBoard(Cydetec.UIPanel panel)
    {
        for (int i = panel.Count - 1; i >= 0; --i)
        {
            Add(panel[i]);
        }

        Position = panel.Position;
        UserInteraction = true;
    }
}
