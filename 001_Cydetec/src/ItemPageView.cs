/*
 * Pages a list of items across two boards. The current board shows one page. On a change, a
 * duplicate board is filled with the target page and placed one screen width to the side. Both
 * boards then slide together and swap roles when the tween ends. A PageIconView holds the current
 * and maximum page. CreatePage must create the icon before Init, because the Items setter and
 * SetPage read PageIcon. Flicks on either board call NextPage or PrevPage.
 */
using UnityEngine;
using System.Collections.Generic;
using Cydetec;

public class ItemPageView : UIPanel
{
	public static ItemPageView CreatePage(List<Item> items, ItemCategory category, AbstractItemBoard board, UIView on, UIView off)
	{
		ItemPageView page = new GameObject("ItemPageView").AddComponent<ItemPageView>();
        page.SetPageIcon(on, off);
		page.Init(items, category, board);
		return page;
	}

    /// <summary>ページアイコンのセット</summary>
    public void SetPageIcon(UIView on, UIView off)
    {
        if (PageIcon == null)
        {
            PageIcon = PageIconView.CreatePageIcon(on, off, 0);
            this.Add(PageIcon);
        }
    }

    /// <summary>次のページ</summary>
    public void NextPage(System.Action finished = null)
    {
        ChangePage(PageIcon.Now + 1, finished);
    }

    /// <summary>前のページ</summary>
    public void PrevPage(System.Action finished = null)
    {
        ChangePage(PageIcon.Now - 1, finished);
    }

    /// <summary>ページ情報を更新する</summary>
    public void UpdatePage()
    {
        // 扱うアイテムを更新したとき用
        Current.SetItem(Items, Category, PageIcon.Now);
    }

    /// <summary>ページのセット</summary>
    public void SetPage(int page)
    {
        if (page >= 0 && page < PageIcon.Max)
        {
            PageIcon.Now = page;
            Current.SetItem(items, Category, PageIcon.Now);
        }
    }

	private void Init(List<Item> items, ItemCategory category, AbstractItemBoard board)
	{
        this.Category = category;
        this.Current = board;
        // Current must be assigned first, because the Items setter calls SetMaxPage and refreshes
        // Current, and both read the board.
        this.Items = items;
        this.Current.SetItem(Items, Category, 0);

		SetBoardEvent(Current);
		this.Add(Current);
		Current.SetStartAnimation();
        this.UserInteraction = true;    // ページ切替可能
	}

    /// <summary>
    /// Pages are item count divided by board slots, rounded up, with a minimum of one. For a board
    /// of 4 slots: 10 items gives 10/4+1 = 3; 8 items gives 3, then 2 after the exact-fit
    /// decrement; 0 items gives 1.
    /// </summary>
    private void SetMaxPage()
    {
        PageIcon.Max = Items.Count / Current.Count + 1;
        if (Items.Count % Current.Count == 0 && Items.Count > 0)
        {
            PageIcon.Max --;
        }
    }
	
	private void SetBoardEvent(UIView view)
	{
		view.Flick += (obj, x, y) =>
		{
			if (x < 0)
			{
				NextPage();
			}
			else if (x > 0)
			{
				PrevPage();
			}
		};
	}

    private void ChangePage(int next, System.Action finished = null)
    {
        // With one page, or while a slide is still running, nothing moves, but finished is still
        // invoked so callers can continue.
        if (PageIcon.Max <= 1 || !UserInteraction)
        {
            if (finished != null)
            {
                finished();
            }
            return;
        }

        // The second board is created lazily on the first change, and is kept hidden whenever it
        // is not sliding.
        if (Next == null)
        {
            Next = Current.Duplicate();
            this.Add(Next);
            Next.Active = false;
            SetBoardEvent(Next);
        }
        // Cleared until the tween completes, so flicks during a slide are ignored by the check
        // above.
        UserInteraction = false;
        // The direction is taken from the unwrapped index. Stepping past the last page therefore
        // still brings the next board in from the right.
        float addX = next > PageIcon.Now ? VirtualScreen.Width : -VirtualScreen.Width;
        // Wraps the index: with Max 3, a request for -1 becomes 2 and a request for 3 becomes 0.
        next = (int)Mathf.Repeat(next, PageIcon.Max);
        
        Next.Active = true;
        Next.SetItem(Items, Category, next);
        // The incoming board starts one unit deeper in z and tweens back to the current board's
        // depth as it slides.
        Next.Position = new Vector3(Current.X + addX, Current.Y, Current.Z + 1);
        Next.To(Easing.OutExpo, "time", 0.3f, "x", Next.X - addX, "z", Next.Z - 1);
        // When the outgoing tween ends, the icon is updated, input is restored and the boards
        // swap, so Current always holds the visible page.
        Current.To(o =>
        {
            PageIcon.Now = next;
            this.UserInteraction = true;
            AbstractItemBoard board = Next;
            Next = Current;
            Current = board;
            this.Next.Active = false;

            if (finished != null)
            {
                finished();
            }
        }, Easing.OutExpo, "time", 0.3f, "x", Current.X - addX);
    }



    /// <summary>現在触っているアイテムのカテゴリ</summary>
    public ItemCategory Category { get; set; }

    /// <summary>本当に使用しているアイテム(<see cref="Current"/>ではなく、本ページ切り替え機能に対して)</summary>
    public List<Item> Items
    {
        get { return items; }
        // Setting the list recomputes Max, which also re-clamps Now, and then redraws the current
        // page with the new items.
        set
        {
            items = value;
            SetMaxPage();
            Current.SetItem(items, Category, PageIcon.Now);
        }
    }
    private List<Item> items;

    public int Now { get { return PageIcon.Now; } }
    public int Max { get { return PageIcon.Max; } }
    public int PageCount { get { return Current.Count; } }
    private PageIconView PageIcon { get; set; }
    private AbstractItemBoard Current { get; set; }
    private AbstractItemBoard Next { get; set; }
}
