// Stands in for Unity 4's engine API: iOS local notifications (recorded: scheduled, delivered when due, cancelled, cleared).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class LocalNotification
	{
		public DateTime fireDate { get; set; }
		public string alertBody { get; set; }
		public IDictionary userInfo { get; set; }
	}

	public sealed class NotificationServices
	{
		static readonly List<LocalNotification> scheduled = new List<LocalNotification>();
		static readonly List<LocalNotification> delivered = new List<LocalNotification>();

		/// <summary>
		/// Only adds the notification to a list that Deliver checks; nothing goes to the system,
		/// whereas Unity hands it to iOS.
		/// </summary>
		public static void ScheduleLocalNotification(LocalNotification notification) { scheduled.Add(notification); }
		public static LocalNotification[] scheduledLocalNotifications { get { return scheduled.ToArray(); } }
		public static LocalNotification[] localNotifications { get { return delivered.ToArray(); } }
		public static int localNotificationCount { get { return delivered.Count; } }
		public static void CancelLocalNotification(LocalNotification notification) { scheduled.Remove(notification); }
		public static void CancelAllLocalNotifications() { scheduled.Clear(); }
		public static void ClearLocalNotifications() { delivered.Clear(); }

		// At each frame a scheduled notification whose time has come is delivered.
		internal static void Deliver()
		{
			var now = DateTime.Now;
			for (int i = 0; i < scheduled.Count; i++)
				if (scheduled[i].fireDate <= now)
				{
					delivered.Add(scheduled[i]);
					scheduled.RemoveAt(i--);
				}
		}
		internal static void Reset()
		{
			scheduled.Clear();
			delivered.Clear();
		}
	}
}
