/*
 * Runs the asset download screen. It shows a connecting label until a subclass calls SetLoadScreen
 * with the item count, then tracks progress on a gauge through Downloaded, SetDownloadIndex and
 * SetDownloadRate. Subclasses fetch their own lists and bundles. When all are done they run
 * ReadSaveData, which waits for the background "main_resource" load started in InitScreen, reads
 * the save and moves to the title screen. SetRetryWindow and CheckStorageSize are the shared
 * failure paths, and both can quit the application.
 */
using UnityEngine;
using System.Collections;
using Cydetec;
using System;

public class AbstractDownloadScreen : UIScreen
{
    private UIView ConnectingLabel
    {
        get;
        set;
    }
    private UIPanel ProgressPanel
    {
        get;
        set;
    }
    private UILabel LabelNow
    {
        get;
        set;
    }
    private UIRect Gauge
    {
        get;
        set;
    }
    protected int DownloadIndex
    {
        get;
        set;
    }
    protected int DownloadMax
    {
        get;
        set;
    }
    private float MaxWidth
    {
        get;
        set;
    }

    protected override void InitScreen()
    {
        LoadLevel("download", p =>
        {
            ConnectingLabel = p["connect"];
            ProgressPanel = p["progress"] as UIPanel;
            LabelNow = ProgressPanel["now"] as UILabel;
            Gauge = ProgressPanel["rectload"] as UIRect;
            // The load starts here so it runs during the downloads, and ReadSaveData later waits
            // on ResourceLoader.IsLoading for it.
            ResourceLoader.LoadLevel("main_resource", null);
        });
    }

    protected void SetLoadScreen(int max)
    {
        ConnectingLabel.Active = false;
        ProgressPanel.Active = true;
        DownloadMax = max;
        (ProgressPanel["max"] as UILabel).Text = max.ToString();
        // The full gauge width is captured only here, so SetLoadScreen must run before any
        // SetDownloadRate call; otherwise MaxWidth stays 0 and the bar never grows.
        MaxWidth = Gauge.Width;
        Gauge.DrawRect.Width = 0;
    }

    protected void InitDownloadRate()
    {
        Gauge.DrawRect.Width = 0;
    }

    protected bool Downloaded()
    {
        // Shows the 1-based count of the item just finished: with DownloadMax 3 and DownloadIndex
        // 2 the label reads 3, the index becomes 3 and true is returned.
        LabelNow.Text = (DownloadIndex + 1).ToString();
        SetDownloadRate(1);
        ++DownloadIndex;
        return DownloadIndex >= DownloadMax;
    }

    protected void SetDownloadIndex(int index)
    {
        DownloadIndex = index;
        // Unlike Downloaded, the label shows the index itself, so resetting to 0 displays 0.
        LabelNow.Text = DownloadIndex.ToString();
        SetDownloadRate(0f);
    }

    protected void SetDownloadRate(float rate)
    {
        var value = rate.ToRoundDown(2);
        // The width is MaxWidth scaled by the ToRoundDown(2) result of rate, so the bar is a
        // fraction of the width captured in SetLoadScreen.
        Gauge.DrawRect.Width = MaxWidth * value;
    }

    protected void SetRetryWindow(Action retry)
    {
        var window = YesNoWindow.CreateWindow(TextResources.GetString("window", "download"), delegate(YesNoWindow w, YesNoWindow.Selection s)
        {
            if (s == YesNoWindow.Selection.Yes)
            {
                w.RemoveSelf();
                retry();
            }
            else
            {
                // Any answer other than Yes ends the application instead of retrying.
                UIApplication.Quit();
            }
        });
        UIApplication.Add(window);
    }

    protected IEnumerator ReadSaveData()
    {
        while (ResourceLoader.IsLoading)
        {
            yield return 0;
        }
        CydetecResources.Unload();
        yield return new WaitForSeconds(0.2f);
        SaveData.Read();
        // Sound was turned off by the subclasses' StartScreen and is restored only once the
        // downloads are over.
        SoundPlayer.Enable = true;
        BonusPointTimer.StartBonusTimer();
        NextLevel(TitleScreen.CreateScreen());
    }

    protected bool CheckStorageSize()
    {
        if (MiTUtility.StorageFreeSize < GameSettings.StorageSize)
        {
            var window = OKWindow.CreateWindow(TextResources.GetString("window", "storage_error"), delegate(OKWindow w)
            {
                UIApplication.Quit();
            });
            UIApplication.Add(window);
            // Callers stop downloading on false, and the window's only action quits the
            // application.
            return false;
        }
        return true;
    }
}
