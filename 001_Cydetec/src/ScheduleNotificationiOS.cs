/*
 * Implements the scheduling hooks of ScheduleNotification with Unity's iOS NotificationServices,
 * storing an optional tag under "unique" in userInfo so that cancellation can find the
 * notification later.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScheduleNotificationiOS : ScheduleNotification
{
	protected override void AbstractNotification(string unique, long seconds, string message)
	{
		var notification = new LocalNotification();
        // Fire time is device-local now plus the delay, so 3600 seconds fires one hour later.
        notification.fireDate = System.DateTime.Now.AddSeconds(seconds);
		notification.alertBody = message;
		if (!string.IsNullOrEmpty(unique))
		{
			notification.userInfo = new Dictionary<string, string>{{"unique", unique}};
		}
		NotificationServices.ScheduleLocalNotification(notification);
	}
	protected override void AbstractCancelNotification(string unique)
	{
		var localNotifications = NotificationServices.localNotifications;
        foreach (var r in localNotifications)
		{
            var userInfo = r.userInfo as Dictionary<string, string>;
            // Any userInfo value equal to the tag matches, not only the "unique" key;
            // notifications whose userInfo is not a string dictionary are skipped.
            if(userInfo != null && userInfo.ContainsValue(unique))
            {
                NotificationServices.CancelLocalNotification(r);
            }
		}
	}
	protected override void AbstractCancelAllNotification()
	{
		NotificationServices.CancelAllLocalNotifications();// stop everything
	}
	protected override void AbstractClearAllNotification()
	{
		if (NotificationServices.localNotificationCount > 0)
		{
			NotificationServices.ClearLocalNotifications();
		}
	}
}
