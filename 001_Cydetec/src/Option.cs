/*
 * Static volume and notification settings. The static constructor seeds the fields from
 * GameSettings, then overrides them from "option.bin" if it can be read. The setters clamp volumes
 * to 0 to 1 and push BGM and SE levels to SoundPlayer. The Notification setter switches
 * ScheduleNotification, and clears and cancels all notifications when turned off. Save and Load
 * use one fixed layout: three floats (Bgm, Se, Voice), then one bool.
 */
using UnityEngine;
using Cydetec;
using System.IO;

public static class Option
{
    public static readonly string SaveFile = "option.bin";

    #region Property

    static float bgm;
    public static float Bgm
    {
        get { return bgm; }
        set
        {
            bgm = Mathf.Clamp(value, 0.0f, 1.0f);
            SoundPlayer.BgmVolume = bgm;
        }
    }

    static float se;
    public static float Se
    {
        get { return se; }
        set
        {
            se = Mathf.Clamp(value, 0.0f, 1.0f);
            SoundPlayer.SeVolume = se;
        }
    }

    static float voice;
    public static float Voice
    {
        get { return voice; }
        set
        {
            voice = Mathf.Clamp(value, 0.0f, 1.0f);
        }
    }

    static bool notification;
    public static bool Notification
    {
        get { return notification; }
        set
        {
            notification = value;
            ScheduleNotification.Enable = value;
            if (!value)
            {
                ScheduleNotification.ClearAllNotifications();
                ScheduleNotification.CancelAllNotifications();
            }
        }
    }
    #endregion

    static Option()
    {
        // The fields are set directly, so the defaults cause no side effects. Voice has no default
        // and stays 0 when no file is read.
        bgm = GameSettings.BgmVolume;
        se = GameSettings.SeVolume;
        notification = GameSettings.Notification;
        Load();
    }

    #region Static Functions

    public static void Save()
    {
        using (var ms = new MemoryStream())
        {
            using (var w = new BinaryWriter(ms))
            {
                // This order must match Load exactly, since the file holds no field markers.
                w.Write(Bgm);
                w.Write(Se);
                w.Write(Voice);
                w.Write(Notification);

                CydetecFile.Write(SaveFile, ms.ToArray());
            }
        }
    }

    static void Load()
    {
        byte[] bytes;
        // If the file cannot be read, the GameSettings defaults stay in effect.
        if (!CydetecFile.Read(SaveFile, out bytes))
        {
            return;
        }

        using (var ms = new MemoryStream(bytes))
        {
            using (var r = new BinaryReader(ms))
            {
                // Load goes through the setters, so stored values are clamped again and pushed to
                // SoundPlayer and ScheduleNotification.
                Bgm = r.ReadSingle();
                Se = r.ReadSingle();
                Voice = r.ReadSingle();
                Notification = r.ReadBoolean();
            }
        }
    }
    #endregion
}
