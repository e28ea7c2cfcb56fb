/*
 * Picks the download screen: the server-driven one when GameSettings.EnableSmap is set, otherwise
 * the list-file one, both sharing AbstractDownloadScreen's progress handling.
 */
using UnityEngine;

public static class DownloadUtil
{
    /// <summary>
    /// GameSettings.EnableSmap の値によってどちらのダウンロードスクリーンを返すか決める
    /// </summary>
    /// <returns></returns>
    public static AbstractDownloadScreen GetDownloadScreen()
    {
        if (GameSettings.EnableSmap)
        {
            return DownloadSmapScreen.CreateScreen();
        }
        return DownloadScreen.CreateScreen();
    }
}
