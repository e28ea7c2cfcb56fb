/*
 * Downloads the asset bundles listed in a file fetched from GameSettings.DownloadList, one at a
 * time by DownloadIndex. DownloadList reads the list or falls back to a local copy, and
 * StartDownload sizes the progress screen. Each Download call starts one bundle.
 * OnDownloadFinished then starts the next or, after the last, runs ReadSaveData. Failures offer a
 * retry window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cydetec;
public class DownloadScreen : AbstractDownloadScreen
{
    private DownloadData[] Data
    {
        get;
        set;
    }

    public static DownloadScreen CreateScreen()
    {
        return new GameObject("DownloadScreen").AddComponent<DownloadScreen>();
    }

    protected override void StartScreen()
    {
        // Sound stays off until ReadSaveData enables it after the downloads.
        SoundPlayer.Enable = false;
        StartCoroutine(DownloadList());
    }

    private IEnumerator DownloadList()
    {
        using (var www = new WWW(GameSettings.DownloadList))
        {
            // Polls each frame until the request finishes or reports an error.
            while (!www.isDone && string.IsNullOrEmpty(www.error))
            {
                yield return 0;
            }
            if (string.IsNullOrEmpty(www.error))
            {
                yield return new WaitForSeconds(0.2f);
                DownloadData.Read(www.text, true);
                StartDownload();
            }
            else
            {
                yield return new WaitForSeconds(0.2f);
                // Without the network list, a copy read from file is used; if that also fails,
                // retry stops running coroutines and restarts this one.
                if (DownloadData.ReadFromFile())
                {
                    StartDownload();
                }
                else
                {
                    SetRetryWindow(delegate()
                    {
                        StopAllCoroutines();
                        StartCoroutine(DownloadList());
                    });
                }
            }
        }
    }
    private void StartDownload()
    {
        Data = DownloadData.GetDownloads();
        SetLoadScreen(Data.Length);
        StartCoroutine(Download());
    }

    private IEnumerator Download()
    {
        var data = Data[DownloadIndex];
        // Storage is checked only for bundles not yet cached at this version; a failed check stops
        // here while CheckStorageSize shows its quitting window.
        if (!Caching.IsVersionCached(data.Url, data.Version) && !CheckStorageSize())
        {
            yield break;
        }
        yield return new WaitForSeconds(0.1f);
        SetDownloadRate(0f);
        CydetecResources.DownloadAssetBundle(data.Url, data.Version, OnDownloadFinished,
                                           SetDownloadRate);
    }

    private void OnDownloadFinished(string error)
    {
        if (string.IsNullOrEmpty(error))
        {
            if (Downloaded())
            {
                StartCoroutine(ReadSaveData());
            }
            else
            {
                StartCoroutine(Download());
            }
        }
        else
        {
            // Retry repeats the same DownloadIndex from an empty gauge, so earlier items are not
            // requested again.
            SetRetryWindow(delegate()
            {
                SetDownloadRate(0f);
                StartCoroutine(Download());
            });
        }
    }

    private IEnumerator StartNotDownload()
    {
        // Skips downloading: waits half a second, then reads the save data and moves on.
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(ReadSaveData());
    }
}
