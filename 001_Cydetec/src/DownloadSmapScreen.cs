/*
 * Runs the download flow driven by the server at GameSettings.SmapUrl. It requests the resource
 * list, keeps the entries whose attribute matches GameSettings.DownloadAttr, and downloads them
 * one by one by DownloadIndex. For an entry not cached at its revision, a second request fetches
 * the bundle URL; cached entries load through product_id. OnDownloadSmapFinished advances to the
 * next entry or, after the last, to ReadSaveData. Each network failure goes through
 * SetNetworkErrorWindow, which either quits for maintenance or offers a retry.
 */
using UnityEngine;
using System.Collections;
using Cydetec;
using System;

public class DownloadSmapScreen : AbstractDownloadScreen
{
    private res_resource_list.Param[] ResourceList
    {
        get;
        set;
    }

    public static DownloadSmapScreen CreateScreen()
    {
        return new GameObject("DownloadSmapScreen").AddComponent<DownloadSmapScreen>();
    }

    protected override void StartScreen()
    {
        SoundPlayer.Enable = false;
        DownloadList();
    }

    private void DownloadList()
    {
        WWWConnector.Post(GameSettings.SmapUrl, new req_resource_list(),
                          (string error, res_resource_list response) =>
        {
            if (string.IsNullOrEmpty(error) && !response.HasError)
            {
                ResourceList = Array.FindAll(response.result,
                    (param) => param.attribute == GameSettings.DownloadAttr);
                SetLoadScreen(ResourceList.Length);
                StartCoroutine(DownloadResourceUrl());
            }
            else
            {
                SetNetworkErrorWindow(error, response, () =>
                {
                    SetDownloadRate(0f);
                    DownloadList();
                });
            }
        });
    }

    private IEnumerator DownloadResourceUrl()
    {
        yield return new WaitForSeconds(0.1f);
        var data = ResourceList[DownloadIndex];
        SetDownloadRate(0f);
        // Cache queries wait until Unity's caching is both enabled and ready.
        while (!Caching.enabled || !Caching.ready)
        {
            yield return 0;
        }
        // resource_rev is parsed as the version number, so a non-numeric value throws a
        // FormatException.
        if (!Caching.IsVersionCached(data.product_id, int.Parse(data.resource_rev)))
        {
            if (!CheckStorageSize())
            {
                yield break;
            }
            WWWConnector.Post(GameSettings.SmapUrl, new req_resource_resource(data),
                              (string error, res_resource_resource response) =>
            {
                if (string.IsNullOrEmpty(error) && !response.HasError)
                {
                    // A fresh download uses the URL from the server with the same revision number,
                    // and a failure on this path keeps the cache.
                    CydetecResources.DownloadAssetBundle(response.result.url, int.Parse(data.resource_rev),
                                                        s => OnDownloadSmapFinished(s, false),
                                                       (rate) => this.SetDownloadRate(rate));
                }
                else
                {
                    SetNetworkErrorWindow(error, response, () => StartCoroutine(DownloadResourceUrl()));
                }
            });
        }
        else
        {
            // Cached bundles are requested by product_id, the same key IsVersionCached was checked
            // with.
            CydetecResources.DownloadAssetBundle(data.product_id, int.Parse(data.resource_rev),
                                               s => OnDownloadSmapFinished(s, true),
                                               (rate) => this.SetDownloadRate(rate));
        }
    }

    private void OnDownloadSmapFinished(string error, bool deleteCache)
    {
        if (string.IsNullOrEmpty(error))
        {
            if (Downloaded())
            {
                StartCoroutine(ReadSaveData());
            }
            else
            {
                StartCoroutine(DownloadResourceUrl());
            }
        }
        else
        {
            if (deleteCache)
            {
                // A failure while loading from the cache unloads the bundles and deletes the
                // "UnityCache" directory, so the retry downloads afresh.
                CydetecResources.UnloadAssetsBundle();
                CydetecFile.DeleteDirectory("UnityCache");
            }
            SetRetryWindow(delegate()
            {
                CydetecResources.UnloadAssetsBundle();
                // Retry starts the whole list again from the first entry, not from the failed one.
                SetDownloadIndex(0);
                StartCoroutine(DownloadResourceUrl());
            });
        }
    }

    private void SetNetworkErrorWindow(string error, res_base response, Action retry)
    {
        // response may be null, and only a Maintenance error code leads to the quitting window;
        // every other failure offers retry.
        if (response != null && response.error == res_base.ErrorCode.Maintenance.ToString())
        {
            var window = OKWindow.CreateWindow(TextResources.GetString("window", "maintenance"), (w) =>
            {
                UIApplication.Quit();
            });
            UIApplication.Add(window);
        }
        else
        {
            SetRetryWindow(retry);
        }
    }
}
