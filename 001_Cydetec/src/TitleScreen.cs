/*
 * Shows the title scene with banners enabled, and advances to the chapter screen when the
 * background is tapped. The back key opens a yes/no window that quits the app on Yes.
 */
using UnityEngine;
using Cydetec;

/// <summary>
/// タイトル画面
/// </summary>
public class TitleScreen : UIScreen
{
	public static TitleScreen CreateScreen()
	{
		TitleScreen screen = new GameObject("TitleScreen").AddComponent<TitleScreen>();
		return screen;
	}
	
	protected override void InitScreen()
	{
		LoadLevel("title", OnSceneLoaded);

		Banners.EnableBanner = true;
	}
	
	protected override void ExitScreen()
	{
        Banners.EnableBanner = false;
	}

    protected override bool OnBackKey()
    {
        // Input stays disabled while the window is open and is restored only when No is chosen.
        UserInteraction = false;
        YesNoWindow window = YesNoWindow.CreateWindow(TextResources.GetString("window", "quit"), (w, s) =>
        {
            if (s == YesNoWindow.Selection.Yes)
            {
                UIApplication.Quit();
            }
            else
            {
                UserInteraction = true;
            }

            w.RemoveSelf();
        });

        UIApplication.Add(window);
        // Returning true marks the back key as handled.
        return true;
    }

    #region シーンコールバック

    /// <summary>
    /// シーン読み込み完了
    /// </summary>
    private void OnSceneLoaded(UIPanel panel)
    {
        panel["bg"].Click += _ =>
        {
            NextLevel(ChapterScreen.CreateScreen());
        };

        // Debug builds show the free-storage value divided by 1024 twice, labelled MB, together
        // with the bundle version.
        if (AppInfo.Debug)
        {
            (panel["freespace"] as UILabel).Text = (MiTUtility.StorageFreeSize / 1024 / 1024) + "MB";
            (panel["version"] as UILabel).Text = MiTUtility.BundleVersion;
        }
    }
    #endregion
}
