/*
 * Shows the chapter select menu. InitMenuScreen loads the "chapter" scene panel, wires the chapter
 * pages and continue button in OnSceneLoaded, then hands the panel to the base class through the
 * loaded callback. Banner icons are enabled while the screen is active and disabled on suspend and
 * exit. Picking a chapter starts its stage screen directly. When a saved field exists, a window
 * first asks whether to resume it or start the chapter. Entry tweens slide the pages and the
 * character in from off-screen.
 */
using UnityEngine;
using Cydetec;
public class ChapterScreen : AbstractMenuScreen
{
    private UISprite Sprite
    {
        get;
        set;
    }
    private UIPanel PagePanel
    {
        get;
        set;
    }
    private UIView AllView
    {
        get;
        set;
    }
    private int NowPage
    {
        get;
        set;
    }
    private bool PlayAnimation
    {
        get
        {
            // Backed by the active state of the "loading" view, so reading or writing this
            // property shows or hides that view.
            return this["chapter"]["loading"].Active;
        }
        set
        {
            this["chapter"]["loading"].Active = value;
        }
    }
    private bool RestoreAnimation
    {
        get
        {
            return this["chapter"]["restore"].Active;
        }
        set
        {
            this["chapter"]["restore"].Active = value;
        }
    }
    public static ChapterScreen CreateScreen()
    {
        var screen = new GameObject("ChapterScreen").AddComponent<ChapterScreen>();
        return screen;
    }
    protected override void InitMenuScreen(System.Action<UIPanel> loaded)
    {
        Banners.EnableBanner = true;
        Banners.SetEnabled(GameSettings.IconUrl);
        UIPanel.CreatePanelFromScene("chapter", (p) =>
        {
            OnSceneLoaded(p);
            loaded(p);
        });
    }
    protected override void SuspendScreen()
    {
        base.SuspendScreen();
        Banners.SetDisabled(GameSettings.IconUrl);
    }

    protected override void ResumeScreen()
    {
        base.ResumeScreen();
        Banners.SetEnabled(GameSettings.IconUrl);
    }

    protected override void ExitScreen()
    {
        base.ExitScreen();
        Banners.SetDisabled(GameSettings.IconUrl);
    }

    protected override void PrevScreen()
    {
        base.NextLevel(TitleScreen.CreateScreen());
    }

    protected override void LoadBG()
    {
    }
    protected override void SetTab(UIPanel tab)
    {
        base.SetTab(tab);
        tab["invention"].Active = GameFunction.IsUnlocked(Function.Invention);
        // The invention tab appears only once Function.Invention is unlocked.
        tab["invention"].Click += v => ConnectLevel(InventionScreen.CreateScreen());
    }

    private void OnSceneLoaded(UIPanel panel)
    {
        // 章のページ
        SetPage(panel);
        // The continue button is shown only when a saved field exists, and it resumes that field
        // through FieldScreen.CreateLoadScreen.
        panel["continue"].Active = SaveData.ExistsField;
        panel["continue"].Click += v => NextLevel(FieldScreen.CreateLoadScreen());
        SetStartAnimation(panel);
    }

    private void SetPage(UIPanel panel)
    {
        PagePanel = panel["chapters"] as UIPanel;
        foreach (UIView view in PagePanel)
        {
            // Each page is named by its chapter number. Copying the name into a local gives each
            // click handler its own key, and int.Parse throws if a name is not numeric.
            string key = view.name;
            view["on"].Click += v =>
            {
                if (SaveData.ExistsField)
                {
                    SetContinueWindow(int.Parse(key));
                    return;
                }
                SoundPlayer.PlaySE("Sounds/se/s_decide");
                NextLevel(StageScreen.CreateScreen(int.Parse(key)));
            };
        }
        PagePanel.UserInteraction = true;
        // Orders pages left to right by X; the difference is truncated to int, so pages less than
        // one unit apart compare as equal.
        PagePanel.Sort((v1, v2) => (int)(v1.X - v2.X));
    }

    private void SetOkWindow(string text)
    {
        // Hides both progress indicators and blocks input until OK is pressed and the window
        // removes itself.
        PlayAnimation = false;
        RestoreAnimation = false;
        UserInteraction = false;
        var window = OKWindow.CreateWindow(text, w =>
        {
            w.RemoveSelf();
            UserInteraction = true;
        });
        UIApplication.Add(window);
    }

    private void SetContinueWindow(int chapter)
    {
        UserInteraction = false;
        var window = ChapterDecideWindow.CreateWindow(TextResources.GetString("window", "continue"), (w, s) =>
        {
            UserInteraction = true;
            // Yes starts the chosen chapter, Continue resumes the saved field, and any other
            // choice only closes the window and restores input.
            if (s == ChapterDecideWindow.Selection.Yes)
            {
                NextLevel(StageScreen.CreateScreen(chapter));
            }
            else if (s == ChapterDecideWindow.Selection.Continue)
            {
                NextLevel(FieldScreen.CreateLoadScreen());
            }
            w.RemoveSelf();
        });
        UIApplication.Add(window);
    }

    private void SetStartAnimation(UIPanel panel)
    {
        // The target x is read before the next line moves the view, so it tweens back from one
        // screen width to the right to its layout position.
        panel["buruma"].To(Easing.OutExpo, "delay", 0.1f, "time", AnimationTime, "x", panel["buruma"].X);
        panel["buruma"].X += VirtualScreen.Width;
        var delay = 0.3f;
        for (var i = 0; i < PagePanel.Count; i++)
        {
            // Pages are looked up by the names "1" to Count, so they must be numbered that way;
            // with three pages the delays are 0.3, 0.4 and 0.5 seconds, and the continue button
            // follows at 0.6.
            var page = PagePanel[(i + 1).ToString()];
            page.To(Easing.OutExpo, "delay", delay, "time", AnimationTime, "x", page.X);
            // Same pattern as the view above, but each page starts one screen width to the left.
            page.X -= VirtualScreen.Width;
            delay += 0.1f;
        }
        if (panel["continue"].Active)
        {
            panel["continue"].To(Easing.OutBack, "delay", delay, "time", AnimationTime, "scaleX", 1, "scaleY", 1);
            // Scale is set to zero after the tween is queued, so the button pops from nothing to
            // full size.
            panel["continue"].Scale = new Vector3(0, 0, 1);
            delay += 0.1f;
        }
    }
}
