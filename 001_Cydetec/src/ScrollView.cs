/*
 * Builds a vertically scrolling area around a panel loaded from a scene. Once loaded, the panel
 * becomes the scrolled content, and an optional "bar" child becomes a ScrollBar. A collider of the
 * given size catches input, and an optional clip camera hides content outside the area. Drags move
 * the content directly and flicks tween it. Each move passes through OnRunning, which clamps the
 * content between ScrollMinY and 0 and syncs the bar.
 */
using UnityEngine;
using Cydetec;

public class ScrollView : UIPanel
{
    /// <summary>スクロールエリアを生成</summary>
    public static ScrollView CreateFromScene(string level, float width, float height, bool isClip, UIPanel.SceneLoadedCallBack callback)
    {
        // 変更した場合は対応内容を記載すること
        //  - Comments.DuplicateScrollComment:使用箇所
        
        ScrollView view = new GameObject(level).AddComponent<ScrollView>();
        view.UserInteraction = true;
        // The view is returned before the panel loads. The caller's callback runs only after the
        // scroll setup has finished.
        UIPanel.CreatePanelFromScene(level, p =>
        {
            view.OnSceneLoaded(p, width, height, isClip);
            if (callback != null)
            {
                callback(p);
            }
        });
        return view;
    }

    public override bool Contains(float x, float y)
    {
        Bounds bounds = this.collider.bounds;
        // The point takes the collider's own z, so only x and y decide the hit.
        return bounds.Contains(new Vector3(x, y, base.collider.bounds.center.z));
    }

    public override UIView Add(UIView view, bool keepLocal)
    {
        // After loading, new children go into the scrolled content; before that, they attach to
        // this view.
        if (ItemPanel != null)
        {
            ItemPanel.Add(view, keepLocal);
        }
        else
        {
            base.Add(view, keepLocal);
        }
        return this;
    }

    protected override bool OnFlicked(UnityEngine.Vector2 v1, UnityEngine.Vector2 v2, float velocityX, float velocityY)
    {
        // A flick moves the content by a fifth of its velocity over 0.5 s, and OnRunning clamps
        // each step.
        ItemPanel.To(null, null, OnRunning, Easing.OutExpo, "y", ItemPanel.Y - velocityY / 5.0f, "time", 0.5f);
        return true;
    }

    protected override bool OnDragged(UnityEngine.Vector2 v1, UnityEngine.Vector2 v2, UnityEngine.Vector2 distance, bool hit)
    {
        ItemPanel.Y += distance.y;
        OnRunning(ItemPanel);
        return false;
    }

    protected override bool OnPressed(UnityEngine.Vector2 v)
    {
        // Touching the area stops a running flick tween.
        ItemPanel.RemoveTransitions();
        return false;
    }

    private bool OnRunning(CydetecBehaviour behaviour)
    {
        ItemPanel.Y = Mathf.Clamp(ItemPanel.Y, ScrollMinY, 0);
        if (Bar != null)
        {
            // The bar's rate is the fraction scrolled: Y -150 with a minimum of -300 gives 0.5.
            // When the content fits, the rate stays 0.
            Bar.SetScrollPosition(ScrollMinY < 0 ? ItemPanel.Y / ScrollMinY : 0);
        }
        return (ItemPanel.Y == 0 || ItemPanel.Y == ScrollMinY);
    }

    private void UpdateScrollMin()
    {
        // Negative when the content is taller than the view; if it is shorter, the value is
        // held at zero so the content stays at its origin.
        ScrollMinY = Mathf.Min(0, -(ItemPanel.ViewRect.height - this.Height));
    }

    private void OnSceneLoaded(UIPanel panel, float width, float height, bool isClip)
    {
        // Measures how far the panel's rect reaches above its origin, never below 0. For example,
        // Y 100 with rect y 80 gives 20. The area height and clip rect are extended by that
        // amount.
        float up = Mathf.Max(0, panel.Y - panel.ViewRect.y);

        height += up;
        if (panel["bar"] != null)
        {
            // The track is the area height minus the bar's top offset at both ends. The content's
            // full height becomes the total that the thumb is scaled against.
            Bar = ScrollBar.CreateScrollBar(panel["bar"] as UIPanel, height, height - (up + panel["bar"].Y) * 2, panel.ViewRect.height);
            Bar.BarFlicked += OnBarFlicked;
            Bar.BarDragged += OnBarDragged;
            Add(Bar);
        }
        this.CreateCollider(width / 2, height / 2, width, height);

        if (isClip)
        {
            int layer = Camera2D.GetEmptyLayer();
            Camera2D camera = Camera2D.CreateClipCamera(new Rect(panel.X, panel.Y - up, width, height), layer);
            this.SetCameraWithChildren(camera, layer);
        }
        // The view takes the panel's position, and the panel is reset to the local origin beneath
        // it.
        this.Position = panel.Position;
        Add(panel);
        ItemPanel = panel;
        panel.Position = new Vector3(0, 0, 0);
        // Runs after ItemPanel is set, because the limit is computed from the content's height.
        UpdateScrollMin();
    }

    private void OnBarFlicked(ScrollBar bar, float x, float y)
    {
        ItemPanel.To(null, null, OnRunning, Easing.OutExpo, "y", ItemPanel.Y - y / 5.0f, "time", 0.5f);
    }

    /// <summary>
    /// The bar has already scaled the drag into content units, so the value is applied as given.
    /// </summary>
    private void OnBarDragged(ScrollBar bar, float x, float y)
    {
        ItemPanel.Y += y;
        OnRunning(ItemPanel);
    }


    private UIPanel ItemPanel { get; set; }
    private float ScrollMinY { get; set; }

    private ScrollBar Bar { get; set; }

    /// <summary>
    /// Name lookups go to the content panel.
    /// </summary>
    public override UIView this[string name] { get { return ItemPanel[name]; } }
}
