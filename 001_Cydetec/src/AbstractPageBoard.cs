/*
 * Base for boards of child views named "0", "1", and so on, which a pager slides between.
 * Duplicate clones the board and lets a subclass copy extra state through SetDuplicateBoard.
 */
using UnityEngine;
using Cydetec;

public abstract class AbstractPageBoard : UIPanel
{
    public void SetStartAnimation()
    {
        for (int i = 0; i < this.Count; ++i)
        {
            UIView obj = this[i.ToString()];
            if (obj != null && obj.Active)
            {
                // The target X is read before the next line shifts the child, so each child slides
                // back in from one screen width to the right. Each child starts 0.05 s after the
                // one before it.
                obj.To(Easing.OutExpo, "delay", i * 0.05f, "x", obj.X, "time", 0.3f);
                obj.X += VirtualScreen.Width;
            }
        }
    }

	/// <summary>ページを複製(画面表示時はSetPageを呼ぶこと)</summary>
	public AbstractPageBoard Duplicate()
    {
		AbstractPageBoard board = Instantiate(this) as AbstractPageBoard;
        SetDuplicateBoard(board);
		return board;
	}

	/// <summary>ページをセット(複製の影響を受けないように変えると吉)</summary>
	public abstract void SetPage(int page);

    /// <summary>複製時に追加のセットを行う</summary>
    protected virtual void SetDuplicateBoard(AbstractPageBoard board) { }
}
