/*
 * Pages an AbstractPageBoard. The board comes from a caller-supplied factory that loads it from a
 * scene. Once loaded, the board is shown on the current page, wired for flicks and animated in,
 * and then the creation finished action runs. Page changes fill a duplicate board, slide both
 * boards by one screen width and swap them. After the swap, the per-change finished action runs,
 * followed by Changed.
 */
using UnityEngine;
using Cydetec;

public class PageView : UIPanel
{

    public static PageView CreatePage(System.Func<UIPanel.SceneLoadedCallBack, AbstractPageBoard> pageCreater, System.Action changed, System.Action finished)
    {
        PageView page = new GameObject("PageView").AddComponent<PageView>();
        page.Changed = changed;
        page.Init(pageCreater, finished);
        return page;
    }

    /// <summary>ページアイコンのセット</summary>
    public void SetPageIcon(UIView on, UIView off, int pageMax, int pageNow = 0)
    {
        if (PageIcon == null)
        {
            PageIcon = PageIconView.CreatePageIcon(on, off, pageMax);
            this.Add(PageIcon);
        }
        // Unlike icon creation, the page is applied on every call and is clamped to the icon's
        // range.
        PageIcon.Now = pageNow;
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
        Current.SetPage(PageIcon.Now);
    }

    /// <summary>変更時に実行されるイベント</summary>
    protected System.Action Changed { get; set; }

	private void Init(System.Func<UIPanel.SceneLoadedCallBack, AbstractPageBoard> pageCreater, System.Action finished)
	{   
        Current = pageCreater(p =>
        {
            // Now reads 0 while no page icon exists, so a board that loads before SetPageIcon
            // starts on page 0.
            this.Current.SetPage(Now);
            SetBoardEvent(Current);
            this.Add(Current);
            this.Current.SetStartAnimation();
            // ChangePage does nothing until this is set, so page changes wait for the board to
            // load.
            this.UserInteraction = true;    // ページ切替可能

            if (finished != null)
            {
                finished();
            }
        });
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
        // PageIcon is read here, so SetPageIcon must have been called before any page change.
        if (PageIcon.Max <= 1 || !UserInteraction)
        {
            if (finished != null)
            {
                finished();
            }
            return;
        }

        if (Next == null)
        {
            // Duplicate only clones the board. SetPage then fills it for the target page.
            Next = Current.Duplicate();
            this.Add(Next);
            Next.Active = false;
            SetBoardEvent(Next);
        }
        UserInteraction = false;
        float addX = next > PageIcon.Now ? VirtualScreen.Width : -VirtualScreen.Width;
        // Wraps the index: with Max 4, -1 becomes 3 and 4 becomes 0. The slide direction above is
        // still taken from the unwrapped value.
        next = (int)Mathf.Repeat(next, PageIcon.Max);
        
        Next.Active = true;
        Next.SetPage(next);
        Next.Position = new Vector3(Current.X + addX, Current.Y, Current.Z + 1);
        Next.To(Easing.OutExpo, "time", 0.3f, "x", Next.X - addX, "z", Next.Z - 1);
        Current.To(o =>
        {
            PageIcon.Now = next;
            this.UserInteraction = true;
            AbstractPageBoard board = Next;
            Next = Current;
            Current = board;
            this.Next.Active = false;

            if (finished != null)
            {
                finished();
            }

            // Changed fires only after a slide completes; it does not fire on the early return
            // above.
            if (Changed != null)
            {
                Changed();
            }
        }, Easing.OutExpo, "time", 0.3f, "x", Current.X - addX);
    }

    /// <summary>指定中のページ</summary>
    public int Now { get { return PageIcon != null ? PageIcon.Now : 0; } }

    /// <summary>最大ページ</summary>
    public int Max { get { return PageIcon != null ? PageIcon.Max : 0; } }
    
    /// <summary>1ページのパーツ数</summary>
    public int PageCount { get { return Current.Count; } }

    private PageIconView PageIcon { get; set; }
    private AbstractPageBoard Current { get; set; }
    private AbstractPageBoard Next { get; set; }
}
