/*
 * Static front for local notifications that forwards each call to one platform-specific subclass,
 * which is created lazily on first access: editor, iOS, or otherwise Android. Scheduling requests
 * are dropped while Enable is false, but cancel and clear calls pass through regardless. The
 * minute and hour variants convert to seconds and then take the same path. A static constructor
 * subscribes to the app pause event and clears all notifications whenever that event reports
 * false.
 */
using System;
using Cydetec;
using UnityEngine;

public abstract class ScheduleNotification
{
    private static ScheduleNotification instance;
    private static Action<bool> boc;

    public static bool Enable { get; set; }

    private static ScheduleNotification Instance
    {
        get
        {
            if (instance == null)
            {
                // The platform's implementation, created on first use.
                if (Application.isEditor)
                {
                    instance = new ScheduleNotificationEditor();
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    instance = new ScheduleNotificationiOS();
                }
                else
                {
                    instance = new ScheduleNotificationAndroid();
                }
            }
            return instance;
        }
    }

    static ScheduleNotification()
    {
        // This runs once, when the class is first touched, so the handler exists only after some
        // static member has been used.
        UIApplication.AppPause += (bool b) =>
        {
            if (!b)
            {
                ClearAllNotifications();
            }
        };
    }

    public static void NotificationSeconds(string unique, long seconds, string message)
    {
        if (Enable)
        {
            Instance.AbstractNotification(unique, seconds, message);
        }
    }

    public static void NotificationMinutes(string unique, long minutes, string message)
    {
        // Example: 5 minutes becomes 300 seconds before the Enable check in NotificationSeconds.
        NotificationSeconds(unique, minutes * 60, message);
    }

    public static void NotificationHours(string unique, long hours, string message)
    {
        // Example: 2 hours becomes 7200 seconds.
        NotificationSeconds(unique, hours * 60 * 60, message);
    }

    public static void CancelNotification(string unique)
    {
        Instance.AbstractCancelNotification(unique);
    }

    public static void CancelAllNotifications()
    {
        Instance.AbstractCancelAllNotification();
    }

    public static void ClearAllNotifications()
    {
        Instance.AbstractClearAllNotification();
    }

    protected abstract void AbstractNotification(string unique, long seconds, string message);

    protected abstract void AbstractCancelNotification(string unique);

    protected abstract void AbstractCancelAllNotification();

    protected abstract void AbstractClearAllNotification();
}
