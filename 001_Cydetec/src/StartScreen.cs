/*
 * Runs once at launch. It clears the cache when the app version has changed, applies the saved
 * sound and notification options, and clears scheduled notifications. It then initializes debug
 * support, hands off to the logo screen and destroys itself.
 */
using UnityEngine;
using Cydetec;

public class StartScreen : MonoBehaviour
{
    private void Start()
    {
        if (VersionInfo.IsVersionChanged())
        {
            // iOS8 のオフラインストレージ問題対応
            Caching.CleanCache();
        }

        // OptionScreen で読み込んでないのでここで読み込んだ(音の解放を行っていないと想定)
        SoundPlayer.BgmVolume = Option.Bgm;
        SoundPlayer.SeVolume = Option.Se;
        ScheduleNotification.Enable = Option.Notification;


        // 全ての通知を破棄する
        ScheduleNotification.ClearAllNotifications();

        CydetecResources.EnableLanguageCode = false;

        GameDebug.Init();

        UIApplication.Add(LogoScreen.CreateScreen());
        GameObject.Destroy(this.gameObject);
    }
}
