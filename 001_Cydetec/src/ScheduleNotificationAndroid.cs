/// <summary>
/// Local notifications through the Android notification plug-in, which keeps each one under its
/// unique key.
/// </summary>
public class ScheduleNotificationAndroid : ScheduleNotification
{
	protected override void AbstractNotification(string unique, long seconds, string message)
	{
		AndroidNotification.Schedule(unique, seconds, message);
	}
	protected override void AbstractCancelNotification(string unique)
	{
		AndroidNotification.Cancel(unique);
	}
	protected override void AbstractCancelAllNotification()
	{
		AndroidNotification.CancelAll();
	}
	protected override void AbstractClearAllNotification()
	{
		AndroidNotification.ClearAll();
	}
}
