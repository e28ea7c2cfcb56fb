/*
 * Editor implementation whose four overrides are empty, so every notification call made inside the
 * editor does nothing.
 */
using UnityEngine;

public class ScheduleNotificationEditor : ScheduleNotification
{
    protected override void AbstractNotification(string unique, long seconds, string message)
    {
    }

    protected override void AbstractCancelNotification(string unique)
    {
    }

    protected override void AbstractCancelAllNotification()
    {
    }

    protected override void AbstractClearAllNotification()
    {
    }
}
