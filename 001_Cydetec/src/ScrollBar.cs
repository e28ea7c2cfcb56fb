/*
 * Wraps a scrollbar thumb panel, built from "up", "center" and "down" parts, in a view. The thumb
 * is sized to the visible fraction of the content, and gestures on it are turned into content
 * scroll amounts. The panel is reparented under the new view, which takes over its position.
 * Flicks and drags are reported through BarFlicked and BarDragged with y inverted, and
 * SetScrollPosition moves the thumb along its track.
 */
using UnityEngine;
using Cydetec;

/// <summary>ネット掲示板のスクロールバー</summary>
public class ScrollBar : UIView
{
    public event System.Action<ScrollBar, float, float> BarFlicked;
    public event System.Action<ScrollBar, float, float> BarDragged;

    /// <summary>スクロールバー生成</summary>
    /// <param name="panel">スクロールバー情報</param>
    /// <param name="scrollHeight">スクロールバーの高さ</param>
    /// <param name="totalHeight">スクロールさせる範囲の全長</param>
    public static ScrollBar CreateScrollBar(UIPanel panel, float displayHeight, float scrollHeight, float totalHeight)
    {
        // 変更した場合は対応内容を記載すること
        //  - Comments.DuplicateScrollComment:使用箇所
        
        ScrollBar scrollBar = new GameObject("ScrollBar").AddComponent<ScrollBar>();
        scrollBar.Panel = panel;
        scrollBar.DisplayHeight = displayHeight;
        scrollBar.ScrollHeight = scrollHeight;
        scrollBar.TotalHeight = totalHeight;
        scrollBar.UserInteraction = true;
        // The panel moves under the bar and gives its position to it, so the panel sits at the
        // bar's origin.
        panel.RemoveParent();
        panel.SetParent(scrollBar);
        scrollBar.Position = panel.Position;
        panel.Position = Vector3.zero;
        
        scrollBar.Resize();
        return scrollBar;
    }

    public void SetScrollPosition(float rate)
    {
        // Rate 0 is the top of the track and rate 1 is the bottom. For example, with a track of
        // 300 and a thumb of 60, a rate of 0.5 puts the thumb at 120.
        Panel.Y = (ScrollHeight - Panel.ViewRect.height) * rate;
    }


    /// <summary>
    /// Hit-testing is delegated to the thumb panel, so only touches on the thumb count.
    /// </summary>
    public override bool Contains(float x, float y)
    {
        return Panel.Contains(x, y);
    }



    protected override bool OnFlicked(Vector2 v1, Vector2 v2, float velocityX, float velocityY)
    {
        if (BarFlicked != null)
        {
            BarFlicked(this, velocityX, -velocityY);
            // Reports the gesture as handled only when something is subscribed.
            return true;
        }
        return false;
    }

    protected override bool OnDragged(Vector2 v1, Vector2 v2, Vector2 distance, bool hit)
    {
        if (BarDragged != null)
        {
            // Converts thumb movement into content movement. With a total of 1000, a display of
            // 200, a track of 300 and a thumb of 60, the scale is 800/240, so a 10-unit drag moves
            // the content about 33.
            float scale = (TotalHeight - DisplayHeight) / (ScrollHeight - Panel.ViewRect.height);
            BarDragged(this, distance.x * scale, -distance.y * scale);
            return true;
        }
        return false;
    }

    private float DisplayHeight { get; set; }
    private float ScrollHeight { get; set; }
    private float TotalHeight { get; set; }

    private UIPanel Panel { get; set; }

    /// <summary>スクロールバーをスクロールエリアの高さに合わせて可変サイズへ</summary>
    private void Resize()
    {
        // The thumb length is the visible fraction times the track. For example, 200/1000 of 300
        // is 60, and the end caps are subtracted from that to give the stretchable middle.
        float centerHeight = (DisplayHeight / TotalHeight) * ScrollHeight;
        centerHeight -= Panel["up"].Height + Panel["down"].Height;
        Panel["center"].ScaleY = centerHeight / Panel["center"].Height;
        Panel["down"].Y = Panel["center"].Y + Panel["center"].Height;
    }
}
