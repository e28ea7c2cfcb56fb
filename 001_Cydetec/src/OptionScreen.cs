/*
 * Settings screen built from the "setting" scene panel. Slider and toggle handlers write straight
 * into the static Option values, and Option.Save runs only when the player backs out through
 * PrevScreen. The title-return dialog writes save data before switching to the title screen, while
 * credits open through ConnectLevel.
 */
using Cydetec;
using System;

public partial class OptionScreen : AbstractMenuScreen
{
    public OptionScreen()
    {
    }

    private UIPanel RestorePanel { get; set; }

    public static OptionScreen CreateScreen()
    {
        var screen = new UnityEngine.GameObject("OptionScreen").AddComponent<OptionScreen>();
        return screen;
    }

    protected override void InitMenuScreen(Action<UIPanel> loaded)
    {
        Banners.EnableBanner = true;
        UIPanel.CreatePanelFromScene("setting", p =>
        {
            OnSceneLoaded(p);
            loaded(p);
        });
    }

    protected override void PrevScreen()
    {
        Option.Save();
        PrevLevel();
    }

    protected override void LoadMenuButton()
    {
        // なんもしない
    }

    protected override void SetTabAnimation(UIPanel tab)
    {
        // なんもしない
    }

    /// <summary>
    /// The starting value is assigned before valueChanged is attached, so that assignment cannot
    /// reach the handler through this subscription. The sound effect plays on release, and only
    /// when a non-empty path is given.
    /// </summary>
    private void SetSlider(UISlider slider, float v, Action<UISlider, float> valueChanged, string se = null)
    {
        slider.SliderValue = v;
        slider.ValueChanged += valueChanged;
        if (!string.IsNullOrEmpty(se))
        {
            slider.Up += view => SoundPlayer.PlaySE(se);
        }
    }

    private void SetTitleWindow(UIView view)
    {
        UserInteraction = false;
        // Input stays blocked while the dialog is open. On Yes it stays blocked because the screen
        // is being replaced; on any other choice it is restored. The window removes itself in both
        // cases.
        var window = YesNoWindow.CreateWindow(TextResources.GetString("window", "title"), (w, s) =>
        {
            UserInteraction = s != YesNoWindow.Selection.Yes;
            if (s == YesNoWindow.Selection.Yes)
            {
                SaveData.Write(true);
                NextLevel(TitleScreen.CreateScreen());
            }
            w.RemoveSelf();
        });
        UIApplication.Add(window);
    }

    private static void OnBgmChanged(UISlider slider, float v)
    {
        Option.Bgm = v;
    }

    private static void OnSeChanged(UISlider slider, float v)
    {
        Option.Se = v;
    }

    private static void OnNotificationChanged(AbstractButton button, bool b)
    {
        Option.Notification = b;
    }

    private void OnCreditClick(UIView v)
    {
        ConnectLevel(CreditScreen.CreateScreen());
    }
}
