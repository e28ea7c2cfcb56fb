/*
 * Shows the credits menu with no menu buttons: it loads the "credit" panel and adds a scroll view
 * of "credit_board" spanning the screen width and the height less 120 units.
 */
using UnityEngine;
using Cydetec;
public class CreditScreen : AbstractMenuScreen
{
    public static CreditScreen CreateScreen()
    {
        return new GameObject("CreditScreen").AddComponent<CreditScreen>();
    }
    protected override void LoadMenuButton()
    {
    }
    protected override void InitMenuScreen(System.Action<UIPanel> loaded)
    {
        UIPanel.CreatePanelFromScene("credit", p => loaded(p));
        Add(ScrollView.CreateFromScene("credit_board", VirtualScreen.Width, VirtualScreen.Height - 120f, false, null));
    }
}
