/*
 * Awards sleep bonus growth points on a repeating real-time interval. StartBonusTimer adds a host
 * object only when no BonusPointTimer is already in the scene. Start loads the last award time,
 * then checks once per second. Once SleepHours have passed, it adds SleepPoint to the party,
 * reschedules the local notification, stores the new time, saves the game and raises PointUpdated.
 * The static Seconds value holds the last award time and also feeds NextSeconds.
 */
using System;
using System.Collections;
using System.IO;
using Cydetec;
using UnityEngine;

public class BonusPointTimer : MonoBehaviour
{
    public static readonly string SaveFile = "time.bin";

    public static readonly string NotificationId = "sleep";

    public static event Action PointUpdated;

    public static long Seconds { get; private set; }

    /// <summary>
    /// Example: Seconds 1000 with SleepHours 8 gives 1000 + 28800 = 29800.
    /// </summary>
    public static long NextSeconds => Seconds + GameSettings.SleepHours * 60 * 60;

    public static void StartBonusTimer()
    {
        var obj = FindObjectOfType(typeof(BonusPointTimer));
        if (obj == null)
        {
            new GameObject("BonusPointTimer").AddComponent<BonusPointTimer>();
        }
    }

    private IEnumerator Start()
    {
        ReadTime();
        while (true)
        {
            var now = UnixTime.UnixTimeSeconds;
            // One pass grants a single award even after a long absence, because WriteTime then
            // resets Seconds to the current time. For example, 20 hours away with SleepHours 8
            // yields one SleepPoint, not two.
            if (now - Seconds >= GameSettings.SleepHours * 60 * 60)
            {
                Party.GrowPoint += GameSettings.SleepPoint;
                ScheduleNotification.ClearAllNotifications();
                ScheduleNotification.CancelNotification(NotificationId);
                ScheduleNotification.NotificationHours(
                    NotificationId,
                    GameSettings.SleepHours,
                    TextResources.GetString("notification", "sleep_point")
                );
                WriteTime();
                SaveData.Write(copy: false);
                if (PointUpdated != null)
                {
                    PointUpdated();
                }
            }

            yield return new WaitForSeconds(1f);
        }
    }

    private void WriteTime()
    {
        Seconds = UnixTime.UnixTimeSeconds;
        using (var ms = new MemoryStream())
        using (var bw = new BinaryWriter(ms))
        {
            // Stored as an 8-byte Int64 of Unix seconds, matching ReadInt64 in ReadTime.
            bw.Write(Seconds);
            CydetecFile.Write(SaveFile, ms.ToArray());
        }
    }

    private void ReadTime()
    {
        byte[] array;
        if (!CydetecFile.Read(SaveFile, out array))
        {
            // With no saved file, the current time becomes the start of the first interval and the
            // first notification is scheduled.
            WriteTime();
            ScheduleNotification.NotificationHours(
                NotificationId,
                GameSettings.SleepHours,
                TextResources.GetString("notification", "sleep_point")
            );
            return;
        }

        using (var ms = new MemoryStream(array))
        using (var br = new BinaryReader(ms))
        {
            Seconds = br.ReadInt64();
        }
    }
}
