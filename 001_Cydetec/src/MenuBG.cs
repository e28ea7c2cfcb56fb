/*
 * Shows one menu background layout at a time on a singleton view created on first use. Each level
 * name's panel is loaded once from its scene, cached in Layouts, and later only toggled active.
 * Loaded panels are parented to the singleton, and their "anime" child scrolls left in an endless
 * loop. RunView runs only the active layout.
 */
using UnityEngine;
using System.Collections.Generic;
using Cydetec;

/// <summary>メニュー画面の背景</summary>
public class MenuBG : UIView
{

    /// <summary>レイアウトをレベル名で生成し、保持する</summary>
    private Dictionary<string, UIPanel> Layouts { get; set; }
    /// <summary>今表示しているレイアウト</summary>
    private UIPanel ActiveLayout { get; set; }

    /// <summary>メニューBGの表示</summary>
    public static void Visible(string level)
    {
        // Hides whatever layout is showing first, so at most one layout is active.
        InVisible();

        // 生成されているかチェック
        UIPanel current;
        if (Instance.Layouts.TryGetValue(level, out current))
        {
            Instance.ActiveLayout = current;
            Instance.ActiveLayout.Active = true;
            return;
        }

        // 生成
        Instance.ActiveLayout = UIPanel.CreatePanelFromScene(level, Instance.OnSceneLoaded);
        // Cached as soon as the load starts, so a later call with the same level reuses it instead
        // of loading again.
        Instance.Layouts[level] = Instance.ActiveLayout;
    }
    public static void InVisible()
    {
        if (Instance.ActiveLayout != null)
        {
            Instance.ActiveLayout.Active = false;
            Instance.ActiveLayout = null;
        }
    }

    private void OnSceneLoaded(UIPanel panel)
    {
        panel.SetParent(this);
        SetAnimation(panel["anime"]);
    }

    protected override void RunView()
    {
        if (ActiveLayout != null)
        {
            ActiveLayout.Run();
        }
    }

    private void SetAnimation(UIView view)
    {
        // Each pass moves the view left by one screen width over 5 seconds, jumps it back by the
        // same width, and starts again, so it loops indefinitely.
        view.To(o =>
        {
            view.X += VirtualScreen.Width;
            SetAnimation(view);
        }, Easing.Linear, "time", 5, "x", view.X - VirtualScreen.Width);
    }


    #region アクセサ・インスタンス

    private static MenuBG instance;
    private static MenuBG Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("MenuBG").AddComponent<MenuBG>();
                instance.Layouts = new Dictionary<string, UIPanel>();
                UIApplication.Add(instance);
            }
            return instance;
        }
    }
    #endregion
}
